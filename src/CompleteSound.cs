/// <summary>
/// Handler of a sound track that played its clip to the end; offset is the position reached, in
/// seconds.
/// </summary>
public delegate void CompleteSound(SoundTrack track, float offset);

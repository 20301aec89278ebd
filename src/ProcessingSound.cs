/// <summary>
/// Handler of a sound track event that carries only the track (its start).
/// </summary>
public delegate void ProcessingSound(SoundTrack track);

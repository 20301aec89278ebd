using UnityEngine;

/// <summary>
/// Handler of a sound track being removed: atEndOfSound tells whether the clip played to its end;
/// offset is the position reached, in seconds, so the clip can be resumed from there.
/// </summary>
public delegate void DestroySound(SoundTrack track, bool atEndOfSound, float offset, AudioClip clip);

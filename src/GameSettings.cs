using OBTAVEL;

/// <summary>
/// Sound and music switches, read from the mute state of the audio groups: FX for sounds, MUSIC
/// for music.
/// </summary>
public static class GameSettings
{
    public static bool IsSoundsEnabled()
    {
        return !AudioController.GetGroup(StreamGroup.FX).IsMuted();
    }

    public static bool IsMusicEnabled()
    {
        return !AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
    }
}

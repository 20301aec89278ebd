namespace OBTAVEL
{
    /// <summary>
    /// One audio stream group (FX, VOICE or MUSIC) as AudioController.GetGroup returns it.
    /// </summary>
    public interface IAudioGroup
    {
        /// <summary>
        /// The saved mute of the group; a muted group still plays its sounds, silently.
        /// </summary>
        bool IsMuted();
    }
}

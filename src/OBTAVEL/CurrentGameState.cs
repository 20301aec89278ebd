namespace OBTAVEL
{
    /// <summary>
    /// State of a level. The first member, pause, is the default before the level starts: the
    /// players stand still until Play switches to play.
    /// </summary>
    public enum CurrentGameState
    {
        pause,
        play,
        win
    }
}

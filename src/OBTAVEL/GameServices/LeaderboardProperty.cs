using System;

namespace OBTAVEL.GameServices
{
    /// <summary>
    /// A leaderboard given to AchievementsManager.Init: its id in the game service and whether a
    /// higher score is the better one.
    /// </summary>
    [Serializable]
    public struct LeaderboardProperty
    {
        public string id;
        public bool more_is_better;

        public LeaderboardProperty(string id, bool more_is_better)
        {
            this.id = id;
            this.more_is_better = more_is_better;
        }
    }
}

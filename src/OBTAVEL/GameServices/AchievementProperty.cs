using System;

namespace OBTAVEL.GameServices
{
    /// <summary>
    /// An achievement given to AchievementsManager.Init: its id in the game service and whether
    /// it is reached step by step.
    /// </summary>
    [Serializable]
    public struct AchievementProperty
    {
        public string id;
        public bool is_incremental;

        public AchievementProperty(string id, bool is_incremental)
        {
            this.id = id;
            this.is_incremental = is_incremental;
        }
    }
}

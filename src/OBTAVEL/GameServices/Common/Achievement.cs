using UnityEngine;

namespace OBTAVEL.GameServices.Common
{
    /// <summary>
    /// Progress of one achievement that is not yet reported to the game service, kept in
    /// PlayerPrefs so that progress made while signed out is sent later.
    /// </summary>
    public class Achievement
    {
        const string param_prefix = "OBTAVEL_Achievements_";
        string identifier;
        bool is_incremental;
        int progress;

        public Achievement(string id, bool is_incremental)
        {
            this.identifier = id;
            this.is_incremental = is_incremental;
            LoadProgress();
        }

        /// <summary>
        /// An incremental achievement adds the steps to the unreported ones; any other keeps the
        /// highest progress (percent) given.
        /// </summary>
        public void SaveProgress(int steps)
        {
            if (is_incremental)
            {
                progress += steps;
            }
            else if (steps > progress)
            {
                progress = steps;
            }
            StoreProgress();
        }

        /// <summary>
        /// The progress not yet reported.
        /// </summary>
        public int GetProgress()
        {
            return progress;
        }

        /// <summary>
        /// Sends value to the game service; the answer goes to AchievementsManager, which resets
        /// the progress and raises OnProgressReported.
        /// </summary>
        public void ProgressReported(int value)
        {
            Social.ReportProgress(identifier, value, (bool result) =>
            {
                AchievementsManager.ProgressReported(result, identifier, value);
            });
        }

        /// <summary>
        /// After a successful report the sent value no longer counts as unreported; steps saved
        /// since the report stay. After a failed report everything stays for the next try.
        /// </summary>
        public void ResetProgress(int value, bool result)
        {
            if (!result)
            {
                return;
            }
            if (is_incremental)
            {
                progress = Mathf.Max(0, progress - value);
            }
            else if (progress <= value)
            {
                progress = 0;
            }
            StoreProgress();
        }

        string GetParamName()
        {
            return param_prefix + identifier;
        }

        void StoreProgress()
        {
            PlayerPrefs.SetInt(GetParamName(), progress);
            NextFrameCall.SavePrefs();
        }

        void LoadProgress()
        {
            progress = PlayerPrefs.GetInt(GetParamName(), 0);
        }
    }
}

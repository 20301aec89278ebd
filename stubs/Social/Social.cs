// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (engine and platform services
// not available here): a local player who signs in when asked (the sign-in fails while
// Application.internetReachability is NotReachable); scores and achievement progress reported while
// signed in are kept (Social.ReportedScores / ReportedProgress, for tests) and answered as sent
// (callback true), and LoadAchievements answers the achievements so reported; while signed out
// nothing is kept and the callback gets false. Engine.Reset signs the player out and clears what was
// kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }

        double percentCompleted { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = authenticated || Application.internetReachability != NetworkReachability.NotReachable;
                Engine.Print(authenticated ? "[social] Signed in" : "[social] Sign-in failed: no connection");
                if (callback != null)
                {
                    callback(authenticated);
                }
            }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }

            public double percentCompleted { get; set; }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly List<(string leaderboard, long score)> scores = new List<(string, long)>();
        static readonly List<(string achievement, double progress)> progresses = new List<(string, double)>();

        static Social()
        {
            Engine.OnReset += () =>
            {
                user.authenticated = false;
                scores.Clear();
                progresses.Clear();
            };
        }

        public static ILocalUser localUser
        {
            get { return user; }
        }

        // Scores sent while signed in, oldest first.
        public static IReadOnlyList<(string leaderboard, long score)> ReportedScores
        {
            get { return scores; }
        }

        // Achievement progress sent while signed in, oldest first.
        public static IReadOnlyList<(string achievement, double progress)> ReportedProgress
        {
            get { return progresses; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                scores.Add((board, score));
            }
            Engine.Print("[social] ReportScore " + score + " to " + board + ": " + (user.authenticated ? "sent" : "not signed in"));
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                progresses.Add((achievementID, progress));
            }
            Engine.Print("[social] ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + ": " + (user.authenticated ? "sent" : "not signed in"));
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        // The achievements whose progress was reported, each at the highest percent reported for it.
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] loaded = progresses.GroupBy(p => p.achievement)
                .Select(g => (IAchievement)new Achievement { id = g.Key, percentCompleted = g.Max(p => p.progress) }).ToArray();
            Engine.Print("[social] LoadAchievements: " + loaded.Length);
            callback(loaded);
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("[social] Show achievements");
        }

        public static void ShowLeaderboardUI()
        {
            Engine.Print("[social] Show leaderboards");
        }
    }
}

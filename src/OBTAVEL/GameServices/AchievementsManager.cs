/*
 * Keeps local achievement and leaderboard records and sends them to Unity's Social API once the
 * player is authenticated. Init builds both dictionaries from the property arrays, then hooks
 * AuthManager's authentication event and asks AuthManager to sign in. ReportScore and
 * ReportProgress first save the value locally and send it only while authenticated; otherwise the
 * value stays saved. A successful sign-in loads the platform's achievements into achievementDict.
 * Server replies come back through ScoreReported and ProgressReported, which raise the public
 * events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using OBTAVEL.GameServices.Common;

namespace OBTAVEL.GameServices {
	public class AchievementsManager {

		/// <summary>
		/// Because this is constant false, LogMessage writes only error messages.
		/// </summary>
		const bool debug_mode = false;

		/// <summary>
		/// Both dictionaries are created only in Init, so every lookup below requires Init to have
		/// run first.
		/// </summary>
		static Dictionary<string, Achievement> achievements; 
		static Dictionary<string, Leaderboard> leaderboards; 


		//1.Call this method for initialisation
		public static void Init(AchievementProperty[] achievements_prop, LeaderboardProperty[] leaderboard_prop){
			LogMessage ("Init");

			SetAchievements (achievements_prop);
			SetLeaderboards (leaderboard_prop);

			// The handler is subscribed before Activate, so a sign-in that Activate starts still
			// triggers the achievement load.
			AuthManager.OnAuthenticated += Authenticated;
			AuthManager.Activate ();
		}
		static void SetAchievements(AchievementProperty[] achievements_prop){
			achievements = new Dictionary<string, Achievement>();
			if (achievements_prop != null && achievements_prop.Length > 0) {
				for (int i = 0; i < achievements_prop.Length; i++) {
					AchievementProperty a = achievements_prop [i];
					// Dictionary.Add throws on a duplicate id, so each property array must hold
					// unique ids.
					achievements.Add (a.id, new Achievement (a.id, a.is_incremental));	
				}
			} else {
				LogMessage ("Init is called without achievements");
			}
		}
		static void SetLeaderboards(LeaderboardProperty[] leaderboard_prop){
			leaderboards = new Dictionary<string, Leaderboard>();
			if (leaderboard_prop != null && leaderboard_prop.Length > 0) {
				for (int i = 0; i < leaderboard_prop.Length; i++) {
					LeaderboardProperty l = leaderboard_prop [i];
					leaderboards.Add (l.id, new Leaderboard (l.id, l.more_is_better));	
				}
			} else {
				LogMessage ("Init is called without leader boards");
			}
		}

		//2.Call for access to UI
		public static void ShowAchievementsUI(){
			LogMessage ("ShowAchievementsUI");
			Social.ShowAchievementsUI();
		}
		public static void ShowLeaderboardUI(){
			LogMessage ("ShowLeaderboardUI");
			Social.ShowLeaderboardUI();
		}

		//3.Utils
		static void LogMessage(string message, bool error = false){
			message = "GameServices.AchievementsManager :: " + message;
			if (error) {
				Debug.LogError (message);
			} else if (debug_mode) {
				Debug.Log (message);
			}
		}

		//4.Fetch saved data
		static Leaderboard GetSavedScores(string leaderboard_id){
			Leaderboard board;
			// If Init has not run, leaderboards is null and this call throws rather than returning
			// null.
			if (!leaderboards.TryGetValue (leaderboard_id, out board)) {
				board = null;
				LogMessage ("GetSavedScores: no scores available [" + leaderboard_id + "]");
			}
			return board;
		}
		static Achievement GetSavedProgress(string achievement_id){
			Achievement achievement;
			if (!achievements.TryGetValue (achievement_id, out achievement)) {
				achievement = null;
				LogMessage ("GetSavedProgress: no progress available [" + achievement_id + "]");
			}
			return achievement;
		}

		//5.Report saved data
		public IAchievement GetAchievement (string id)
		{
			// The indexer throws KeyNotFoundException for an id that a successful sign-in has not
			// loaded.
			return achievementDict [id];
		}

		/// <summary>
		/// Filled only by Authenticated after a successful sign-in and never cleared.
		/// </summary>
		static Dictionary<string,IAchievement> achievementDict = new Dictionary<string, IAchievement>();

		public static event Action<bool, string> OnScoreReported;

		public static void ReportScore (long progress, string leaderboard_id)
		{
			Leaderboard board = GetSavedScores (leaderboard_id);
			if (board != null) {
				// SaveScore keeps only the best score, so val can differ from progress: with
				// more_is_better and 120 stored, reporting 90 leaves 120 and sends 120 again.
				board.SaveScore (progress);
				long val;
				if (board.TryGetValue (out val)) {
					if (AuthManager.IsAuthenticated ()) {
						// The platform's result is passed to ScoreReported, which raises
						// OnScoreReported with the leaderboard id.
						Social.ReportScore (val, leaderboard_id, (bool result) => {
							ScoreReported (result, leaderboard_id);
						});
					} else {
						LogMessage ("ReportScore: not authenticated, score stored locally");
					}
				} else {
					LogMessage ("ReportScore failed, SaveScore didn't work as it should [" + leaderboard_id + "]", true);
				}
			} else {
				LogMessage ("ReportScore failed, leader board was not initialized [" + leaderboard_id + "]", true);
			}
		}

		/// <summary>
		/// Unlike ReportScore, this is an instance method, so it needs an AchievementsManager
		/// object.
		/// </summary>
		public void ReportProgress (string achievement_id, int steps)
		{
			Achievement achievement = GetSavedProgress (achievement_id);
			if (achievement == null) {
				LogMessage ("ReportProgress failed, achievement was not initialized [" + achievement_id + "]", true);
				return;
			}
			achievement.SaveProgress (steps);
			int val = achievement.GetProgress ();
			// When GetProgress returns zero or less, nothing is sent and nothing is logged.
			if (val > 0) {
				if (AuthManager.IsAuthenticated ()) {
					achievement.ProgressReported (val);
				} else {
					LogMessage ("ReportProgress: not authenticated, progress stored locally");
				}
			}
		}

		//6.Event handlers
		static void Authenticated(bool result){
			if (result) {
				// Loaded achievements overwrite entries with the same id, so a repeated sign-in
				// refreshes the dictionary.
				Social.LoadAchievements ((IAchievement[] loaded) => {
					foreach (IAchievement a in loaded) {
						achievementDict [a.id] = a;
					}
				});
			}
		}

		static void ScoreReported(bool result, string leaderboard_id){
			if (OnScoreReported != null){
				OnScoreReported(result, leaderboard_id);
			}
		}

		public static event Action<bool, string> OnProgressReported;

		/// <summary>
		/// OnProgressReported is raised even when no local achievement matches the id.
		/// </summary>
		internal static void ProgressReported(bool result, string achievement_id, int value){
			Achievement achievement = GetSavedProgress (achievement_id);
			if (achievement != null) {
				achievement.ResetProgress (value, result);
			} else {
				LogMessage ("ProgressReported: Something went wrong, no achievement found [" + achievement_id + "]", true);
			}
			if (OnProgressReported != null){
				OnProgressReported(result, achievement_id);
			}
		}
	}
}

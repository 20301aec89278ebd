/*
 * Wraps Social.localUser sign-in and remembers a successful sign-in in PlayerPrefs, so later
 * launches sign in automatically. Activate signs in only when that flag is set. Authenticated
 * stores the flag and raises OnAuthenticated with the current sign-in state, which
 * AchievementsManager listens to.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;


namespace OBTAVEL.GameServices {
	public class AuthManager {

		const bool debug_mode = false;
		static bool authenticate_on_start;
		/// <summary>
		/// PlayerPrefs key holding 1 once a sign-in has succeeded.
		/// </summary>
		const string authenticate_on_start_param = "AUTHENTICATE_GPGS_AUTOMATICALLY";

		/// <summary>
		/// Signs in only when a sign-in was remembered (PlayerPrefs).
		/// </summary>
		public static void Activate(){
			// The flag is written only after a successful sign-in, so on a fresh install the first
			// sign-in must come from a direct Authenticate call.
			if (GetAuthenticateOnStart ()) {
				Authenticate ();
			}
		}

		public static event Action<bool> OnAuthenticated;

		public static bool IsAuthenticated(){
			return Social.localUser != null && Social.localUser.authenticated;
		}

		public static void Authenticate()
		{
			LogMessage ("Authenticate");
			ILocalUser user = Social.localUser;
			// With no local user, no callback runs and OnAuthenticated is never raised.
			if (user != null) {
				user.Authenticate (Authenticated);
			}
		}

		public static void SignOut(){
		}


		static void SetAuthenticateOnStart(bool param){
			authenticate_on_start = param;
			PlayerPrefs.SetInt(authenticate_on_start_param, authenticate_on_start ? 1 : 0);
			NextFrameCall.SavePrefs ();
		}
		static bool GetAuthenticateOnStart(){
			return PlayerPrefs.GetInt (authenticate_on_start_param, 0) == 1;
		}
		static void LogMessage(string message, bool error = false){
			message = "GameServices.AuthManager :: " + message;
			if (error) {
				Debug.LogError (message);
			} else if (debug_mode) {
				Debug.Log (message);
			}
		}

		/// <summary>
		/// The result argument is ignored, and the state is read back from Social.localUser.
		/// </summary>
		static void Authenticated(bool result) {
			LogMessage ("Authentication result = " + IsAuthenticated());
			if (IsAuthenticated ()) {
				// Only true is ever stored, so a failed sign-in does not clear an earlier
				// remembered one.
				SetAuthenticateOnStart(true);
			}
			if (OnAuthenticated != null){
				OnAuthenticated(IsAuthenticated());
			}
		}
	}
}

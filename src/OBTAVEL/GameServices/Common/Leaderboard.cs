/*
 * Holds the best known score for one leaderboard and saves it in PlayerPrefs as a string under a
 * prefixed key. The constructor loads any saved value. SaveScore accepts the first score and
 * afterwards only improvements in the configured direction.
 */
using UnityEngine;


namespace OBTAVEL.GameServices.Common {
	public class Leaderboard {
		const string param_prefix = "OBTAVEL_Leaderboards_";
		bool is_set = false;
		string identifier;
		bool more_is_better;
		long value;

		public Leaderboard(string identifier, bool more_is_better){
			this.identifier = identifier;
			this.more_is_better = more_is_better;
			// Loading in the constructor sets is_set when a saved score parses, so later saves
			// compare against it.
			LoadScore ();
		}

		public bool SaveScore(long score){
			bool result = false;
			// The first score is always kept, whatever its direction.
			if (!is_set) {
				this.value = score;
				is_set = true;
				StoreScore ();
				return true;
			}
			// Equal scores never replace the stored one. With more_is_better false and 30 stored,
			// 25 is saved and returns true, but 40 returns false.
			if (more_is_better) {
				if (this.value < score) {
					this.value = score;
					result = true;
				}
			} else {
				if (this.value > score) {
					this.value = score;
					result = true;
				}
			}
			if (result) {
				StoreScore ();
			}
			return result;
		}

		bool ParseScore(string score){
			// IsNullOrEmpty short-circuits the parse; a failed TryParse sets value to 0, but
			// is_set stays false.
			if( !string.IsNullOrEmpty(score) && long.TryParse(score, out value)) {
				is_set = true;
			}
			return is_set;
		}

		public bool TryGetValue(out long value){
			if (is_set) {
				value = this.value;
				return true;
			}
			// -1 marks the unset case; callers must check the return value.
			value = -1;
			return false;
		}

		public override string ToString(){
			// An unset score gives an empty string, which LoadScore treats as no saved value.
			string result = string.Empty;
			if (is_set) {
				result = value.ToString ();
			}
			return result;
		}
			
		string GetParamName(){
			return param_prefix + identifier;
		}
		void StoreScore(){
			PlayerPrefs.SetString (GetParamName (), ToString());
		}
		void LoadScore(){
			string s = PlayerPrefs.GetString (GetParamName (), string.Empty);
			ParseScore (s);
		}
	}
}

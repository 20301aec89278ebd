// Plain stand-in for the Android side of the popularity rating (the native module is not part of these
// scripts): the calls that would reach the device are logged.
using UnityEngine;

namespace OBTAVEL.PopularNotify
{
    /// <summary>
    /// The Android side of the popularity rating. The rating lists and notifications live in the
    /// native Android module, which this build does not contain, so the base class's local
    /// behaviour is kept and the calls that would reach the device are logged.
    /// </summary>
    public class PopularityRatingAndroid : PopularityRating
    {
        public PopularityRatingAndroid() { }

        /// <summary>
        /// Passes the game's language to the native module, which writes the notification texts
        /// in it.
        /// </summary>
        public static void SetLanguage(Languages.Language lang)
        {
            Debug.Log("PopularityRatingAndroid: SetLanguage " + lang + " (no native module)");
        }
    }
}

using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The player's vibration setting (on by default, saved in PlayerPrefs) and the vibration
    /// itself.
    /// </summary>
    public static class Vibration
    {
        private const string prefs_key = "OBTAVEL.Vibration";

        public static bool IsEnabled()
        {
            return PlayerPrefs.GetInt(prefs_key, 1) == 1;
        }

        public static void SetEnabled(bool enabled)
        {
            PlayerPrefs.SetInt(prefs_key, enabled ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Asks the device to vibrate when the setting is on. Unity's Handheld.Vibrate has no
        /// length of its own, so the device's default pulse stands for the milliseconds.
        /// </summary>
        public static void Vibrate(long milliseconds)
        {
            if (IsEnabled() && milliseconds > 0)
            {
                Handheld.Vibrate();
            }
        }
    }
}

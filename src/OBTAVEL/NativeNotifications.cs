// Plain stand-in for the device side of local notifications (the native Android plugin is not part of
// these scripts): off a device there is no launch intent.
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The device side of local notifications. Only an Android device started from a
    /// notification has a launch intent action; this build has no native notification plugin, so
    /// there is none.
    /// </summary>
    public static class NativeNotifications
    {
        /// <summary>
        /// The action of the intent that launched the app, or null when the app was not launched
        /// by an intent (always outside an Android device).
        /// </summary>
        public static string GetLaunchIntent()
        {
            if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
            {
                Debug.LogWarning("NativeNotifications: no native notification plugin, launch intent unknown");
            }
            return null;
        }
    }
}

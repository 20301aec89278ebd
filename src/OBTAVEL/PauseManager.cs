using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Game pause through the time scale: 0 while paused, 1 otherwise. Anything that runs on
    /// unscaled time (UI tweens, fades, sounds marked IgnorePause) goes on during the pause.
    /// </summary>
    public static class PauseManager
    {
        /// <summary>
        /// Raised with the new state whenever the pause changes, not when it is set to what it
        /// already is.
        /// </summary>
        public static event Action<bool> OnPause;

        /// <summary>
        /// Read from the time scale itself, so the state cannot drift from it.
        /// </summary>
        public static bool IsPaused()
        {
            return Time.timeScale == 0f;
        }

        public static void SetPause(bool pause)
        {
            if (pause == IsPaused())
            {
                return;
            }

            Time.timeScale = pause ? 0f : 1f;

            if (OnPause != null)
            {
                OnPause(pause);
            }
        }

        public static void TogglePause()
        {
            SetPause(!IsPaused());
        }
    }
}

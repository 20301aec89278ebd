/*
 * A dialogue panel tied to PauseManager. It shows while the game is paused and hides when it
 * resumes. Escape toggles pause when show_on_esc is set. A blocker click resumes the game instead
 * of only closing the panel. Disabling the panel ends any active pause.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class PausePanel : DialoguePanel
    {
        public bool show_on_esc = true;

        /// <summary>
        /// Starts true, so losing focus does nothing until IgnoreApplicationPause(false) is called.
        /// </summary>
        private bool ignore_application_pause = true;

        protected override void OnEnable()
        {
            base.OnEnable();
            // base.OnEnable has just hidden the panel; it opens again here if the game is already
            // paused.
            ShowPannel(PauseManager.IsPaused(), true);
            PauseManager.OnPause += OnPause;

            if (show_on_esc)
            {
                KeyListener.AddKey(KeyCode.Escape);
                KeyListener.OnKeyPressed += KeyListener_OnKeyPressed;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            PauseManager.OnPause -= OnPause;
            if (PauseManager.IsPaused())
            {
                PauseManager.SetPause(false);
            }

            if (show_on_esc)
            {
                KeyListener.OnKeyPressed -= KeyListener_OnKeyPressed;
            }
        }

        void KeyListener_OnKeyPressed(KeyCode key)
        {
            if (key == KeyCode.Escape)
            {
                PauseManager.TogglePause();
            }
        }

        void OnPause(bool pause)
        {
            ShowPannel(pause);
        }

        protected override void OnBlockerClick()
        {
            // Resuming raises OnPause(false), which hides the panel through OnPause.
            PauseManager.SetPause(false);
        }

        /// <summary>
        /// Only pauses when the app loses focus; it never resumes on return.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!ignore_application_pause && pause)
            {
                PauseManager.SetPause(true);
            }
        }

        public void IgnoreApplicationPause(bool param)
        {
            ignore_application_pause = param;
        }
    }
}

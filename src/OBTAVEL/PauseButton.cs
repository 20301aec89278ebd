/*
 * A button that sets the pause state to its pause field when clicked.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class PauseButton : ButtonClickHandler
    {
        public bool pause;

        protected override void OnButtonClick()
        {
            PauseManager.SetPause(pause);
        }
    }
}

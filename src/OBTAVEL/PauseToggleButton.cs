/*
 * A button that flips the pause state when clicked.
 */
namespace OBTAVEL
{
    public class PauseToggleButton : ButtonClickHandler
    {
        protected override void OnButtonClick()
        {
            PauseManager.TogglePause();
        }
    }
}

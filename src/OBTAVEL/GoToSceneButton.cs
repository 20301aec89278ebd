/*
 * A button that switches to the scene chosen in target when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    [RequireComponent(typeof(Button))]
    public class GoToSceneButton : ButtonClickHandler
    {
        public Scenes target;

        protected override void OnButtonClick()
        {
            SceneLoader.SwitchToScene(target);
        }
    }
}

/*
 * Base class for buttons. In Awake it hooks OnButtonClick to the Button's click, switches any
 * Animator to unscaled time so button animations run even when Time.timeScale is 0, and centres
 * the pivot when center_pivot is set. Subclasses override OnButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    [RequireComponent(typeof(Button))]
    public class ButtonClickHandler : MonoBehaviour
    {
        protected Button button;
        protected RectTransform rectTransform;
        public bool center_pivot = true;

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);

            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            }

            if (center_pivot)
            {
                RectTransformUtils.CenterPivot(rectTransform);
            }
        }

        protected virtual void OnButtonClick()
        {

        }
    }

}

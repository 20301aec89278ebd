/*
 * An overlay that reports through static events. It raises OnCanvasLocked(true) when enabled,
 * OnCanvasLocked(false) when disabled, and OnClick when clicked. Because the events are static,
 * every blocker instance reaches the same subscribers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    public class CanvasBlocker : MonoBehaviour, IPointerClickHandler
    {
        public delegate void Callback(bool locked);
        public static event Callback OnCanvasLocked;

        public delegate void ActionCallback();
        public static event ActionCallback OnClick;

        void OnEnable()
        {
            if (OnCanvasLocked != null)
            {
                OnCanvasLocked(true);
            }
        }

        void OnDisable()
        {
            if (OnCanvasLocked != null)
            {
                OnCanvasLocked(false);
            }
        }

        void Action()
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }

        #region IPointerClickHandler implementation

        public void OnPointerClick(PointerEventData eventData)
        {
            Action();
        }

        #endregion
    }
}

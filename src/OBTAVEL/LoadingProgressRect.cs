/*
 * Makes a RectTransform act as a progress bar by moving its right anchor with load progress,
 * starting from zero on enable.
 */
using UnityEngine;

namespace OBTAVEL
{
    [RequireComponent(typeof(RectTransform))]
    public class LoadingProgressRect : MonoBehaviour
    {
        /// <summary>
        /// Hides the inherited transform member with this component's RectTransform.
        /// </summary>
        RectTransform transform;

        void Awake()
        {
            transform = GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            OnLoadProgressChange(0);
            SceneLoader.OnLoadProgressChange += OnLoadProgressChange;
        }

        void OnDisable()
        {
            SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
        }

        void OnLoadProgressChange(float percent)
        {
            // With anchorMin.x at 0, a progress of 0.25 stretches the rect over a quarter of the
            // parent's width.
            transform.anchorMax = new Vector2(percent, 1f);
        }
    }
}

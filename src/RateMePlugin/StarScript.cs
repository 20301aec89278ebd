/*
 * A rating star that reports taps through the static OnStarClicked event, passing its positive
 * flag and x position. Every enabled star listens to that event and lights up when it lies at or
 * left of the tapped star. A tap therefore lights all stars up to and including the tapped one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RateMePlugin {
    [RequireComponent(typeof(Image))]
    public class StarScript : MonoBehaviour, IPointerDownHandler {
        public delegate void Callback(bool positive, float x);
        public static event Callback OnStarClicked;

        public bool positive;

        Image img;

        public void Awake() {
            img = GetComponent<Image>();
        }

        public void OnDisable() {
            OnStarClicked -= CheckIfActive;
        }
        
        public void OnEnable() {
            SetActive(false);
            OnStarClicked += CheckIfActive;
        }

        void CheckIfActive(bool positive, float x) {
            SetActive(x >= transform.position.x);
        }

        void SetActive(bool active) {
            Color c = img.color;
            // Unlit stars keep 100/255, about 39%, opacity.
            c.a = active ? 1f : 100f / 255f;
            img.color = c;
        }

        public void OnPointerDown(PointerEventData eventData) {
            if (OnStarClicked != null) {
                OnStarClicked(positive, transform.position.x);
            }
        }
    }
}

/*
 * Plays the "Button - Click" sound, even during pause, and calls Vibration.Vibrate(20) when a
 * Button on the object is clicked. If there is no Button, it does the same on every value change
 * of a Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    public class ButtonClickSound : MonoBehaviour
    {
        /// <summary>
        /// This field is separate from the component's own enabled flag: clearing it silences
        /// clicks while the listeners stay attached.
        /// </summary>
        [HideInInspector]
        public bool enabled = true;

        void Awake()
        {
            Button b = GetComponent<Button>();
            if (b)
            {
                b.onClick.AddListener(PlayOnClick);
                return;
            }

            Toggle t = GetComponent<Toggle>();
            if (t)
            {
                // Fires on both checking and unchecking.
                t.onValueChanged.AddListener((bool param) => { PlayOnClick(); });
                return;
            }
        }

        //  Prepared to Events
        void PlayOnClick()
        {
            if (enabled)
            {
                AudioController.Play("Button - Click").IgnorePause().Start();
                Vibration.Vibrate(20);
            }
        }
    }
}

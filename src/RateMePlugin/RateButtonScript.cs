using UnityEngine;
using UnityEngine.UI;

namespace RateMePlugin
{
    /// <summary>
    /// The rate button of the rate-me dialog: a click raises OnRateClicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class RateButtonScript : MonoBehaviour
    {
        public delegate void Callback();
        public static event Callback OnRateClicked;

        public void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            if (OnRateClicked != null)
            {
                OnRateClicked();
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace RateMePlugin
{
    /// <summary>
    /// The close button of the rate-me dialog: a click raises OnClose.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class CloseButton : MonoBehaviour
    {
        public delegate void Callback();
        public static event Callback OnClose;

        public void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
    }
}

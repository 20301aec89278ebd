/*
 * Shows load progress as percentage text, blank until the first progress event after enabling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    [RequireComponent(typeof(Text))]
    public class LoadingPercent : MonoBehaviour
    {
        Text percent_field;

        void Awake()
        {
            percent_field = GetComponent<Text>();
        }

        void OnEnable()
        {
            percent_field.text = string.Empty;
            SceneLoader.OnLoadProgressChange += UpdatePercent;
        }

        void OnDisable()
        {
            SceneLoader.OnLoadProgressChange -= UpdatePercent;
        }

        void UpdatePercent(float percent)
        {
            // P1 formats a fraction with one decimal, so 0.456 becomes 45.6 %. Spacing and the
            // symbol depend on the current culture.
            percent_field.text = percent.ToString("P1");
        }
    }
}

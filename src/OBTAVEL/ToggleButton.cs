using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Base of a settings toggle: a change by the player reaches OnValueChanged, a change set by
    /// code through SetToggle does not.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public abstract class ToggleButton : MonoBehaviour
    {
        protected Toggle toggle;

        protected virtual void Awake()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        protected abstract void OnValueChanged(bool param);

        /// <summary>
        /// Shows value on the toggle without raising OnValueChanged.
        /// </summary>
        protected void SetToggle(bool value)
        {
            toggle.SetIsOnWithoutNotify(value);
        }
    }
}

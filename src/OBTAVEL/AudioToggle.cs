/*
 * A settings toggle that shows and changes either the sound-effects mute state or the vibration
 * setting; a Music toggle hides itself in Awake. Each time it is enabled, it loads the current
 * state into the toggle while change handling is off, so loading the value never writes it back.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class AudioToggle : ToggleButton
    {

        public enum Toggles
        {
            Music, Sounds, Vibro,
        }
        public Toggles ToggleType;

        /// <summary>
        /// Stays false while SetValues sets the toggle, so OnValueChanged ignores that change.
        /// </summary>
        private bool active;

        protected override void Awake()
        {
            base.Awake();

            if (ToggleType == Toggles.Music)
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            SetValues();
        }

        void SetValues()
        {
            active = false;

            bool mute = false;
            switch (ToggleType)
            {
                case Toggles.Music: mute = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted(); break;
                case Toggles.Sounds: mute = AudioController.GetGroup(StreamGroup.FX).IsMuted(); break;
                // Vibration stores "enabled" while the toggle shows "muted", hence the negation
                // here and in OnValueChanged.
                case Toggles.Vibro: mute = !Vibration.IsEnabled(); break;
            }
            SetToggle(mute);

            active = true;
        }

        protected override void OnValueChanged(bool param)
        {
            if (active)
            {
                switch (ToggleType)
                {
                    // A true param means muted, and the second argument of MuteAllStreams is
                    // passed as false.
                    case Toggles.Sounds: AudioController.MuteAllStreams(param, false); break;
                    case Toggles.Vibro: Vibration.SetEnabled(!param); break;
                }
            }
        }
    }
}

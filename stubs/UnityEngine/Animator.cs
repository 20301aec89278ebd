// Stand-in for Unity's UnityEngine.Animator (engine not available here): no controller graph; it remembers
// the state played, bool parameters and triggers (a set trigger stays set, since no transition consumes
// it) and the speed. Every state lasts one second: normalizedTime grows with game time
// (scaled, or unscaled with AnimatorUpdateMode.UnscaledTime) times speed.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    public struct AnimatorStateInfo
    {
        string name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public float length => 1f;
        public int shortNameHash => Animator.StringToHash(name ?? "");

        // The short state name or the path "Base Layer.<name>".
        public bool IsName(string name)
        {
            return this.name != null && (name == this.name || name == "Base Layer." + this.name);
        }
    }

    public class Animator : Behaviour
    {
        AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

        [NonSerialized] string state;
        [NonSerialized] float stateTime; // seconds of state time (already multiplied by speed)
        [NonSerialized] float lastClock;
        [NonSerialized] float speedValue = 1f;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed
        {
            get => speedValue;
            set
            {
                Advance();
                speedValue = value;
            }
        }

        public AnimatorUpdateMode updateMode
        {
            get => m_UpdateMode;
            set
            {
                Advance();
                m_UpdateMode = value;
                lastClock = Clock();
            }
        }

        float Clock() => m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        // Brings stateTime up to now with the speed and time mode in effect since the last change.
        void Advance()
        {
            float now = Clock();
            stateTime = state == null ? 0f : stateTime + (now - lastClock) * speedValue;
            lastClock = now;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        // normalizedTime NegativeInfinity: start the state, or keep it running if it is already current.
        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
        {
            Advance();
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            state = stateName;
            stateTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo(state, stateTime);
        }

        public bool IsInTransition(int layerIndex) => false;

        public void SetBool(string name, bool value) => bools[name] = value;

        // Also answers for triggers (Unity keeps triggers as bool parameters).
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetTrigger(string name) => bools[name] = true;

        // Unity's hash of a name: the CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Agent that watches the keys added through AddKey and raises OnKeyPressed for each one
    /// pressed this frame.
    /// </summary>
    public class KeyListener : AgentObject<KeyListener>
    {
        public static event Action<KeyCode> OnKeyPressed;

        private static readonly List<KeyCode> keys = new List<KeyCode>();

        /// <summary>
        /// Starts watching key (once, however often it is added).
        /// </summary>
        public static void AddKey(KeyCode key)
        {
            CheckAgent();
            if (!keys.Contains(key))
            {
                keys.Add(key);
            }
        }

        /// <summary>
        /// Starts watching key and subscribes callback to OnKeyPressed; remove it with
        /// OnKeyPressed -= callback. A callback already subscribed is not added twice.
        /// </summary>
        public static void AddKey(KeyCode key, Action<KeyCode> callback)
        {
            AddKey(key);
            OnKeyPressed -= callback;
            OnKeyPressed += callback;
        }

        void Update()
        {
            // A copy, since a handler may add keys.
            foreach (KeyCode key in keys.ToArray())
            {
                if (Input.GetKeyDown(key) && OnKeyPressed != null)
                {
                    OnKeyPressed(key);
                }
            }
        }
    }
}

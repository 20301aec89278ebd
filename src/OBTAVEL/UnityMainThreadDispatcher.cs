/*
 * Queues actions in a static queue and runs them from this agent's Update. Enqueue first makes
 * sure the agent exists through CheckAgent. Update drains the whole queue under the lock, so
 * anything queued before that frame's Update runs in that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace OBTAVEL
{
    public class UnityMainThreadDispatcher : AgentObject<UnityMainThreadDispatcher>
    {
        /// <summary>
        /// Initial capacity 15; the queue grows past it as needed.
        /// </summary>
        private static Queue<Action> _executionQueue = new Queue<Action>(15);

        public UnityMainThreadDispatcher() { }

        public void Update()
        {
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    // The C# lock is re-entrant on the same thread, so an action that enqueues
                    // another one adds it during this drain, and the new action runs in the same
                    // loop.
                    _executionQueue.Dequeue().Invoke();
                }
            }
        }

        public static void Enqueue(Action action)
        {
            CheckAgent();
            lock (_executionQueue)
            {
                _executionQueue.Enqueue(action);
            }
        }

        /// <param name="action"> Искомая функция </param>
        /// <returns> Была ли уже добавлена данная функция </returns>
        public static bool Contains(Action action)
        {
            lock (_executionQueue)
            {
                // Delegate equality compares target and method, so a second delegate built from
                // the same method, such as PlayerPrefs.Save, counts as already queued.
                return _executionQueue.Contains(action);
            }
        }
    }
}

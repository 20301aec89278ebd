using System;
using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Calls an action once after a delay, on CoroutineHandler's runner.
    /// </summary>
    public static class DelayedCallHandler
    {
        /// <summary>
        /// realtime: count the delay in unscaled seconds, so it runs out during a pause too;
        /// otherwise in game (scaled) seconds. The returned coroutine cancels the call through
        /// StopDelayedCall.
        /// </summary>
        public static Coroutine DelayedCall(Action action, float delay, bool realtime)
        {
            return CoroutineHandler.Start(Call(action, delay, realtime));
        }

        public static void StopDelayedCall(Coroutine routine)
        {
            CoroutineHandler.Stop(routine);
        }

        private static IEnumerator Call(Action action, float delay, bool realtime)
        {
            if (realtime)
            {
                float end = Time.unscaledTime + delay;
                while (Time.unscaledTime < end)
                {
                    yield return null;
                }
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }

            if (action != null)
            {
                action();
            }
        }
    }
}

using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on one hidden runner object
    /// that survives scene loads (made again if something destroyed it).
    /// </summary>
    public static class CoroutineHandler
    {
        private static Runner runner;

        public static Coroutine Start(IEnumerator routine)
        {
            return GetRunner().StartCoroutine(routine);
        }

        /// <summary>
        /// Stops a coroutine that Start returned; null or an already finished one is ignored.
        /// </summary>
        public static void Stop(Coroutine routine)
        {
            if (routine != null && runner)
            {
                runner.StopCoroutine(routine);
            }
        }

        /// <summary>
        /// The runner object (made if needed); it is gone after something destroyed it, and with
        /// it every coroutine started here.
        /// </summary>
        internal static MonoBehaviour GetRunner()
        {
            if (!runner)
            {
                var obj = new GameObject("CoroutineHandler");
                Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<Runner>();
            }
            return runner;
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}

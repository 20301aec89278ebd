using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Данный класс необходимо использовать только в том случае, когда в MonoBehaviour в методах Awake и OnEnable,
    /// индивидуальный порядок их вызовов является неизвестным и может привести к ошибке во всех карутинах,
    /// включающих обращения к Instance данного MonoBehaviour.
    /// <para> В карутинах, вызываемых в методах Awake и OnEnable, а так же в методах класса MonoBehaviour, могут возникать
    /// NullReferenceException. Некорректный вызов может идти с других MonoBehaviour-классов, для обращения к Instance данного. </para>
    /// </summary>
    public class NextFrameCall
    {
        /// <summary>
        /// In the editor outside play mode nothing drains the queue, so the action runs at once;
        /// otherwise it runs on a later main-thread Update.
        /// </summary>
        public static void Add(System.Action action)
        {
            if (Application.isEditor && !Application.isPlaying)
                action();
            else
                UnityMainThreadDispatcher.Enqueue(action);
        }

        public static void AddOneTimeCall(System.Action action)
        {
            if (Application.isEditor && !Application.isPlaying)
                action();
            else if (!UnityMainThreadDispatcher.Contains(action))
                UnityMainThreadDispatcher.Enqueue(action);
        }

        public static void SavePrefs()
        {
            AddOneTimeCall(PlayerPrefs.Save);
        }
    }
}

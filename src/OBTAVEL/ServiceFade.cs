/*
 * A single full-screen fade overlay, reached through static methods that first call CheckUIAgent
 * with the "FadeScreen" prefab path. FadeScreen sets the background colour and runs
 * Utils.FadeAction on the CanvasGroup through CoroutineHandler, passing the callback along. If
 * CheckUIAgent fails, the callback runs at once. SceneTransition turns open into a target alpha.
 * The child objects stay hidden when the overlay is enabled and appear with the first load
 * progress above zero.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OBTAVEL
{
    [RequireComponent(typeof(Graphic)), RequireComponent(typeof(CanvasGroup))]
    public class ServiceFade : AgentObject<ServiceFade>
    {
        private const string prefab_path = "FadeScreen";

        /// <summary>
        /// Hides the base Instance; every read calls CheckUIAgent first.
        /// </summary>
        [Obsolete("Better use static methods with out Instance.")]
        private new static ServiceFade Instance
        {
            get { CheckUIAgent(prefab_path); return agent; }
        }

        private CanvasGroup fade_group;
        private GameObject[] children;
        private Color default_Color;
        private Graphic background;

        void Awake()
        {
            // A second copy removes only this component, not its GameObject, and the first
            // instance stays registered.
            if (agent)
            {
                Destroy(this);
                return;
            }

            agent = this;

            // Начинаем с показа заглушки, поэтому отключаем дочерние объекты
            children = new GameObject[transform.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = transform.GetChild(i).gameObject;
            }

            fade_group = GetComponent<CanvasGroup>();
            background = GetComponent<Graphic>();
            default_Color = background.color;
            // The overlay object starts inactive.
            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            EnableChildren(false);
            SceneLoader.OnLoadProgressChange += OnLoadProgressChange;
        }

        void OnDisable()
        {
            SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
        }

        public static void FadeScreen(float target_alpha, float duration, Action callback)
        {
            if (CheckUIAgent(prefab_path))
            {
                // Restores the default colour, undoing any tint set by the other overload.
                agent.background.color = agent.default_Color;
                CoroutineHandler.Start(Utils.FadeAction(agent.fade_group, target_alpha, duration, callback));
            }
            else if (callback != null)
            {
                callback();
            }
        }
        
        public static void FadeScreen(float target_alpha, float duration, Action callback, Color background_color)
        {
            if (CheckUIAgent(prefab_path))
            {
                // Tints the background with the given colour for this fade and later ones, until
                // the other overload restores the default.
                agent.background.color = background_color;
                CoroutineHandler.Start(Utils.FadeAction(agent.fade_group, target_alpha, duration, callback));
            }
            else if (callback != null)
            {
                callback();
            }
        }

        public static void SceneTransition(bool open, Action callback, float fade_time)
        {
            // open true fades to alpha 0, uncovering the scene; false fades to 1, covering it.
            FadeScreen(open ? 0 : 1, fade_time, callback);
        }

        /// <summary>
        /// Marked obsolete with error set, so any call fails to compile.
        /// </summary>
        [Obsolete("Now use extension method for CanvasGroup.FadeAction", true)]
        public static void SceneTransition(bool open, Action callback, CanvasGroup fade_group, float fade_time)
        { }

        void OnLoadProgressChange(float progress)
        {
            // The children are shown once, on the first progress above 0 while the first child is
            // still hidden; then the handler unsubscribes. The next OnEnable hides them and
            // subscribes again. With no children, nothing happens.
            if (progress > 0f && children.Length > 0 && !children[0].activeSelf)
            {
                EnableChildren(true);
                SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
            }
        }

        void EnableChildren(bool param)
        {
            for (int i = 0; i < children.Length; i++)
            {
                children[i].SetActive(param);
            }
        }
    }
}

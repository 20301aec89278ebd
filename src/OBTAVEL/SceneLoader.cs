using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// Scene switches: the target scene is set, the offers may redirect it, the screen fades out
    /// through ServiceFade, the target is loaded asynchronously (OnLoadProgressChange reports the
    /// progress) and the screen fades in. Scenes are named as the members of Scenes.
    /// </summary>
    public static class SceneLoader
    {
        public enum TransitionMethod
        {
            /// <summary>
            /// Fade out through ServiceFade, load, fade in.
            /// </summary>
            Default
        }

        /// <summary>
        /// Load progress from 0 to 1, raised each frame of the load.
        /// </summary>
        public static event Action<float> OnLoadProgressChange;

        private const float default_fade_time = 0.5f;

        private static Scenes target_scene = Scenes.None;
        /// <summary>
        /// CoroutineHandler's runner while a switch is in progress, else null. A switch whose
        /// runner was destroyed (with all its coroutines) counts as over.
        /// </summary>
        private static MonoBehaviour switch_runner;

        /// <summary>
        /// The active scene as a member of Scenes; None for a scene that has no member.
        /// </summary>
        public static Scenes GetCurrentScene()
        {
            Scenes scene;
            if (Enum.TryParse(GetStringCurrentScene(), false, out scene) && Enum.IsDefined(typeof(Scenes), scene))
            {
                return scene;
            }
            return Scenes.None;
        }

        public static string GetStringCurrentScene()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// The scene the current or last switch loads.
        /// </summary>
        public static Scenes GetTargetScene()
        {
            return target_scene;
        }

        /// <summary>
        /// Redirects the switch in progress: the scene loaded is the target at the moment the
        /// screen has faded out (offers and the rate dialog call this).
        /// </summary>
        public static void SetTargetScene(Scenes scene)
        {
            target_scene = scene;
        }

        /// <summary>
        /// Switches to scene. fade_time is the length of each fade in seconds, a negative one
        /// meaning the default (0.5 s). A switch asked for while another is in progress is ignored.
        /// </summary>
        public static void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Default, float fade_time = -1f, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (switch_runner)
            {
                Debug.LogWarning("SceneLoader: switch to " + scene.ToString() + " ignored, a switch to " + target_scene.ToString() + " is in progress");
                return;
            }
            switch_runner = CoroutineHandler.GetRunner();
            target_scene = scene;

            OffersManager.CheckOffers(GetCurrentScene(), scene);

            if (fade_time < 0f)
            {
                fade_time = default_fade_time;
            }
            ServiceFade.SceneTransition(false, () => CoroutineHandler.Start(Load(mode, fade_time)), fade_time);
        }

        private static IEnumerator Load(LoadSceneMode mode, float fade_time)
        {
            RaiseProgress(0f);
            AsyncOperation operation = SceneManager.LoadSceneAsync(target_scene.ToString(), mode);
            // No operation for a scene that is not in the build (the error is logged): the screen
            // fades back in on the scene that stays.
            while (operation != null && !operation.isDone)
            {
                RaiseProgress(operation.progress);
                yield return null;
            }
            if (operation != null)
            {
                RaiseProgress(1f);
            }

            switch_runner = null;
            ServiceFade.SceneTransition(true, null, fade_time);
        }

        private static void RaiseProgress(float progress)
        {
            if (OnLoadProgressChange != null)
            {
                OnLoadProgressChange(progress);
            }
        }
    }
}

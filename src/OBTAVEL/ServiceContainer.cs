/*
 * Lazily builds one persistent "ServiceContainer" object that survives scene loads and holds an
 * EventSystem with a forced StandaloneInputModule. On demand, it adds a screen-space overlay
 * canvas child. Every accessor and factory runs CheckContainer or CheckCanvas first, so the first
 * use creates whatever is missing, and later calls reuse it. Components and prefab instances are
 * parented under these objects, so they share the container's lifetime.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
    public static class ServiceContainer
    {
        private static GameObject container;
        /// <summary>
        /// Reading this property creates the container if it does not exist.
        /// </summary>
        public static GameObject gameObject { get { CheckContainer(); return container; } }

        private static RectTransform canvas_container;
        public static RectTransform canvas { get { CheckCanvas(); return canvas_container; } }

        public static T AddComponent<T>() where T : MonoBehaviour
        {
            CheckContainer();
            return container.AddComponent<T>();
        }

        public static T AddComponentUI<T>() where T : MonoBehaviour
        {
            CheckCanvas();
            return canvas_container.gameObject.AddComponent<T>();
        }

        public static GameObject Instantiate(GameObject prefab)
        {
            CheckContainer();
            // worldPositionStays is false, so the instance keeps the prefab's local transform
            // under the container.
            return GameObject.Instantiate(prefab, container.transform, false);
        }

        public static GameObject InstantiateUI(GameObject prefab, bool add_beginning = false)
        {
            CheckCanvas();
            var obj = GameObject.Instantiate(prefab, canvas_container, false);
            var rtr = obj.GetComponent<RectTransform>();
            // The prefab's anchoredPosition is copied so the new UI element sits where the prefab
            // placed it. add_beginning moves it to the first sibling, which draws it behind its
            // later siblings.
            rtr.anchoredPosition = prefab.GetComponent<RectTransform>().anchoredPosition;
            if (add_beginning)
                rtr.SetAsFirstSibling();
            return obj;
        }

        private static void CheckContainer()
        {
            // Unity's bool check is also true for a destroyed object, so a destroyed container is
            // rebuilt.
            if (!container)
            {
                container = new GameObject("ServiceContainer");
                UnityEngine.Object.DontDestroyOnLoad(container);

                // The EventSystem lives under the persistent container so UI input keeps working
                // in every scene; forceModuleActive keeps the input module running.
                var obj = new GameObject("EventSystem", new Type[] { typeof(UnityEngine.EventSystems.EventSystem) });
                obj.GetComponent<Transform>().SetParent(container.transform, false);
                var input_module = obj.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                input_module.forceModuleActive = true;
            }
        }

        private static void CheckCanvas()
        {
            // The container must exist first because the canvas is parented to it.
            CheckContainer();
            if (!canvas_container)
            {
                var canvas_obj = new GameObject("ServiceCanvas");
                canvas_container = canvas_obj.AddComponent<RectTransform>();
                canvas_container.SetParent(container.transform, false);

                var canvas = canvas_obj.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                // Sorting order 32767 draws this canvas above overlay canvases with lower orders.
                canvas.sortingOrder = short.MaxValue;
                var scaler = canvas_obj.AddComponent<UnityEngine.UI.CanvasScaler>();
                scaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
                scaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.Expand;
                canvas_obj.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            }
        }
    }
}

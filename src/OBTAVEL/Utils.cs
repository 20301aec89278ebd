using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace OBTAVEL
{
    public static class Utils
    {
        /// <summary>
        /// Coroutine that fades a CanvasGroup to target_alpha over duration seconds of unscaled
        /// time, so it runs during a pause too, then calls callback. The group's object is switched
        /// on for the fade (from alpha 0 if it was off) and blocks input behind it; a fade to 0
        /// switches it off at the end.
        /// </summary>
        public static IEnumerator FadeAction(this CanvasGroup group, float target_alpha, float duration, Action callback)
        {
            if (!group.gameObject.activeSelf)
            {
                // A switched-off group was invisible, so it fades from transparent.
                group.alpha = 0f;
                group.gameObject.SetActive(true);
            }
            group.blocksRaycasts = true;

            float start_alpha = group.alpha;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                // The group may be destroyed with its scene while fading.
                if (!group)
                {
                    yield break;
                }
                elapsed += Time.unscaledDeltaTime;
                group.alpha = Mathf.Lerp(start_alpha, target_alpha, elapsed / duration);
            }
            group.alpha = target_alpha;

            if (target_alpha <= 0f)
            {
                group.blocksRaycasts = false;
                group.gameObject.SetActive(false);
            }

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// "{key: value, key: value}" for logs; "null" for no dictionary.
        /// </summary>
        public static string ConvertToString(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
            {
                return "null";
            }

            var builder = new StringBuilder("{");
            foreach (var pair in dictionary)
            {
                if (builder.Length > 1)
                {
                    builder.Append(", ");
                }
                builder.Append(pair.Key).Append(": ").Append(pair.Value);
            }
            return builder.Append("}").ToString();
        }
    }
}

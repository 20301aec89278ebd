using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Finds sound clips by name in Resources: first the voice of the current language under
    /// Sounds/&lt;Language&gt;/, then the language-free clips of Sounds/NonLanguage/ and
    /// Sounds/SFX/.
    /// </summary>
    public static class LocalizationManager
    {
        private const string sounds_path = "Sounds/";
        private static readonly string[] non_language_folders = { "NonLanguage", "SFX" };

        /// <summary>
        /// Language-free clips by name, NonLanguage before SFX; null until InitNonLanguage.
        /// </summary>
        private static Dictionary<string, AudioClip> non_language;

        /// <summary>
        /// Loads the language-free clips once, so they are found by name without a further
        /// Resources look-up. GetSound calls it when nothing else did.
        /// </summary>
        public static void InitNonLanguage()
        {
            non_language = new Dictionary<string, AudioClip>();
            foreach (string folder in non_language_folders)
            {
                foreach (AudioClip clip in Resources.LoadAll<AudioClip>(sounds_path + folder))
                {
                    if (clip && !non_language.ContainsKey(clip.name))
                    {
                        non_language.Add(clip.name, clip);
                    }
                }
            }
        }

        /// <summary>
        /// The clip called name, or null (with a warning logged) when no folder has it.
        /// </summary>
        public static AudioClip GetSound(string name)
        {
            bool voice;
            return GetSound(name, out voice);
        }

        /// <summary>
        /// As GetSound; voice tells whether the clip came from the language's own folder.
        /// </summary>
        internal static AudioClip GetSound(string name, out bool voice)
        {
            voice = false;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            AudioClip clip = Resources.Load<AudioClip>(sounds_path + Languages.GetLanguage().ToString() + "/" + name);
            if (clip)
            {
                voice = true;
                return clip;
            }

            if (non_language == null)
            {
                InitNonLanguage();
            }
            if (non_language.TryGetValue(name, out clip) && clip)
            {
                return clip;
            }

            // Clips added to Resources after InitNonLanguage are still found.
            foreach (string folder in non_language_folders)
            {
                clip = Resources.Load<AudioClip>(sounds_path + folder + "/" + name);
                if (clip)
                {
                    non_language[name] = clip;
                    return clip;
                }
            }

            Debug.LogWarning("LocalizationManager: no sound \"" + name + "\" for " + Languages.GetLanguage().ToString());
            return null;
        }
    }
}

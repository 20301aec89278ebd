/*
 * Drives a rate-the-app prompt entirely from static state. Before the first scene loads, it
 * creates a persistent AudioSource, reads per-language texts and voice clips from Resources,
 * restores the rating counters from PlayerPrefs and subscribes to the star, rate and close events.
 * ShowDialogue checks platform, connectivity, cooldown and counters, then either redirects
 * SceneLoader to RateMeScene or toggles a panel instance. The star and button handlers update and
 * store the counters and hide the dialogue again. GetLocalisedText and GetLocalisedAudio serve the
 * dialogue's UI, falling back to other languages when one is missing.
 */
using UnityEngine;
using OBTAVEL;
using OBTAVEL.Audio;
using Language = Languages.Language;
using System.Collections.Generic;
using System.Collections;
using OBTAVEL.IAP;

namespace RateMePlugin
{
    public static class RateMeModule
    {
        private const string closed_var  = "RateMeModule:closed";
        private const string negative_var = "RateMeModule:negative";
        private const string positive_var = "RateMeModule:positive";

        /// <summary>
        /// Two negative ratings or three plain closes stop the dialogue for good, and so does a
        /// single positive rating (see CanShow).
        /// </summary>
        private const int negative_limit = 2;
        private const int closed_limit   = 3;

        private static int closed_val;
        private static int negative_val;
        private static int positive_val;

        /// <summary>
        /// Minimum number of seconds between two shows.
        /// </summary>
        private static float time_interval { get { return 60f; } }

        /// <summary>
        /// Starting at minus the interval lets the first check pass at once: at Time.time 0, 0 -
        /// (-60) = 60, which meets the 60 s gap.
        /// </summary>
        private static float last_time = -time_interval;

        private static bool is_shown = false;
        /// <summary>
        /// Star taps set this flag, and it decides whether a close or a rate tap counts as a
        /// positive rating.
        /// </summary>
        public static bool positive = false;

        private static OBTAVEL.Scenes target_scene;

        private static AudioSource src;
        private const string clip_prefix = "rateme";

        private static Dictionary<Language, LocalisedData> localised_data;

        public static GameObject rate_me_panel;

        /// <summary>
        /// Runs once before the first scene loads, so the module is ready without any object in a
        /// scene.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void AwakeStatic()
        {
            InitializeAudio();

            LoadResources();

            GetVariables();

            Subscribe();
        }

        private static void InitializeAudio()
        {
            GameObject gm = new GameObject();
            gm.name = "RateMeAudio";
            src = gm.AddComponent<AudioSource>();
            // The audio object survives scene loads, so the voice can play in any scene, including
            // RateMeScene.
            Object.DontDestroyOnLoad(gm);
        }

        private static void LoadResources()
        {
            localised_data = new Dictionary<Language, LocalisedData>();

            LoadTexts();

            LoadSounds();

            LoadPrefab();
        }

        private static void LoadSounds()
        {
            // Loads all available languages
            Object[] list = Resources.LoadAll("RateMeModuleRes/", typeof(AudioClip));
            if(list != null)
            {
                for(int i = 0; i < list.Length; ++i)
                {
                    AudioClip audio = list[i] as AudioClip;
                    // Clip names are split on underscores: "rateme_English" gives the prefix
                    // "rateme" and the language English. Clips without the prefix are ignored.
                    string[] sub = audio.name.Split(new char[] { '_' });
                    if(sub.Length > 1 && sub[0].Equals(clip_prefix))
                    {
                        Language lang = (Language)System.Enum.Parse(typeof(Language), sub[1]);
                        if(System.Enum.IsDefined(typeof(Language), lang))
                        {
                            if(localised_data.ContainsKey(lang))
                            {
                                // LocalisedData is a struct, so the entry is copied, changed and
                                // written back. Editing the copy alone would leave the dictionary
                                // unchanged.
                                LocalisedData data = localised_data[lang];
                                data.audio = audio;
                                localised_data[lang] = data;
                            }
                            else
                            {
                                localised_data.Add(lang, new LocalisedData(audio, string.Empty));
                            }
                        }
                    }
                }
            }
        }

        private static void LoadTexts()
        {
            // Loads all available languages
            TextAsset textAsset = (TextAsset)Resources.Load("RateMeModuleRes/RateMeText", typeof(TextAsset));
            if(textAsset != null)
            {
                //Split the Text file into lines
                string[] lines = System.Text.RegularExpressions.Regex.Split(textAsset.text, "\r\n|\r|\n");
                //Iterate over each line
                for (var i = 0; i < lines.Length; i++)
                {
                    // Each line has the form "Language:text", and the text is everything after the
                    // first colon, so "English:Rate us: 5 stars" keeps its second colon. Lines
                    // with no colon, or with a colon first, are skipped.
                    int colon_idx = lines[i].IndexOf(":");
                    if(colon_idx > 0)
                    {
                        string lin = lines[i].Substring(0, colon_idx);
                        string txt = lines[i].Substring(colon_idx + 1);

                        Language lang = (Language)System.Enum.Parse(typeof(Language), lin);
                        if(System.Enum.IsDefined(typeof(Language), lang))
                        {
                            if(localised_data.ContainsKey(lang))
                            {
                                LocalisedData data = localised_data[lang];
                                data.txt = txt;
                                localised_data[lang] = data;
                            }
                            else
                            {
                                localised_data.Add(lang, new LocalisedData(null, txt));
                            }
                        }
                    }
                }
            }
        }

        private static void LoadPrefab()
        {
            // Loads only when scene_mode is false at this point. The prefab is deactivated before
            // instantiating, so the copy starts hidden.
            if(rate_me_panel == null && !scene_mode)
            {
                GameObject prefab = (GameObject)Resources.Load("RateMeModuleRes/RateMeCanvas", typeof(GameObject));
                if(prefab == null)
                {
                    Debug.LogError("RateMeModuleRes contains no RateMeCanvas prefab");
                    return;
                }
                prefab.SetActive(false);
                rate_me_panel = Object.Instantiate(prefab);
                Object.DontDestroyOnLoad(rate_me_panel);
            }
        }

        private static bool IsLangAvailable(Language lang)
        {
            return localised_data != null && localised_data.ContainsKey(lang);
        }

        private static Language GetLang()
        {
            // When the current language has no data, Ukrainian and Belarusian fall back to
            // Russian, and anything still missing falls back to English. For example, Belarusian
            // with only Russian and English entries yields Russian.
            Language lang = Languages.GetLanguage();
            if(!IsLangAvailable(lang))
            {
                switch(lang)
                {
                    case Language.Ukrainian:
                    case Language.Belarusian:
                        lang = Language.Russian;
                        break;
                }
            }

            if(!IsLangAvailable(lang))
            {
                lang = Language.English;
            }

            return lang;
        }
        public static string GetLocalisedText()
        {
            return localised_data[GetLang()].txt;
        }

        public static AudioClip GetLocalisedAudio()
        {
            // An entry can exist from the text file alone with null audio, in which case the
            // English voice is used.
            AudioClip clp = localised_data[GetLang()].audio;
            if(!clp)
            {
                clp = localised_data[Language.English].audio;
            }
            return clp;
        }

        private static void GetVariables()
        {
            closed_val = GetVal(closed_var);
            negative_val = GetVal(negative_var);
            positive_val = GetVal(positive_var);
        }

        private static int GetVal(string var)
        {
            return PlayerPrefs.GetInt(var, 0);
        }

        private static void SetVal(string var, int val)
        {
            // Counters are stored in PlayerPrefs, so the limits in CanShow hold across sessions.
            PlayerPrefs.SetInt(var, val);
            NextFrameCall.SavePrefs();
        }

        public struct LocalisedData
        {
            public AudioClip audio;
            public string txt;

            public LocalisedData(AudioClip a, string t)
            {
                audio = a;
                txt = t;
            }

            public override string ToString()
            {
                return "[audio = " + ((audio != null) ? audio.name : "null") + "], [txt = " + txt + "]";
            }
        }

        private static void Unsubscribe()
        {
            RateButtonScript.OnRateClicked -= OnRateClicked;
            CloseButton.OnClose -= OnClosed;
            StarScript.OnStarClicked -= OnStarClicked;
        }

        private static void Subscribe()
        {
            RateButtonScript.OnRateClicked += OnRateClicked;
            CloseButton.OnClose += OnClosed;
            StarScript.OnStarClicked += OnStarClicked;
        }

        private static Coroutine d_rate = null;

        /// <summary>
        /// This is the delayed path of a positive star. OnRateClicked stops this same coroutine, so
        /// a quick tap on Rate cannot count twice.
        /// </summary>
        private static IEnumerator DelayedRateClicked()
        {
            yield return new WaitForSeconds(1.0f);
            OnRateClicked();
        }

        /// <summary>
        /// A positive star rates the app on its own after one second. A new tap cancels a pending
        /// rating, so only the last tap counts.
        /// </summary>
        private static void OnStarClicked(bool _positive, float x)
        {
            Debug.Log("OnStarClicked " + _positive);
            positive = _positive;
            CoroutineHandler.Stop(d_rate);
            if(positive)
            {
                d_rate = CoroutineHandler.Start(DelayedRateClicked());
            }
        }

        private static void OnClosed()
        {
            // Closing after a positive star counts as a rating and opens the store page. Otherwise
            // the close counts toward closed_limit.
            if(positive)
            {
                OnRateClicked();
            }
            else
            {
                closed_val++;
                SetVal(closed_var, closed_val);
                ShowDialogue(false);
            }
        }

        private static void OnRateClicked()
        {
            CoroutineHandler.Stop(d_rate);
            if(positive)
            {
                positive_val++;
                SetVal(positive_var, positive_val);
                RateApplication();
            }
            else
            {
                // Rating without a positive star counts toward negative_limit and opens no store
                // page.
                negative_val++;
                SetVal(negative_var, negative_val);
            }
            ShowDialogue(false);
        }

        /// <summary>
        /// When true, the dialogue is a separate scene reached through SceneLoader. When false, the
        /// prefab panel is toggled in place.
        /// </summary>
        public static bool scene_mode = true;

        private static void SaveTargetScene(OBTAVEL.Scenes scene)
        {
            target_scene = scene;
        }

        [ContextMenu("ForseShowDialogue")]
        private static void ForseShow()
        {
            ShowDialogue(forse:true);
        }

        public static bool ShowDialogue(bool show = true, bool forse = false)
        {
            // Outside the editor, only Android shows or hides anything. Other platforms get false
            // with no state change.
            if(!Application.isEditor && Application.platform != RuntimePlatform.Android)
            {
                return false;
            }

            bool res = false;
            // Hiding and forced showing skip the limits and cooldown in CanShow.
            if(forse || !show || CanShow(Time.time))
            {
                OBTAVEL.Scenes rate_scene = OBTAVEL.Scenes.RateMeScene;
                if(show)
                {
                    positive = false;
                }

                // The cooldown is stamped only while the dialogue is visible, which in practice
                // means on hiding. The next show therefore waits 60 s from that moment.
                if(IsVisible())
                {
                    last_time = Time.time;
                }

                is_shown = show;

                if(scene_mode)
                {
                    if(show)
                    {
                        if(rate_scene == OBTAVEL.Scenes.None)
                        {
                            Debug.LogError("RateMeModule: no scene defined.");
                        }
                        else
                        {
                            // The rate scene is inserted by replacing SceneLoader's pending
                            // target, and the replaced scene is saved to be entered when the
                            // dialogue hides. Callers must therefore request their normal scene
                            // first and call this afterwards.
                            OBTAVEL.Scenes target = OBTAVEL.SceneLoader.GetTargetScene();
                            if(target != rate_scene)
                            {
                                SaveTargetScene(target);
                                OBTAVEL.SceneLoader.SetTargetScene(rate_scene);
                                res = true;
                            }
                            else
                            {
                                Debug.LogError("RateMeModule: Do not call transition to RateMeScene directly! Use RateMeModule.ShowDialogue() before normal transition to the scene you need. RateMeModule will override transition order itself");
                            }
                        }
                    }
                    else
                    {
                        // Leaves only when RateMeScene is the current scene; otherwise res stays
                        // false.
                        if(SceneLoader.GetCurrentScene() == rate_scene)
                        {
                            SceneLoader.SwitchToScene(target_scene);
                            res = true;
                        }
                    }
                }

                if(!scene_mode)
                {
                    ActivatePanel(show);
                    res = true;
                }

                // Every hide also stops the voice clip, but showing does not start it here.
                if(!show)
                {
                    PlaySound(false);
                }
            }
            return res;
        }

        public static void PlaySound(bool play)
        {
            if(play)
            {
                // When the VOICE group is muted, the clip is muted rather than skipped, so it
                // still plays silently.
                bool is_muted = AudioController.GetGroup(StreamGroup.VOICE).IsMuted();
                src.clip = GetLocalisedAudio();
                src.mute = is_muted;
                src.Play();
            }
            else
            {
                src.Stop();
            }
        }

        private static void ActivatePanel(bool show)
        {
            if(rate_me_panel != null)
            {
                rate_me_panel.SetActive(show);
            }
            else
            {
                Debug.LogError("RateMeModule: rate_me_panel not set");
            }
        }

        private static bool CanShow(float t)
        {
            // Every condition must hold: online, 60 s since last_time, no positive rating yet,
            // fewer than 2 negatives and fewer than 3 closes. For example, negative_val 2 blocks
            // it.
            return IsOnline() && (t - last_time >= time_interval) && positive_val < 1 && negative_val < negative_limit && closed_val < closed_limit;
        }

        private static bool IsOnline()
        {
            // Any other reachability, including not reachable, counts as offline.
            return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
                   Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static bool IsVisible()
        {
            return is_shown;
        }

        public static void RateApplication()
        {
            string link = OBTAVEL.ConstSettings.GetApplicationMarketURL();
            // A link of one character or less is treated as missing.
            if(link.Length > 1)
            {
                Debug.Log("RateMeDialogue: open URL=" + link);
                Application.OpenURL(link);
            }
            else
            {
                Debug.LogError("RateMeDialogue: package_name is empty");
            }
        }
    }
}

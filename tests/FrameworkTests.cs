// Issue #6: the framework's jobs (scene switching, pause and dialogs, quit menu, sound settings, timeline audio,
// small parts, start-up) through the first commit's code in the stand-in engine.
using System;
using System.Collections.Generic;
using System.IO;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.HomeAds;
using OBTAVEL.Playables;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FrameworkTests : IDisposable
{
    /// <summary>
    /// ISceneOffer whose answers the tests set through its fields. It logs every query and either
    /// skips or changes the loader's target, so the tests can see which offers were asked and in
    /// what order.
    /// </summary>
    class Offer : ISceneOffer
    {
        /// <summary>
        /// Backs priority; the shared offers use 10 for high and 5 for low.
        /// </summary>
        public int p;
        /// <summary>
        /// IsEmpty returns the opposite of this flag, so an offer that is not armed reports itself
        /// empty.
        /// </summary>
        public bool armed;
        /// <summary>
        /// Scene to redirect to when shown; Scenes.None makes TryShow answer Skipped.
        /// </summary>
        public Scenes to;
        /// <summary>
        /// One entry per TryShow call, formatted as current&gt;target, for example
        /// "MainMenu&gt;Final".
        /// </summary>
        public readonly List<string> asked = new List<string>();
        public int priority { get { return p; } }
        public bool IsEmpty() { return !armed; }
        public OfferReply TryShow(Scenes current, Scenes target)
        {
            // The query is logged before the skip check, so a skipping offer still leaves an
            // entry; OffersAreAskedByPriorityAndMayRedirect relies on this for the high offer.
            asked.Add(current + ">" + target);
            if (to == Scenes.None)
            {
                return OfferReply.Skipped;
            }
            // A redirect changes the loader's target before replying. After low redirects to
            // Scene0, the test expects both the current and the target scene to be Scene0.
            SceneLoader.SetTargetScene(to);
            return OfferReply.ShownNoAds;
        }
    }

    /// <summary>
    /// Exposes the protected ShowPannel(true) so a test can open a dialogue panel directly.
    /// </summary>
    class Dialog : DialoguePanel
    {
        public void Open() { ShowPannel(true); }
    }

    /// <summary>
    /// Static, so the same two offers survive from test to test and Dispose must clear their state.
    /// Low is registered before high in the constructor, so the priority checks only pass if
    /// ordering follows p rather than the order of registration.
    /// </summary>
    static readonly Offer high = new Offer { p = 10 }, low = new Offer { p = 5 };

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from TestHost.Fresh with
    /// both offers registered and three scenes that load with empty builders.
    /// </summary>
    public FrameworkTests()
    {
        TestHost.Fresh();
        OffersManager.AddOffer(low);
        OffersManager.AddOffer(high);
        foreach (string s in new[] { "MainMenu", "Final", "Scene0" })
        {
            Engine.RegisterScene(s, () => { });
        }
    }

    /// <summary>
    /// Runs after every test and puts back the static state that single tests change: offer flags
    /// and logs, the resources path, isPlaying and the pause.
    /// </summary>
    public void Dispose()
    {
        high.armed = low.armed = false;
        high.asked.Clear();
        low.asked.Clear();
        // SwitchErrorsAndMissingViewStillLoad points this at an empty folder.
        Engine.ResourcesPath = null;
        // ClipDurationFollowsPitchAndEditModeIsSilent and NextFrameCallsRunOnLaterFrameOnceAndSave
        // switch to edit mode.
        Application.isPlaying = true;
        // Several tests leave the game paused, and a pause that carried over would freeze the next
        // test's Engine.Run.
        PauseManager.SetPause(false);
    }

    /// <summary>
    /// Registers the builder, loads the scene and steps once, so objects made in the builder exist
    /// when the test body continues.
    /// </summary>
    static void Scene(string name, Action build)
    {
        Engine.RegisterScene(name, build);
        SceneManager.LoadScene(name);
        Engine.Step();
    }

    /// <summary>
    /// Creates a RectTransform object so UI components can be added to it. worldPositionStays is
    /// false, so local layout values are kept on reparenting.
    /// </summary>
    static GameObject UI(string name, GameObject parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>
    /// Calls the click handler directly and skips raycasting. It works for any component with
    /// IPointerClickHandler: Button, Toggle and CanvasBlocker.
    /// </summary>
    static void Click(Component c)
    {
        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// Feeds one key and steps one frame, so Update sees it as that frame's input.
    /// </summary>
    static void Key(KeyCode key)
    {
        Input.FeedKey(key);
        Engine.Step();
    }

    // Scene switching
    [Fact]
    public void GoToSceneButtonSwitchesThroughFadeAndLoadingViews()
    {
        // Assigned inside the builder, which only runs during Scene's step.
        GoToSceneButton go = null;
        Scene("MainMenu", () =>
        {
            go = UI("Go").AddComponent<GoToSceneButton>();
            go.target = Scenes.Final;
        });
        var views = UI("Views");
        // Kept across loads, so the progress views can still be read after Final has replaced
        // MainMenu.
        Object.DontDestroyOnLoad(views);
        var percent = UI("Percent", views).AddComponent<LoadingPercent>();
        var rect = UI("Rect", views).AddComponent<LoadingProgressRect>().GetComponent<RectTransform>();
        var texts = new List<string>();
        // Reads the label on each progress callback; the progress value passed in is ignored.
        Action<float> seen = p => texts.Add(percent.GetComponent<Text>().text);
        SceneLoader.OnLoadProgressChange += seen;

        Click(go.GetComponent<Button>());
        // One frame after the click the fade is expected to be visible and partly raised, with the
        // loading indicator still hidden.
        Engine.Step();
        var fade = ServiceContainer.canvas.GetComponentInChildren<ServiceFade>(true);
        var loading = fade.GetComponentInChildren<LoadingIndicator>(true);
        Assert.True(fade.gameObject.activeSelf);
        Assert.False(loading.gameObject.activeSelf);
        Assert.True(fade.GetComponent<CanvasGroup>().alpha > 0f);
        // After 0.55 s of frames the loading indicator is expected on; the extra second lets the
        // load and the fade-out finish.
        Engine.Run(0.55f);
        Assert.True(loading.gameObject.activeSelf);
        Engine.Run(1f);
        // Removed before the asserts so the static event does not keep this handler alive into
        // later tests.
        SceneLoader.OnLoadProgressChange -= seen;

        Assert.True(TestHost.Printed("[scene] Loaded Final"));
        Assert.Equal(Scenes.Final, SceneLoader.GetCurrentScene());
        Assert.Equal("Final", SceneLoader.GetStringCurrentScene());
        Assert.Equal(Scenes.Final, SceneLoader.GetTargetScene());
        Assert.False(fade.gameObject.activeSelf);
        Assert.Equal(1f, loading.GetComponent<Image>().fillAmount);
        // Both sides are formatted with P1, so the check follows the current culture's percent
        // format.
        Assert.Contains(0.6f.ToString("P1"), texts);
        Assert.Equal(1f.ToString("P1"), percent.GetComponent<Text>().text);
        // A full load is expected to stretch the progress rect to anchorMax (1, 1).
        Assert.Equal(new Vector2(1f, 1f), rect.anchorMax);
    }

    [Fact]
    public void OffersAreAskedByPriorityAndMayRedirect()
    {
        Scene("MainMenu", () => { });
        // High has no redirect and skips, while low redirects to Scene0; both should be asked once
        // with the original target Final.
        high.armed = low.armed = true;
        low.to = Scenes.Scene0;
        SceneLoader.SwitchToScene(Scenes.Final);
        Engine.Run(1.5f);
        Assert.Equal(new[] { "MainMenu>Final" }, high.asked);
        Assert.Equal(new[] { "MainMenu>Final" }, low.asked);
        Assert.Equal(Scenes.Scene0, SceneLoader.GetCurrentScene());
        Assert.Equal(Scenes.Scene0, SceneLoader.GetTargetScene());

        // Now high redirects to MainMenu. Low's log must stay at one entry, so once an offer is
        // shown the lower one is not asked.
        high.to = Scenes.MainMenu;
        // With a 0.1 s fade, 0.5 s of frames is enough to reach MainMenu.
        SceneLoader.SwitchToScene(Scenes.Final, fade_time: 0.1f);
        Engine.Run(0.5f);
        Assert.Single(low.asked);
        Assert.Equal(Scenes.MainMenu, SceneLoader.GetCurrentScene());
    }

    [Fact]
    public void SwitchErrorsAndMissingViewStillLoad()
    {
        // Gestures has no Scenes value: the enum getter returns None, but the string getter still
        // returns the name.
        Scene("Gestures", () => { });
        Assert.Equal(Scenes.None, SceneLoader.GetCurrentScene());
        Assert.Equal("Gestures", SceneLoader.GetStringCurrentScene());

        // Scene9 is not registered. The switch to Final is made while that switch is pending and
        // is expected to be dropped with a warning. The failed load leaves Gestures current and
        // the fade closed.
        SceneLoader.SwitchToScene(Scenes.Scene9);
        SceneLoader.SwitchToScene(Scenes.Final);
        Engine.Run(1.5f);
        Assert.True(TestHost.Printed("[warning] SceneLoader: switch to Final ignored"));
        Assert.True(TestHost.Printed("[error] Scene 'Scene9' couldn't be loaded"));
        Assert.Equal("Gestures", SceneLoader.GetStringCurrentScene());
        Assert.False(ServiceContainer.canvas.GetComponentInChildren<ServiceFade>(true).gameObject.activeSelf);

        TestHost.Fresh();
        // Resets the host and points resources at a new empty folder, so the FadeScreen prefab
        // cannot be found. The switch is still expected to reach Final.
        Engine.ResourcesPath = Directory.CreateTempSubdirectory().FullName;
        SceneLoader.SwitchToScene(Scenes.Final);
        Engine.Run(0.2f);
        Assert.True(TestHost.Printed("[error] AgentObject: no prefab at Resources/FadeScreen"));
        Assert.Equal(Scenes.Final, SceneLoader.GetCurrentScene());
    }

    // Pause and dialogs
    [Fact]
    public void PauseButtonsEscapeAndBlockerDrivePausePanel()
    {
        PausePanel panel = null;
        PauseButton pause = null;
        PauseToggleButton toggle = null;
        Scene("MainMenu", () =>
        {
            var root = UI("Pause");
            panel = root.AddComponent<PausePanel>();
            panel.pannel = UI("Pannel", root).GetComponent<RectTransform>();
            panel.blocker = UI("Blocker", root);
            panel.blocker.AddComponent<CanvasBlocker>();
            pause = UI("PauseButton").AddComponent<PauseButton>();
            pause.pause = true;
            toggle = UI("Toggle").AddComponent<PauseToggleButton>();
        });
        // The pause panel starts hidden.
        Assert.False(panel.pannel.gameObject.activeSelf);

        Click(pause.GetComponent<Button>());
        // Time.time is captured while paused; after 0.3 s of frames it must not have moved.
        float time = Time.time;
        Assert.True(PauseManager.IsPaused());
        Assert.True(panel.pannel.gameObject.activeSelf && panel.blocker.activeSelf);
        Engine.Run(0.3f);
        Assert.Equal(time, Time.time);
        // The open animation must reach full scale while scaled time stands still.
        Assert.Equal(Vector3.one, panel.pannel.localScale);
        Assert.True(panel.pannel.gameObject.activeSelf);

        // Escape unpauses at once, but the panel stays active until the close animation ends.
        Key(KeyCode.Escape);
        Assert.False(PauseManager.IsPaused());
        Assert.True(panel.pannel.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.False(panel.pannel.gameObject.activeSelf || panel.blocker.activeSelf);
        // Three presses toggle pause, unpause and pause, so an odd count leaves the game paused
        // with the panel shown.
        Key(KeyCode.Escape);
        Key(KeyCode.Escape);
        Key(KeyCode.Escape);
        Engine.Run(0.3f);
        Assert.True(PauseManager.IsPaused());
        Assert.True(panel.pannel.gameObject.activeSelf);

        // A click on the blocker closes the pause.
        Click(panel.blocker.GetComponent<CanvasBlocker>());
        Assert.False(PauseManager.IsPaused());
        // A system application pause is ignored until IgnoreApplicationPause(false), after which
        // the same call pauses.
        Engine.ApplicationPause(true);
        Assert.False(PauseManager.IsPaused());
        panel.IgnoreApplicationPause(false);
        Engine.ApplicationPause(true);
        Assert.True(PauseManager.IsPaused());
        PauseManager.SetPause(false);
        Click(toggle.GetComponent<Button>());
        Assert.True(PauseManager.IsPaused());
        // Deactivating the panel object clears the pause and restores timeScale to 1.
        panel.gameObject.SetActive(false);
        Assert.False(PauseManager.IsPaused());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DialogueWithLinksHidesBannerAndBlockerReportsLocks()
    {
        // The constructor does not boot the engine, so the awake-static setup runs by hand here.
        AwakeStaticAttribute.AwakeAll();
        Dialog dialog = null;
        Scene("MainMenu", () =>
        {
            var root = UI("Dialog");
            dialog = root.AddComponent<Dialog>();
            // With external links, opening the dialogue hides the small banner and closing it
            // shows the banner again.
            dialog.contains_external_links = true;
            dialog.pannel = UI("Pannel", root).GetComponent<RectTransform>();
            dialog.blocker = UI("Blocker", root);
            dialog.blocker.AddComponent<CanvasBlocker>();
        });
        var locks = new List<bool>();
        // The expected sequence is one true on open and one false on close.
        CanvasBlocker.Callback locked = l => locks.Add(l);
        CanvasBlocker.OnCanvasLocked += locked;
        ManagerGoogle.ShowSmallBanner();
        Assert.True(ManagerGoogle.GetBannerVisible());

        dialog.Open();
        Assert.False(ManagerGoogle.GetBannerVisible());
        Engine.Run(0.3f);
        Assert.Equal(Vector3.one, dialog.pannel.localScale);
        // The banner returns as soon as the blocker is clicked, but the panel stays active until
        // the close animation ends.
        Click(dialog.blocker.GetComponent<CanvasBlocker>());
        Assert.True(ManagerGoogle.GetBannerVisible());
        Assert.True(dialog.pannel.gameObject.activeSelf);
        Engine.Run(0.3f);
        CanvasBlocker.OnCanvasLocked -= locked;
        // Hides the banner so its static visibility does not carry into other tests.
        ManagerGoogle.HideSmallBanner();

        Assert.False(dialog.pannel.gameObject.activeSelf || dialog.blocker.activeSelf);
        // A closed dialogue panel is left at zero scale.
        Assert.Equal(Vector3.zero, dialog.pannel.localScale);
        Assert.Equal(new[] { true, false }, locks);
    }

    // Quit menu
    [Fact]
    public void EscapeOpensQuitMenuCancelClosesOkQuits()
    {
        QuitMenu menu = null;
        Scene("MainMenu", () =>
        {
            var root = UI("Quit");
            menu = root.AddComponent<QuitMenu>();
            menu.PanelRaycaster = root.AddComponent<GraphicRaycaster>();
            menu.BackObject = UI("Back", root);
            menu.BackPanel = menu.BackObject.AddComponent<Image>();
            menu.QuitMenuPanel = UI("Panel", root).GetComponent<RectTransform>();
        });
        // Closed state: the back object is hidden, raycasting is off and the panel is parked 1000
        // units up.
        Assert.False(menu.BackObject.activeSelf || menu.PanelRaycaster.enabled);
        Assert.Equal(new Vector3(0f, 1000f, 0f), menu.QuitMenuPanel.localPosition);

        Key(KeyCode.Escape);
        Assert.True(menu.BackObject.activeSelf && menu.PanelRaycaster.enabled);
        // A second Escape while the menu is open does not close it. After 0.3 s the panel is
        // expected at the origin and the back alpha at 0.8, checked to 3 decimals.
        Key(KeyCode.Escape);
        Engine.Run(0.3f);
        Assert.True(menu.PanelRaycaster.enabled);
        Assert.Equal(Vector3.zero, menu.QuitMenuPanel.localPosition);
        Assert.Equal(0.8f, menu.BackPanel.color.a, 3);

        // Cancel turns raycasting off at once; the back object hides only after the 0.3 s
        // animation, with alpha at 0 and the panel parked again.
        menu.CancelPressed();
        Assert.False(menu.PanelRaycaster.enabled);
        Assert.True(menu.BackObject.activeSelf);
        Engine.Run(0.3f);
        Assert.False(menu.BackObject.activeSelf);
        Assert.Equal(0f, menu.BackPanel.color.a);
        Assert.Equal(new Vector3(0f, 1000f, 0f), menu.QuitMenuPanel.localPosition);

        // OK quits the application, which the host reports as "[app] Quit".
        menu.OkPressed();
        Assert.True(TestHost.Printed("[app] Quit"));
    }

    // Sound settings and clicks
    static Toggle AudioToggle(string name, AudioToggle.Toggles type)
    {
        // The Toggle carries an AudioToggle for the given setting and a ButtonClickSound, so each
        // click both changes the setting and plays the click.
        var toggle = UI(name).AddComponent<Toggle>();
        toggle.gameObject.AddComponent<AudioToggle>().ToggleType = type;
        toggle.gameObject.AddComponent<ButtonClickSound>();
        return toggle;
    }

    [Fact]
    public void SoundsToggleMutesSavedAndClicksSound()
    {
        Toggle sounds = null;
        Scene("MainMenu", () => sounds = AudioToggle("Sounds", OBTAVEL.AudioToggle.Toggles.Sounds));
        // isOn means muted, so with sounds enabled the toggle starts off.
        Assert.False(sounds.isOn);
        Assert.True(GameSettings.IsSoundsEnabled());

        Click(sounds);
        Assert.True(TestHost.Printed("[audio] Play Button - Click"));
        Assert.True(TestHost.Printed("[device] Vibrate"));
        // Muting sounds leaves music on and mutes the VOICE stream group.
        Assert.False(GameSettings.IsSoundsEnabled());
        Assert.True(GameSettings.IsMusicEnabled());
        Assert.True(AudioController.GetGroup(StreamGroup.VOICE).IsMuted());

        // Reset restarts the host but keeps PlayerPrefs, so the rebuilt toggle must load as on
        // from the saved setting.
        Engine.Reset();
        Scene("MainMenu", () => sounds = AudioToggle("Sounds", OBTAVEL.AudioToggle.Toggles.Sounds));
        Assert.True(sounds.isOn);
        Assert.False(GameSettings.IsSoundsEnabled());
        Click(sounds);
        Assert.True(GameSettings.IsSoundsEnabled());
    }

    [Fact]
    public void VibroAndMusicTogglesAndClickDuringPause()
    {
        Toggle vibro = null, music = null;
        Button button = null;
        Scene("MainMenu", () =>
        {
            vibro = AudioToggle("Vibro", OBTAVEL.AudioToggle.Toggles.Vibro);
            music = AudioToggle("Music", OBTAVEL.AudioToggle.Toggles.Music);
            button = UI("Button").AddComponent<Button>();
            button.gameObject.AddComponent<ButtonClickSound>();
        });
        // The music toggle object is expected to be inactive after the scene loads.
        Assert.False(music.gameObject.activeSelf);
        Assert.False(vibro.isOn);

        // While paused, a click must still vibrate and start the click's AudioSource within 0.05
        // s.
        PauseManager.SetPause(true);
        Click(button);
        Engine.Run(0.05f);
        Assert.True(TestHost.Printed("[device] Vibrate"));
        Assert.True(GameObject.Find("Sound FX: Button - Click").GetComponent<AudioSource>().isPlaying);

        Click(vibro);
        Assert.False(Vibration.IsEnabled());
        // Cleared so the next check sees only the second click's output: the sound without a
        // vibration.
        Engine.Printed.Clear();
        Click(button);
        Assert.True(TestHost.Printed("[audio] Play Button - Click"));
        Assert.False(TestHost.Printed("[device] Vibrate"));
    }

    // Timeline audio
    static void SetPitch(AudioPlayAsset asset, float pitch)
    {
        // Writes the private pitch field of the clip's AudioHandler by reflection. The field name
        // string must match the field, or GetField returns null and SetValue throws.
        typeof(OBTAVEL.Audio.AudioHandler).GetField("pitch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(asset.audio.stream, pitch);
    }

    [Fact]
    public void AudioTrackConfiguresClipsThatPlayAndStop()
    {
        var mixer = new AudioMixerGroup();
        // allowDuplicate is false, so playing the same clip twice must leave one AudioSource.
        var track = new AudioPlayTrack { group = StreamGroup.VOICE, allowDuplicate = false, mixerGroup = mixer };
        var clipAsset = track.CreateClip<AudioPlayClip>();
        var byClip = (AudioPlayClip)clipAsset.asset;
        byClip.clip = Resources.Load<AudioClip>("Sounds/SFX/key");
        var nameAsset = track.CreateClip<AudioPlayName>();
        var byName = (AudioPlayName)nameAsset.asset;
        byName.clipName = "hp-1";
        var graph = PlayableGraph.Create();
        // Building the mixer sets each clip's display name from its AudioClip or clipName.
        track.CreateTrackMixer(graph, null, 2);
        Assert.Equal("key", clipAsset.displayName);
        Assert.Equal("hp-1", nameAsset.displayName);

        var play = ((ScriptPlayable<AudioPlayBehaviour>)byClip.CreatePlayable(graph, null)).GetBehaviour();
        // With the default pitch, duration equals the clip length.
        Assert.Equal((double)byClip.clip.length, byClip.duration, 3);
        // Played twice on purpose; FindObjectsOfType must still find a single source routed to the
        // track's mixer group.
        play.OnBehaviourPlay(default(Playable), default(FrameData));
        play.OnBehaviourPlay(default(Playable), default(FrameData));
        var source = GameObject.Find("Sound VOICE: key").GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Same(mixer, source.outputAudioMixerGroup);
        Assert.Single(Object.FindObjectsOfType<AudioSource>());
        play.OnBehaviourPause(default(Playable), default(FrameData));
        Assert.False(source.isPlaying);

        var named = ((ScriptPlayable<AudioPlayBehaviour>)byName.CreatePlayable(graph, null)).GetBehaviour();
        Assert.Equal((double)Resources.Load<AudioClip>("Sounds/English/hp-1").length, byName.duration, 3);
        // Outside the editor, a by-name clip is expected to be reported as "[audio] Play hp-1".
        Application.isEditor = false;
        named.OnBehaviourPlay(default(Playable), default(FrameData));
        Assert.True(TestHost.Printed("[audio] Play hp-1"));
    }

    [Fact]
    public void ClipDurationFollowsPitchAndEditModeIsSilent()
    {
        var clip = new AudioPlayClip { clip = Resources.Load<AudioClip>("Sounds/SFX/key") };
        var graph = PlayableGraph.Create();
        // Duration is length divided by the absolute pitch: pitch -2 gives L / 2 for a clip of
        // length L.
        SetPitch(clip, -2f);
        clip.CreatePlayable(graph, null);
        Assert.Equal(clip.clip.length / 2.0, clip.duration, 3);
        // Pitch 0 gives a duration of 0, not a division by zero.
        SetPitch(clip, 0f);
        clip.CreatePlayable(graph, null);
        Assert.Equal(0.0, clip.duration);

        // Without a clip name the duration is 0 and the default visible names are used.
        var empty = new AudioPlayName();
        empty.CreatePlayable(graph, null);
        Assert.Equal(0.0, empty.duration);
        Assert.Equal("Audio In Resources", empty.VisibleName());
        Assert.Equal("Audio Clip", new AudioPlayClip().VisibleName());

        // In edit mode, playing the behaviour must not report any audio play.
        Application.isPlaying = false;
        SetPitch(clip, 1f);
        ((ScriptPlayable<AudioPlayBehaviour>)clip.CreatePlayable(graph, null)).GetBehaviour().OnBehaviourPlay(default(Playable), default(FrameData));
        Assert.False(TestHost.Printed("[audio] Play"));
    }

    // Small parts
    [Fact]
    public void OpenUrlClickCentresPivotAndStoreKitText()
    {
        OpenURL url = null, plain = null;
        Scene("MainMenu", () =>
        {
            url = UI("Url").AddComponent<OpenURL>();
            var rt = url.GetComponent<RectTransform>();
            // Pivot (0, 0) with size 100 by 50. Centring the pivot moves the anchored position by
            // half the size, to (50, 25), so the rect stays where it was.
            rt.pivot = Vector2.zero;
            rt.sizeDelta = new Vector2(100f, 50f);
            url.gameObject.AddComponent<Animator>();
            plain = UI("Plain").AddComponent<OpenURL>();
            // With center_pivot off, the pivot is left at (0, 0).
            plain.center_pivot = false;
            plain.GetComponent<RectTransform>().pivot = Vector2.zero;
        });
        Assert.Equal(new Vector2(0.5f, 0.5f), url.GetComponent<RectTransform>().pivot);
        Assert.Equal(new Vector2(50f, 25f), url.GetComponent<RectTransform>().anchoredPosition);
        // The animator runs on unscaled time, so it still animates while the game is paused.
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, url.GetComponent<Animator>().updateMode);
        Assert.Equal(Vector2.zero, plain.GetComponent<RectTransform>().pivot);

        Click(url.GetComponent<Button>());
        Assert.True(TestHost.Printed("[url] Open http://www.studio-site.example/"));

        // ToString joins title, description, "symbol price" and identifier with ", ", giving "T,
        // D, $ 1.99, id".
        var product = new StoreKitProduct { localizedTitle = "T", localizedDescription = "D", priceSymbol = "$", localPrice = "1.99", identifier = "id" };
        Assert.Equal("T, D, $ 1.99, id", product.ToString());
    }

    [Fact]
    public void EndlessRotationTurnsEachFrame()
    {
        var rotation = new GameObject("Spinner").AddComponent<EndlessRotation>();
        // The default speed turns 1 degree about z per frame.
        Engine.Step();
        Assert.Equal(1f, rotation.transform.localRotation.eulerAngles.z, 3);
        // Two frames at 10 degrees add to the earlier 1: 1 + 10 + 10 = 21.
        rotation.speed = new Vector3(0f, 0f, 10f);
        Engine.Step();
        Engine.Step();
        Assert.Equal(21f, rotation.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void ServiceContainerKeepsEventSystemCanvasAndPrefabs()
    {
        GameObject container = ServiceContainer.gameObject;
        // Repeated access returns the same container object.
        Assert.Same(container, ServiceContainer.gameObject);
        var module = container.GetComponentInChildren<StandaloneInputModule>();
        Assert.True(module.forceModuleActive);
        Assert.NotNull(module.GetComponent<EventSystem>());
        RectTransform canvas = ServiceContainer.canvas;
        Assert.Same(container.transform, canvas.parent);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.GetComponent<Canvas>().renderMode);
        // Overlay canvas at the highest short sorting order, so it draws above other screen-space
        // overlay canvases.
        Assert.Equal(short.MaxValue, canvas.GetComponent<Canvas>().sortingOrder);
        Assert.NotNull(canvas.GetComponent<GraphicRaycaster>());

        var prefab = UI("Prefab");
        prefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(5f, 6f);
        GameObject first = ServiceContainer.InstantiateUI(prefab);
        // Passing true is expected to place the copy as the canvas's first child, keeping the
        // prefab's anchored position (5, 6).
        GameObject second = ServiceContainer.InstantiateUI(prefab, true);
        GameObject plain = ServiceContainer.Instantiate(new GameObject("Plain"));
        Assert.Same(canvas, first.transform.parent);
        Assert.Same(second.transform, canvas.GetChild(0));
        Assert.Equal(new Vector2(5f, 6f), second.GetComponent<RectTransform>().anchoredPosition);
        Assert.Same(container.transform, plain.transform.parent);

        // Loading another scene must keep both the container and the UI copies.
        Scene("Final", () => { });
        Assert.True(first && container);
        Object.Destroy(container);
        // After the container is destroyed, the next access is expected to build a new one.
        Engine.Step();
        Assert.True(ServiceContainer.gameObject && ServiceContainer.gameObject != container);
    }

    [Fact]
    public void NextFrameCallsRunOnLaterFrameOnceAndSave()
    {
        int n = 0;
        Action count = () => n++;
        // Add does not run the call right away; the next step does.
        NextFrameCall.Add(count);
        Assert.Equal(0, n);
        Engine.Step();
        Assert.Equal(1, n);
        // The two one-time calls of the same delegate and the nested Add together take n from 1 to
        // 3 in one step.
        NextFrameCall.AddOneTimeCall(count);
        NextFrameCall.AddOneTimeCall(count);
        NextFrameCall.Add(() => NextFrameCall.Add(count));
        Engine.Step();
        Assert.Equal(3, n);

        PlayerPrefs.SetInt("FrameworkTests", 7);
        // The step before Reset flushes the saved prefs, so the value survives the restart.
        NextFrameCall.SavePrefs();
        Engine.Step();
        Engine.Reset();
        Assert.Equal(7, PlayerPrefs.GetInt("FrameworkTests"));

        // In edit mode the test expects n to be 4 right after Add, with no step in between.
        Application.isPlaying = false;
        NextFrameCall.Add(count);
        Assert.Equal(4, n);
    }

    // Start-up
    [Fact]
    public void BootRunsEveryAwakeStaticOnceBeforeFirstScene()
    {
        bool ready = false;
        // Records whether the HomeAdsOffer is already registered when the first scene is built.
        Engine.RegisterScene("MainMenu", () => ready = OffersManager.Find<HomeAdsOffer>() != null);
        Engine.Boot("MainMenu");
        Engine.Step();
        Assert.True(ready && AdsInterop.ads_ready);
        Engine.Reset();
        // Booting a second time after Reset; the banner event below must still raise exactly one
        // OnAdEvent.
        Engine.Boot("MainMenu");

        int events = 0;
        Action<string, AdEventsListener.EventSource, bool> counted = (net, src, on) => events++;
        AdEventsListener.OnAdEvent += counted;
        AdsInterop.BannerEvent("FrameworkTests", false);
        AdEventsListener.OnAdEvent -= counted;
        Assert.Equal(1, events);
    }
}

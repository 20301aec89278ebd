// Issue #5, jobs 6-12: voice queue, gestures, depth sorting, camera, score popup, scene helpers.
using System;
using System.Collections;
using System.Linq;
using OBTAVEL.ADS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SFX = SoundEffectsController;

/// <summary>
/// Each test resets the shared static state, then drives the engine by hand with Engine.Step or
/// Engine.Run and checks results through component fields and the TestHost print log, so the steps
/// inside a test must run in the order written.
/// </summary>
public class SceneToolsTests
{
    /// <summary>
    /// A bare component that runs act once per frame, used both to sample state every frame and as
    /// a host that coroutines can be started on.
    /// </summary>
    public class Probe : MonoBehaviour
    {
        /// <summary>
        /// While act is null, Update does nothing, so a Probe used only as a coroutine host needs
        /// no action.
        /// </summary>
        public Action act;

        void Update()
        {
            if (act != null)
            {
                act();
            }
        }
    }

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; the sound
    /// queues and the walk direction are static and would otherwise carry over from the previous
    /// test.
    /// </summary>
    public SceneToolsTests()
    {
        TestHost.Fresh();
        SFX.list_PlayQueue.Clear();
        SFX.list_PlayQueue_SoundTrack.Clear();
        // Camera and panel tests read this direction, so it starts from the enum default rather
        // than whatever an earlier test left.
        GameController.currentWalkStateDir = default(CurrentWalkStateDir);
    }

    /// <summary>
    /// Advances exactly n frames; zero or a negative n runs none.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    static GameObject Obj(string name, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Tagging the object MainCamera is what makes Camera.main return it, and the z of -10 puts the
    /// z = 0 plane, where Obj places everything, 10 units in front of it.
    /// </summary>
    static Camera MainCamera()
    {
        GameObject go = Obj("Main Camera");
        go.transform.position = new Vector3(0f, 0f, -10f);
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = 5f;
        return cam;
    }

    /// <summary>
    /// Yielding the inner coroutine means done runs only after it has finished, which lets a test
    /// count completions.
    /// </summary>
    static IEnumerator Then(IEnumerator inner, Action done)
    {
        yield return inner;
        done();
    }

    /// <summary>
    /// The play calls return this hash as a handle, so the tests build the expected handle the same
    /// way.
    /// </summary>
    static int Hash(string clip)
    {
        return OBTAVEL.LocalizationManager.GetSound(clip).GetHashCode();
    }

    [Fact]
    public void VoiceQueue_SecondClipWaitsForFirstToEndThenPlays()
    {
        Obj("SFX").AddComponent<SFX>();
        // The first call starts playing and returns its handle; the second, with the extra flag,
        // is queued behind it.
        int h1 = SFX.Play_By_Name_Delayed("hp-1");
        int h2 = SFX.Play_By_Name_Delayed("hp-2", true);
        Assert.Equal(Hash("hp-1"), h1);
        // The play queue holds both clips, while the soundtrack list holds only one entry.
        Assert.Equal(2, SFX.list_PlayQueue.Count);
        Assert.Single(SFX.list_PlayQueue_SoundTrack);
        // While hp-1 is still playing, IsThisClipEnded reports true for its handle; it reports
        // false once the clip is done.
        Assert.True(SFX.IsThisClipEnded(h1));
        // After 0.3 s hp-2 has not started, but by 0.7 s it has, so it begins only between those
        // two times, once hp-1 is over.
        Engine.Run(0.3f);
        Assert.False(TestHost.Printed("[audio] Play hp-2"));
        Engine.Run(0.4f);
        Assert.True(TestHost.Printed("[audio] Play hp-2"));
        Assert.True(SFX.IsThisClipEnded(h2));
        Assert.False(SFX.IsThisClipEnded(h1));
        // After another 0.7 s, hp-2 has finished as well and both lists have drained.
        Engine.Run(0.7f);
        Assert.Empty(SFX.list_PlayQueue);
        Assert.Empty(SFX.list_PlayQueue_SoundTrack);
        Assert.False(SFX.IsThisClipEnded(h2));
    }

    [Fact]
    public void VoiceQueue_UnknownName_StopPauseResume_OnceAndRandomForms()
    {
        // Each play form returns 0 for a name it cannot find and queues nothing.
        Assert.Equal(0, SFX.Play_By_Name_Delayed("nope"));
        Assert.Equal(0, SFX.Play_By_Name_Delayed("nope", true));
        Assert.Equal(0, SFX.StopAnd_Play_By_Name_Once("nope"));
        Assert.Empty(SFX.list_PlayQueue);
        int h1 = SFX.Play_By_Name_Delayed("hp-1");
        // With a one-element array, the random form has only that clip to pick, so its hash is
        // known in advance.
        Assert.Equal(Hash("hp-2"), SFX.Play_By_Name_Random(new[] { "hp-2" }, true));
        Engine.Run(0.1f);
        // PauseAll keeps both lists intact and halts the source, so the full second that follows
        // advances nothing.
        SFX.PauseAll();
        Engine.Run(1f);
        Assert.Equal(2, SFX.list_PlayQueue.Count);
        Assert.Single(SFX.list_PlayQueue_SoundTrack);
        Assert.False(SFX.soundTrackNOW.AudioSrc.isPlaying);
        Assert.True(SFX.IsThisClipEnded(h1));
        // StopAll empties both lists. Two frames later, the handle of the stopped clip reports
        // false and the queued hp-2 was never played.
        SFX.StopAll();
        Assert.Empty(SFX.list_PlayQueue);
        Assert.Empty(SFX.list_PlayQueue_SoundTrack);
        Frames(2);
        Assert.False(SFX.IsThisClipEnded(h1));
        Assert.False(TestHost.Printed("[audio] Play hp-2"));
        // ResumeAll restarts hp-1 near 0.1 s, the point it had reached before the pause, rather
        // than from the start.
        SFX.ResumeAll();
        Assert.Equal("hp-1", SFX.soundTrackNOW.AudioSrc.clip.name);
        Assert.InRange(SFX.soundTrackNOW.AudioSrc.time, 0.05f, 0.15f);
        // The Once form plays at once and leaves the queue empty.
        Assert.Equal(Hash("hp-3"), SFX.StopAnd_Play_By_Name_Once("hp-3"));
        Assert.Empty(SFX.list_PlayQueue);
        Assert.True(TestHost.Printed("[audio] Play hp-3"));
        // The stop-and-random form clears what was queued and leaves only the newly picked clip.
        Assert.Equal(Hash("hp-4"), SFX.StopAnd_Play_By_Name_Random(new[] { "hp-4" }, true));
        Assert.Equal(new[] { "hp-4" }, SFX.list_PlayQueue.Select(c => c.name));
        Assert.Single(SFX.list_PlayQueue_SoundTrack);
    }

    [Fact]
    public void VoiceQueue_DebugKeys_Q_Z_F()
    {
        SceneBuilders.Register();
        Engine.Boot("MainMenu");
        Engine.Step();
        SFX.Play_By_Name_Delayed("hp-1");
        // This throwaway key shows whether the debug keys wipe PlayerPrefs.
        PlayerPrefs.SetInt("probe", 1);
        // Q and Z are fed in the same frame. Afterwards both queues are empty and the probe key is
        // gone.
        Input.FeedKey(KeyCode.Q);
        Input.FeedKey(KeyCode.Z);
        Engine.Step();
        Assert.Empty(SFX.list_PlayQueue);
        Assert.Empty(SFX.list_PlayQueue_SoundTrack);
        Assert.False(PlayerPrefs.HasKey("probe"));
        // F leads to Scene5_1 being loaded within the next 3 s.
        Input.FeedKey(KeyCode.F);
        Engine.Run(3f);
        Assert.True(TestHost.Printed("[scene] Loaded Scene5_1"));
    }

    /// <summary>
    /// Presses at the first point and steps one frame so that the press is seen on its own, moves
    /// along the path, then releases in a separate frame.
    /// </summary>
    static void MouseStroke(params Vector2[] pts)
    {
        Input.FeedMousePosition(pts[0]);
        Input.FeedMouseButton(0, true);
        Engine.Step();
        Walk(pts, p => Input.FeedMousePosition(p));
        Input.FeedMouseButton(0, false);
        Engine.Step();
    }

    /// <summary>
    /// Same sequence as MouseStroke, with touch phases; Ended is reported at the last point.
    /// </summary>
    static void TouchStroke(params Vector2[] pts)
    {
        Input.FeedTouch(pts[0], TouchPhase.Began);
        Engine.Step();
        Walk(pts, p => Input.FeedTouch(p, TouchPhase.Moved));
        Input.FeedTouch(pts[pts.Length - 1], TouchPhase.Ended);
        Engine.Step();
    }

    /// <summary>
    /// Feeds the path as frames that each move at most 20 px. Each segment is cut into ceil(length
    /// / 20) steps; for example, (400,600) to (600,200) is about 447.2 px long, giving 23 steps of
    /// about 19.4 px.
    /// </summary>
    static void Walk(Vector2[] pts, Action<Vector2> feed)
    {
        for (int i = 1; i < pts.Length; i++)
        {
            // A zero-length segment gives n = 0 and feeds nothing, which is how V[0], V[0] becomes
            // a bare tap.
            int n = (int)Math.Ceiling(Vector2.Distance(pts[i - 1], pts[i]) / 20f);
            for (int k = 1; k <= n; k++)
            {
                feed(Vector2.Lerp(pts[i - 1], pts[i], k / (float)n));
                Engine.Step();
            }
        }
    }

    /// <summary>
    /// Clears the static gesture pack before booting, so the scene starts from an empty set.
    /// </summary>
    static Text BootGestures(string scene)
    {
        GestureData.gestPack.Clear();
        SceneBuilders.Register();
        Engine.Boot(scene);
        Engine.Step();
        return GameObject.Find("GestureText").GetComponent<Text>();
    }

    /// <summary>
    /// In screen coordinates y grows upward, so V goes down-right and then up-right, which is
    /// expected to read "_DnR_UpR".
    /// </summary>
    static readonly Vector2[] V = { new Vector2(400, 600), new Vector2(600, 200), new Vector2(800, 600) };
    /// <summary>
    /// Two right legs joined by a 20 px step up. The step yields no token, and the two equal R
    /// tokens collapse into one entry in gestDirections.
    /// </summary>
    static readonly Vector2[] RightStepRight = { new Vector2(200, 300), new Vector2(300, 300), new Vector2(300, 320), new Vector2(400, 320) };
    // Two corners whose legs both read R: the first corner's dot goes, the start dot stays.
    static readonly Vector2[] RightRightDown = { new Vector2(200, 200), new Vector2(400, 200), new Vector2(400, 220), new Vector2(600, 220), new Vector2(600, 120) };

    /// <summary>
    /// Converts the screen point to world space and looks for a spawned dot whose position matches
    /// exactly.
    /// </summary>
    static bool RedDotAt(Vector2 screen)
    {
        Vector2 at = Camera.main.ScreenToWorldPoint(screen);
        return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == "RedDotPrefab(Clone)" && (Vector2)t.position == at);
    }

    [Fact]
    public void MouseGesture_VStrokeShowsV0_TapNamesNothing_EqualTokensMerge()
    {
        Text text = BootGestures("Gestures");
        ScreenTouchScript s = UnityEngine.Object.FindObjectOfType<ScreenTouchScript>();
        MouseStroke(V);
        Assert.Equal("_DnR_UpR", s.gestDir);
        Assert.Equal("V_0", text.text);
        // A tap with no movement leaves the direction string empty and also clears the text shown.
        MouseStroke(V[0], V[0]);
        Assert.Equal("", s.gestDir);
        Assert.Equal("", text.text);
        MouseStroke(RightStepRight);
        Assert.Equal("_R_R", s.gestDir);
        Assert.Equal(new[] { "R" }, s.gestDirections);
        MouseStroke(RightRightDown);
        Assert.Equal(new[] { "R", "Dn" }, s.gestDirections);
        Assert.True(RedDotAt(RightRightDown[0]));
        // Released in the frame that takes the first sample.
        Input.FeedMousePosition(new Vector2(400, 300));
        Input.FeedMouseButton(0, true);
        Engine.Step();
        Input.FeedMousePosition(new Vector2(420, 300));
        Input.FeedMouseButton(0, false);
        Engine.Step();
        // A single 20 px move to the right, released in the frame of the first sample, still
        // yields "_R" and logs no error.
        Assert.Equal("_R", s.gestDir);
        Assert.False(TestHost.Printed("[error]"));
    }

    /// <summary>
    /// Runs the same strokes through touch input against the touch script, so both input paths must
    /// agree.
    /// </summary>
    [Fact]
    public void TouchGesture_VStrokeShowsV0_TapNamesNothing_EqualTokensMerge()
    {
        Text text = BootGestures("GesturesTouch");
        ScreenTouchFingerScript s = UnityEngine.Object.FindObjectOfType<ScreenTouchFingerScript>();
        TouchStroke(V);
        Assert.Equal("_DnR_UpR", s.gestDir);
        Assert.Equal("V_0", text.text);
        TouchStroke(V[0], V[0]);
        Assert.Equal("", s.gestDir);
        Assert.Equal("", text.text);
        TouchStroke(RightStepRight);
        Assert.Equal("_R_R", s.gestDir);
        Assert.Equal(new[] { "R" }, s.gestDirections);
        TouchStroke(RightRightDown);
        Assert.Equal(new[] { "R", "Dn" }, s.gestDirections);
        Assert.True(RedDotAt(RightRightDown[0]));
        Assert.False(TestHost.Printed("[error]"));
    }

    [Fact]
    public void DepthSorting_LowerDrawsOnTop_NoAccumulation_DefaultRestored()
    {
        // Worker heights of 5, -1 and 2. Each child sprite starts at order 3, which serves as its
        // base.
        float[] ys = { 5f, -1f, 2f };
        SpriteRenderer[] r = new SpriteRenderer[3];
        LayerWorker[] w = new LayerWorker[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Obj("W" + i, 0f, ys[i]);
            w[i] = go.AddComponent<LayerWorker>();
            GameObject child = Obj("Sprite");
            child.transform.SetParent(go.transform);
            r[i] = child.AddComponent<SpriteRenderer>();
            r[i].sortingOrder = 3;
        }
        Obj("Layers").AddComponent<LayerController>();
        // Nothing changes for the first 0.4 s; by 0.6 s the orders are set.
        Engine.Run(0.4f);
        Assert.All(r, x => Assert.Equal(3, x.sortingOrder));
        Engine.Run(0.2f);
        // The ranking is by height: y 5 keeps 3, y 2 gets 23, and the lowest, y -1, gets 43, so
        // each step down adds 20 and lower objects draw on top.
        Assert.Equal(new[] { 3, 43, 23 }, r.Select(x => x.sortingOrder));
        // A further 1.5 s leaves the values unchanged, so the offset is applied to the base and
        // does not add up on every pass.
        Engine.Run(1.5f);
        Assert.Equal(new[] { 3, 43, 23 }, r.Select(x => x.sortingOrder));
        // Moving W0 to y -5 makes it the lowest, and every order is re-ranked: W0 becomes 43, W1
        // 23 and W2 3.
        w[0].transform.position = new Vector3(0f, -5f, 0f);
        Engine.Run(0.5f);
        Assert.Equal(new[] { 43, 23, 3 }, r.Select(x => x.sortingOrder));
        // The reset restores the base order at once, without waiting a frame.
        w[0].ReturnDefault__OrderInLayer();
        Assert.Equal(3, r[0].sortingOrder);
    }

    [Fact]
    public void Camera_FollowsEachWalkDirectionWithinLimits()
    {
        Camera cam = MainCamera();
        CameraMoveController c = cam.gameObject.AddComponent<CameraMoveController>();
        GameObject pepa = Obj("Pepa");
        pepa.AddComponent<Animator>();
        Vector3 start = new Vector3(0f, -5f, -10f);
        cam.transform.position = start;
        GameController.currentWalkStateDir = CurrentWalkStateDir.right;
        pepa.transform.position = new Vector3(100f, 100f, 0f);
        // With move set but no follow point, the camera stays where it is.
        c.move = true;
        Engine.Run(1f);
        Assert.Equal(start, cam.transform.position);
        // With a follow point but move cleared, it also stays.
        c.SetFollowPoint(pepa.AddComponent<PlayerController>());
        c.move = false;
        Engine.Run(1f);
        Assert.Equal(start, cam.transform.position);
        c.move = true;
        // Each case puts the player far off in one direction. The camera must come to rest inside
        // a band on that axis: for example, walking right it ends with x between 13.17 and 15
        // while y stays at -5.
        var cases = new (CurrentWalkStateDir dir, Vector3 player, Func<Vector3, bool> ok)[]
        {
            (CurrentWalkStateDir.right, new Vector3(100f, 0f), p => p.x >= 13.17f && p.x < 15f && p.y == -5f),
            (CurrentWalkStateDir.left, new Vector3(-100f, 0f), p => p.x <= -2.03f && p.x > -4f && p.y == -5f),
            (CurrentWalkStateDir.up, new Vector3(0f, 100f), p => p.y >= -0.8f && p.y < 1f && p.x == 0f),
            (CurrentWalkStateDir.down, new Vector3(0f, -100f), p => p.y <= -9.2f && p.y > -11f && p.x == 0f),
        };
        foreach (var k in cases)
        {
            // Every case starts from the same camera position, so the cases do not depend on each
            // other.
            cam.transform.position = start;
            pepa.transform.position = k.player;
            GameController.currentWalkStateDir = k.dir;
            Engine.Run(20f);
            Vector3 p = cam.transform.position;
            Assert.True(k.ok(p) && p.z == -10f, k.dir + " " + p);
        }
    }

    [Fact]
    public void PanelAlign_EasesToScreenEdge_UnlessPastItWalkingRight()
    {
        MainCamera();
        GameObject panel = Obj("Panel", 0f, 2f);
        panel.AddComponent<PanelAlign>();
        Engine.Run(5f);
        // The target is the world x of a point at 90% of a 1280 px screen width, taken at
        // mid-height and 10 units in front of the camera.
        Vector3 edge = Camera.main.ScreenToWorldPoint(new Vector3(1280 * 0.9f, 360f, 10f));
        // After 5 s the panel sits within 0.01 of that x, and its y of 2 is never touched.
        Assert.True(Mathf.Abs(panel.transform.position.x - edge.x) < 0.01f && panel.transform.position.y == 2f);
        panel.transform.position = new Vector3(20f, 2f, 0f);
        // While walking right, a panel already past the edge at x 20 is left where it is.
        GameController.currentWalkStateDir = CurrentWalkStateDir.right;
        Engine.Run(1f);
        Assert.Equal(20f, panel.transform.position.x);
        // Walking left lets it ease back to the edge.
        GameController.currentWalkStateDir = CurrentWalkStateDir.left;
        Engine.Run(5f);
        Assert.True(Mathf.Abs(panel.transform.position.x - edge.x) < 0.01f);
    }

    [Fact]
    public void ScorePopup_RisesFliesToCounterShrinksAndGoes_ScoreAddedAndBloomed()
    {
        GameController.score = 0;
        GameObject counter = Obj("PointsCounter", 5f, 5f);
        counter.AddComponent<Text>();
        Animator anim = counter.AddComponent<Animator>();
        TextScoreController tsc = counter.AddComponent<TextScoreController>();
        GameObject pc = Obj("Pepa", -3f, 0f);
        pc.AddComponent<Animator>();
        FunElement fe = Obj("Dudka").AddComponent<FunElement>();
        fe.points = 30;
        // The points are added to the static score as soon as the digit drops, and the counter's
        // animation starts in the same call.
        fe.DropScoreDigit(pc.AddComponent<PlayerController>());
        Assert.Equal(30, GameController.score);
        Assert.True(StaticParams.CkeckIsThisAnimPlaying(anim, "PointsCounterText"));
        ScoreDigits d = UnityEngine.Object.FindObjectOfType<ScoreDigits>();
        // The popup's Item child is the part that moves, shrinks and shows the number.
        Transform item = d.transform.Find("Item");
        Frames(3);
        Assert.Equal("30", item.GetComponentInChildren<TextMesh>().text);
        Assert.Equal("UI", item.GetComponentInChildren<Renderer>().sortingLayerName);
        // Three frames in, it shows "30" on the UI sorting layer, has risen from y 0 but is still
        // below 2, and is already scaled below 1.
        Assert.True(item.position.y > 0f && item.position.y < 2f && item.localScale.x < 1f);
        // The distance is taken now so that, a second later, the test can check the popup has
        // moved closer to the counter.
        float far = Vector2.Distance(item.position, counter.transform.position);
        Engine.Run(1f);
        Assert.True(Vector2.Distance(item.position, counter.transform.position) < far);
        Engine.Run(10f);
        // Unity's == reports a destroyed object as null, so this checks that the popup has been
        // removed.
        Assert.True(d == null);
        tsc.SetText("40");
        Assert.Equal("40", counter.GetComponent<Text>().text);
        GameObject chars = Obj("Chars");
        Text ct = chars.AddComponent<Text>();
        chars.AddComponent<Animator>();
        chars.AddComponent<TextCharactersController>().SetText("2/5");
        Assert.Equal("2/5", ct.text);
    }

    [Fact]
    public void InputMethod_ByNameAndWithout_AndAnimCheck()
    {
        MainCamera();
        Obj("Button", 2f, 0f).AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        var seen = new System.Collections.Generic.List<string>();
        // Each frame, the probe records the Button check, the Other check and the name of the
        // transform hit with no argument, or "-" when nothing is hit.
        Obj("Probe").AddComponent<Probe>().act = () =>
        {
            Transform t = StaticParams.InputMethod();
            seen.Add(StaticParams.InputMethod("Button") + "/" + StaticParams.InputMethod("Other") + "/" + (t ? t.name : "-"));
        };
        Vector3 onButton = Camera.main.WorldToScreenPoint(new Vector3(2f, 0f, 0f));
        Input.FeedMousePosition(onButton);
        Engine.Step();
        Input.FeedMouseButton(0, true);
        Engine.Step();
        Input.FeedMouseButton(0, false);
        Input.FeedMousePosition(new Vector3(100f, 100f, 0f));
        Engine.Step();
        Input.FeedMouseButton(0, true);
        Engine.Step();
        // There are four frames: hovering without pressing, pressing over the collider, releasing
        // while moving away, and pressing away from the button. Only the press over the collider
        // produces a hit.
        Assert.Equal(new[] { "False/False/-", "True/False/Button", "False/False/-", "False/False/-" }, seen);
        Animator a = Obj("Anim").AddComponent<Animator>();
        // The animation check compares against the clip just played, so "Jump" matches and "Idle"
        // does not.
        a.Play("Jump");
        Assert.True(StaticParams.CkeckIsThisAnimPlaying(a, "Jump"));
        Assert.False(StaticParams.CkeckIsThisAnimPlaying(a, "Idle"));
    }

    /// <summary>
    /// adAsks counts both ad events together. nextIndex holds the build index of the "Next" scene.
    /// </summary>
    static int adAsks, nextIndex;

    static void CountAd(bool home)
    {
        adAsks++;
    }

    static void CountClosed()
    {
        adAsks++;
    }

    /// <summary>
    /// Boots "Next" only to learn its build index, then loads "Start", which has a camera, a Canvas
    /// and, optionally, an inactive old overlay. Clearing the log and the ad count afterwards means
    /// later checks see only the fade.
    /// </summary>
    static Image FadeScenes(bool withOldOverlay)
    {
        Engine.RegisterScene("Start", () =>
        {
            MainCamera();
            Obj("Canvas").AddComponent<Canvas>();
            if (withOldOverlay)
            {
                GameObject old = Obj("AutoFade_old");
                old.AddComponent<Image>();
                old.SetActive(false);
            }
        });
        Engine.RegisterScene("Next", () => Obj("Next"));
        Engine.Boot("Next");
        nextIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        Engine.Step();
        Engine.Printed.Clear();
        adAsks = 0;
        return withOldOverlay ? Helpers.Find("AutoFade_old").GetComponent<Image>() : null;
    }

    [Fact]
    public void AutoFade_FadesOnCanvas_AdWhenAsked_ThenLoadsByIndexOrName_AndFadesOut()
    {
        AdsInterop.OnShowInterstitialAd += CountAd;
        AdsInterop.OnInterstitialClosed += CountClosed;
        try
        {
            FadeScenes(false);
            // Fades by build index with the ad flag set.
            Obj("Host").AddComponent<Probe>().StartCoroutine(StaticParams.AutoFade(nextIndex, true));
            Engine.Run(0.5f);
            Image fade = GameObject.Find("Canvas").transform.Find("AutoFade").GetComponent<Image>();
            // Halfway through, an AutoFade image under the Canvas is partly opaque and the next
            // scene is not loaded yet.
            Assert.InRange(fade.color.a, 0.3f, 0.6f);
            Assert.False(TestHost.Printed("Loaded Next"));
            Engine.Run(1f);
            Assert.True(TestHost.Printed("[scene] Loaded Next"));
            Assert.True(adAsks > 0);

            // Resets the host between the two halves so that the second fade starts from a new
            // scene set.
            TestHost.Fresh();
            Image old = FadeScenes(true);
            // By name with the ad flag cleared, the inactive old overlay is switched on and faded,
            // and neither ad event fires.
            Obj("Host").AddComponent<Probe>().StartCoroutine(StaticParams.AutoFade("Next", false));
            Engine.Run(0.5f);
            Assert.True(old.gameObject.activeSelf && old.color.a > 0.3f);
            Engine.Run(1f);
            Assert.True(TestHost.Printed("[scene] Loaded Next"));
            Assert.Equal(0, adAsks);
        }
        finally
        {
            // The handlers are removed even if a check fails, since the static events would
            // otherwise keep counting in later tests.
            AdsInterop.OnShowInterstitialAd -= CountAd;
            AdsInterop.OnInterstitialClosed -= CountClosed;
        }
        GameObject overlay = Obj("AutoFade");
        Image img = overlay.AddComponent<Image>();
        overlay.SetActive(false);
        // With no arguments, AutoFade fades an existing AutoFade overlay from full alpha to 0 over
        // about a second, then deactivates it.
        Obj("Host").AddComponent<Probe>().StartCoroutine(StaticParams.AutoFade());
        Engine.Run(0.5f);
        Assert.True(overlay.activeSelf && img.color.a > 0.4f && img.color.a < 0.7f);
        Engine.Run(1f);
        Assert.False(overlay.activeSelf);
        Assert.Equal(0f, img.color.a);
    }

    [Fact]
    public void MoveRotateScale_Coroutines_ReachTheirTargets()
    {
        Probe host = Obj("Host").AddComponent<Probe>();
        Transform a = Obj("A", 0f, 0f).transform;
        Transform b = Obj("B", 3f, 4f).transform;
        b.rotation = Quaternion.Euler(0f, 0f, 90f);
        b.localScale = new Vector3(3f, 3f, 3f);
        int done = 0;
        // Then counts each coroutine as it finishes, so done reaching 3 shows that all three ended
        // within the 10 s.
        host.StartCoroutine(Then(StaticParams.MoveToCorrectPlace(a, b), () => done++));
        host.StartCoroutine(Then(StaticParams.Rotate(a, b), () => done++));
        host.StartCoroutine(Then(StaticParams.Scale(a, new Vector3(2f, 2f, 2f)), () => done++));
        Engine.Run(10f);
        Assert.Equal(3, done);
        Assert.True(Vector2.Distance(a.position, b.position) <= 0.005f);
        Assert.True(a.rotation == b.rotation);
        Assert.True(Mathf.Approximately(a.localScale.x, 2f));
        // This overload takes its target from b's local scale of 3.
        host.StartCoroutine(StaticParams.Scale(a, b));
        Engine.Run(10f);
        Assert.True(a.localScale.x > 2.99f);

        GameObject piece = Obj("Piece", 1f, 1f);
        // The test expects the piece to return to (1,1), where it stood when the component was
        // added, not to its later spot at (4,-2).
        DragGame_Child child = piece.AddComponent<DragGame_Child>();
        SpriteRenderer sr = piece.AddComponent<SpriteRenderer>();
        sr.sortingOrder = 5;
        child.placed = true;
        piece.transform.position = new Vector3(4f, -2f, 0f);
        host.StartCoroutine(StaticParams.MoveBack(piece.transform));
        Engine.Step();
        // On the first frame, MoveBack clears placed, sets busyBack and leaves the sorting order
        // at 5.
        Assert.True(!child.placed && child.busyBack && sr.sortingOrder == 5);
        Engine.Run(3f);
        Assert.True(Vector2.Distance(piece.transform.position, new Vector2(1f, 1f)) <= 0.05f);
        // Once the piece arrives, busyBack is cleared and the order is set to 1.
        Assert.True(!child.busyBack && sr.sortingOrder == 1);
    }

    [Fact]
    public void LayersOrderColor_RandomMas_Find_AndTutorial()
    {
        GameObject root = Obj("Sprites");
        SpriteRenderer top = root.AddComponent<SpriteRenderer>();
        GameObject off = Obj("Off");
        off.transform.SetParent(root.transform);
        SpriteRenderer hidden = off.AddComponent<SpriteRenderer>();
        off.SetActive(false);
        top.sortingOrder = 2;
        // Setting the layer by name also reaches the inactive child.
        StaticParams.SetLayer("Sprites", "UI");
        // Both order calls add 3 rather than set it: the top goes 2, 5, 8 and the hidden child 0,
        // 3, 6.
        StaticParams.SetOrderInLayer("Sprites", 3);
        StaticParams.SetOrderInLayer(root.transform, 3);
        Assert.True(top.sortingLayerName == "UI" && hidden.sortingLayerName == "UI");
        Assert.True(top.sortingOrder == 8 && hidden.sortingOrder == 6);
        // With the root inactive, the by-name calls still find it, so the top goes to order 8 + 1
        // = 9. The transform call changes only the child's subtree.
        root.SetActive(false);
        StaticParams.SetLayer("Sprites", "Back");
        StaticParams.SetOrderInLayer("Sprites", 1);
        StaticParams.SetLayer(off.transform, "Front");
        Assert.True(top.sortingLayerName == "Back" && top.sortingOrder == 9 && hidden.sortingLayerName == "Front");
        // Names that match nothing are ignored and do not throw.
        StaticParams.SetLayer("Missing", "UI");
        StaticParams.SetOrderInLayer("Missing", 1);

        // Find returns the inactive object, and with a type argument it returns that component
        // instead.
        Assert.Same(off, Helpers.Find("Off"));
        Assert.Same(hidden, Helpers.Find("Off", typeof(SpriteRenderer)));
        Assert.Null(Helpers.Find("Missing"));
        // FindAll matches by substring, so "ff" finds "Off".
        Assert.Equal(new[] { "Off" }, Helpers.FindAll("ff").Select(g => g.name));
        Assert.Empty(Helpers.FindAll("Missing"));

        root.SetActive(true);
        off.SetActive(true);
        // LerpColor to alpha 0 is about halfway after 0.5 s and reaches 0 on both sprites by 1.5
        // s.
        Obj("Host").AddComponent<Probe>().StartCoroutine(StaticParams.LerpColor(root, 0));
        Engine.Run(0.5f);
        Assert.InRange(top.color.a, 0.4f, 0.6f);
        Engine.Run(1f);
        Assert.True(top.color.a == 0f && hidden.color.a == 0f);

        // GenerateRandomMas(8) must be a shuffle of 0 to 7 with none missing or repeated; a size
        // of 0 gives an empty array.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, StaticParams.GenerateRandomMas(8).OrderBy(n => n));
        Assert.Empty(StaticParams.GenerateRandomMas(0));

        GameObject pepa = Obj("Pepa");
        pepa.AddComponent<Animator>();
        pepa.AddComponent<PlayerController>();
        // The player object is created first, so the tutorial's first frame runs with it present
        // and must log no error.
        Obj("Tutorial").AddComponent<Tutorial>();
        Engine.Step();
        Assert.False(TestHost.Printed("[error]"));
    }
}

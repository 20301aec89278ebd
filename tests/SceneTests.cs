/*
 * Drives the game's scenes under a simulated host and checks what they do over time. Each test
 * boots a scene or builds bare objects, advances frames with Engine.Step or Engine.Run, then
 * asserts on printed log lines such as "[audio] Play …" and "[scene] Loaded …", and on animator
 * flags, positions, facing and PlayerPrefs. The helpers count and locate log lines, poll a
 * condition frame by frame, look up players, and build trigger boxes and players on the fly.
 * Static state such as GameController.instance, score, StaticParams and PlayerPrefs outlives a
 * single test, so every test starts from the constructor's reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so this reset runs before every test: a fresh
    /// host, registered scene builders, and music switched on until a test mutes it.
    /// </summary>
    public SceneTests()
    {
        TestHost.Fresh();
        SceneBuilders.Register();
        StaticParams.isMusic = true;
    }

    /// <summary>
    /// Matches by substring, so Count("[audio] Play kriki") counts every kriki playback printed
    /// since the reset.
    /// </summary>
    static int Count(string part)
    {
        return Engine.Printed.Count(line => line.Contains(part));
    }

    /// <summary>
    /// List.FindIndex returns -1 when no line matches, so order checks need the line to be printed
    /// first.
    /// </summary>
    static int Index(string part)
    {
        return Engine.Printed.FindIndex(line => line.Contains(part));
    }

    /// <summary>
    /// Checks done before each frame and then steps 1/60 s, giving about 60 frames for one second.
    /// One last check runs after the loop, so a condition met on the final frame still passes.
    /// </summary>
    static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            if (done())
            {
                return true;
            }
            Engine.Step();
        }
        return done();
    }

    /// <summary>
    /// GameObject.Find only sees active objects and returns null on a miss, so an absent name
    /// throws here instead of returning null.
    /// </summary>
    static PlayerController Find(string name)
    {
        return GameObject.Find(name).GetComponent<PlayerController>();
    }

    /// <summary>
    /// Reads the current state of animator layer 0 only.
    /// </summary>
    static bool State(PlayerController pc, string name)
    {
        return pc.animPlayer.GetCurrentAnimatorStateInfo(0).IsName(name);
    }

    /// <summary>
    /// Always a trigger, so it fires trigger callbacks on overlap without pushing anything. The
    /// tests rely on the name and tag to give it a role, as with "TurnPoint0", "BorderRight",
    /// "Key1" or "Obstacle".
    /// </summary>
    static GameObject Box(string name, Vector3 at, string tag = "Untagged", float w = 1f, float h = 1f)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = at;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(w, h);
        return go;
    }

    /// <summary>
    /// Without a collider the player touches nothing and only moves. With one it gets a 1×2 trigger
    /// tagged "Player", which obstacles and borders can hit.
    /// </summary>
    static PlayerController Kid(string name, float x, float y, bool collider = false)
    {
        GameObject go = collider ? Box(name, new Vector3(x, y), "Player", 1f, 2f) : new GameObject(name);
        go.transform.position = new Vector3(x, y);
        go.AddComponent<Animator>();
        return go.AddComponent<PlayerController>();
    }

    /// <summary>
    /// Used by the tests that check what happens with sounds off.
    /// </summary>
    static void Mute()
    {
        AudioController.MuteAllStreams(true, false);
    }

    /// <summary>Boots the cut scene and steps until Play has loaded the train (about 1 s in).</summary>
    static CutScene PlayingCutScene(bool boot = true)
    {
        // Passing false lets a test boot the scene itself and place objects before the train
        // appears.
        if (boot)
        {
            Engine.Boot("Scene5_1");
        }
        Assert.True(Until(() => GameController.instance != null && GameController.instance.list_TrainPlayers.Count > 0, 2f));
        return (CutScene)GameController.instance;
    }

    /// <summary>
    /// Reachability is set before booting. A single Step then runs the first frame before the scene
    /// object is looked up.
    /// </summary>
    static FinalScene BootFinal()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Boot("Final");
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<FinalScene>();
    }

    /// <summary>
    /// Prefix match, so spawned copies named like "ScoreDigits(Clone)" count, while inactive
    /// objects do not.
    /// </summary>
    static bool Exists(string prefix)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith(prefix));
    }

    [Fact]
    public void MainMenuPlaysMusicThenPepaSaysHerPhrasesInTurn()
    {
        // Timeline check: the menu song starts at once, and no phrase plays during the first
        // second.
        Engine.Boot("MainMenu");
        Engine.Run(1f);
        Assert.True(TestHost.Printed("[audio] Play Loop 1 song"));
        Assert.False(TestHost.Printed("[audio] Play hp-"));
        Animator pepa = GameObject.Find("Pepa").GetComponent<Animator>();
        Assert.True(Until(() => TestHost.Printed("[audio] Play hp-1"), 1.1f));
        Assert.True(pepa.GetBool("IdleTalking"));
        Assert.True(Until(() => TestHost.Printed("[audio] Play hp-6"), 3f));
        Assert.True(pepa.GetBool("IdleTalking"));
        // Exactly one of hp-2, hp-3 and hp-4 plays. It is found and must fall between hp-1 and
        // hp-6.
        Assert.Equal(1, Count("[audio] Play hp-2") + Count("[audio] Play hp-3") + Count("[audio] Play hp-4"));
        int middle = Engine.Printed.FindIndex(l => l.Contains("Play hp-2") || l.Contains("Play hp-3") || l.Contains("Play hp-4"));
        Assert.True(Index("Play hp-1") < middle && middle < Index("Play hp-6"));
        // IdleTalking stays on for 0.4 s after hp-6 starts and is off by 0.7 s. In the next 2 s
        // hp-6 is not repeated.
        Engine.Run(0.4f);
        Assert.True(pepa.GetBool("IdleTalking"));
        Engine.Run(0.3f);
        Assert.False(pepa.GetBool("IdleTalking"));
        Engine.Run(2f);
        Assert.Equal(1, Count("[audio] Play hp-6"));
        Assert.False(pepa.GetBool("IdleTalking"));
    }

    [Fact]
    public void CutSceneWalksTheTrainScaresTheTeacherAndLeaves()
    {
        Engine.Boot("Scene5_1");
        PlayerController george = Find("George"), pepa = Find("Pepa");
        Animator teacher = GameObject.Find("Teacher").GetComponent<Animator>();
        // At 0.9 s the train is not loaded yet and Pepa still stands at x = 0. By 1.2 s Pepa is
        // main, both are in the train and walking, and only Pepa plays the dudka.
        Engine.Run(0.9f);
        Assert.False(pepa.WalkCheck());
        Assert.Equal(0f, pepa.transform.position.x);
        Engine.Run(0.3f);
        Assert.True(pepa.isMainPlayer && pepa.amIInTrain && george.amIInTrain && !george.isMainPlayer);
        Assert.True(pepa.WalkCheck() && george.WalkCheck() && pepa.animPlayer.GetBool("walk"));
        Assert.True(pepa.transform.position.x > 0f && george.transform.position.x > -2f);
        Assert.Equal(0f, pepa.transform.rotation.eulerAngles.y);
        Assert.True(State(pepa, "Dudka") && !State(george, "Dudka"));
        Assert.Equal(1, Count("[audio] Play dydka"));
        Assert.False(teacher.GetBool("Fall"));
        // At 2.7 s George joins the dudka and a second dydka plays. The teacher then falls within
        // 2 s, with its sound.
        Engine.Run(1.5f);
        Assert.True(State(george, "Dudka"));
        Assert.Equal(2, Count("[audio] Play dydka"));
        Assert.True(Until(() => teacher.GetBool("Fall"), 2f));
        Assert.True(TestHost.Printed("[audio] Play ypal vzroslii d kalidore"));
        Engine.Run(1.6f);
        Assert.True(TestHost.Printed("[audio] Play tarelka") && TestHost.Printed("[audio] Play vozmyshenie"));
        // The Final scene loads only about 1.5 s after George passes x = 19. By then kriki has
        // played four times and dydka still only twice.
        Assert.True(Until(() => george.transform.position.x > 19f, 5f));
        Assert.False(TestHost.Printed("[scene] Loaded Final"));
        Engine.Run(1.5f);
        Assert.True(TestHost.Printed("[scene] Loaded Final"));
        Assert.Equal(4, Count("[audio] Play kriki"));
        Assert.Equal(2, Count("[audio] Play dydka"));
    }

    [Fact]
    public void CutSceneLoadsTheSavedTrainBehindStartPointWithTheLastOneMain()
    {
        // These are the keys that the exit in the last test but one writes. Names are stored by
        // train index, and LastFunElement picks the animation the train plays.
        PlayerPrefs.SetInt("Final_countPlayersSaved", 2);
        PlayerPrefs.SetString("lvl_Final0", "Pepa");
        PlayerPrefs.SetString("lvl_Final1", "George");
        PlayerPrefs.SetString("LastFunElement", "Guitar");
        CutScene cut = PlayingCutScene();
        List<PlayerController> train = cut.list_TrainPlayers.ToList();
        // The saved order is kept. train[1] is a new "George", not the scene's own one.
        Assert.Equal(new[] { "Pepa", "George" }, train.Select(p => p.name));
        Assert.NotSame(Find("George"), train[1]);
        // The saved players are placed 2 units apart behind the start point, index 0 rearmost at
        // -4. The last entry, at -2, becomes the main player.
        Assert.Equal(-4f, train[0].transform.position.x, 3);
        Assert.Equal(-2f, train[1].transform.position.x, 3);
        Assert.True(train[1].isMainPlayer && !train[0].isMainPlayer);
        Assert.True(train.All(p => p.amIInTrain && !p.iAmFreeAndCanBeTaken && p.WalkCheck()));
        Assert.Equal(new[] { 0, 1 }, train.Select(p => p.mySnakeNumber));
        Engine.Run(0.2f);
        Assert.True(train[1].transform.position.x > -2f);
        // The saved element is Guitar, so the train plays Guitar. It screams (kriki) but never
        // plays the dudka.
        Assert.True(State(train[1], "Guitar"));
        Assert.True(TestHost.Printed("[audio] Play kriki"));
        Assert.False(TestHost.Printed("[audio] Play dydka"));
    }

    [Fact]
    public void FinalScenePlaysTheShowAndReturnsToTheMenu()
    {
        FinalScene f = BootFinal();
        // The opening poses of the audience rows, the stage band and the talking mayor.
        Assert.True(f.row2[1].animPlayer.GetBool("sitIdle") && State(f.row2[1], "idle_sit"));
        Assert.True(State(f.row1[1], "Idle_skuka") && State(f.row2[0], "Idle_skuka_3statika"));
        Assert.True(State(f.scene[0], "idle_stand") && State(f.scene[2], "baraban_idle"));
        Assert.True(f.mayorController.animPlayer.GetBool("IdleTalking"));
        // The trombone is still off at 2.9 s and on by 3.1 s, when Pepa becomes main and starts
        // walking.
        Engine.Run(2.9f);
        Assert.False(f.tromboneMusic.gameObject.activeSelf);
        Engine.Run(0.2f);
        PlayerController pepa = Find("Pepa");
        Assert.True(f.tromboneMusic.gameObject.activeSelf && pepa.isMainPlayer && pepa.WalkCheck());
        Assert.False(f.laughterMusic.gameObject.activeSelf);
        // Laughter starts by about 5.1 s. Both tracks are then fading below full volume, and the
        // mayor has stopped talking.
        Engine.Run(2f);
        Assert.True(f.laughterMusic.gameObject.activeSelf);
        Engine.Run(0.9f);
        float laughter = f.laughterMusic.volume;
        Assert.True(f.tromboneMusic.volume < 1f && laughter < 1f && laughter > 0.2f);
        Assert.False(f.mayorController.animPlayer.GetBool("IdleTalking"));
        Assert.True(State(f.mayorController, "idle_stand"));
        // About 9 s in, the rows show fun animations and the third sleep marker is on. By 11.5 s
        // every marker is off and more of the audience has cheered up.
        Engine.Run(3f);
        Assert.True(f.row1[0].animPlayer.GetBool("fun2") && f.row1[1].animPlayer.GetBool("fun3"));
        Assert.True(f.zzzzzz[2].activeSelf);
        Engine.Run(2.5f);
        Assert.True(f.zzzzzz.All(z => !z.activeSelf));
        Assert.True(f.row2[4].animPlayer.GetBool("fun1") && f.row3[2].animPlayer.GetBool("fun1"));
        Assert.True(State(f.scene[2], "baraban") && State(f.row3[4], "Idle_skuka_Radost3"));
        Assert.False(TestHost.Printed("[audio] Play hp-27"));
        // hp-27 plays within 5.2 s. By then the trombone has settled near 0.6 and the laughter
        // near 0.2.
        Assert.True(Until(() => TestHost.Printed("[audio] Play hp-27"), 5.2f));
        Assert.True(pepa.animPlayer.GetBool("IdleTalking"));
        Assert.InRange(f.tromboneMusic.volume, 0.59f, 0.61f);
        Assert.InRange(f.laughterMusic.volume, 0.2f, 0.21f);
        // The menu becomes the target between 26 and 27 s of game time, with music turned off. The
        // MainMenu load is printed within one more second.
        Assert.True(Until(() => SceneLoader.GetTargetScene() == Scenes.MainMenu, 12f));
        Assert.InRange(Time.time, 26f, 27f);
        Assert.False(StaticParams.isMusic);
        Engine.Run(1f);
        Assert.True(TestHost.Printed("[scene] Loaded MainMenu"));
    }

    // With sounds off the trombone, laughter, screams and dudkas stay silent.
    [Fact]
    public void SoundsOffKeepTheFinalSilentButTheShowRuns()
    {
        // Muting before boot keeps the trombone and laughter objects inactive, yet the dudka
        // animations still run.
        Mute();
        FinalScene f = BootFinal();
        Engine.Run(7f);
        Assert.False(f.tromboneMusic.gameObject.activeSelf || f.laughterMusic.gameObject.activeSelf);
        Assert.True(State(Find("Pepa"), "Dudka") && State(Find("George"), "Dudka"));
        Assert.False(TestHost.Printed("[audio] Play kriki") || TestHost.Printed("[audio] Play dydka"));
        // Called directly, these still print nothing. Checking the bare "[audio] Play" prefix
        // rules out any sound at all.
        f.RandomScream();
        f.KeySound();
        Assert.False(TestHost.Printed("[audio] Play"));
    }

    [Fact]
    public void PlayerWalksItsQueueFacingItsTarget()
    {
        PlayerController pc = Kid("Walker", 0f, 0f);
        Assert.False(pc.AmIHaveQueue() || pc.HasQueue);
        // Facing is set at once. The target x = -2 is left of x = 0, so y rotation is 180. A plain
        // Walk does not use the queue.
        pc.Walk(-2f, 0f);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        Assert.False(pc.AmIHaveQueue());
        Engine.Step();
        Assert.True(pc.animPlayer.GetBool("walk"));
        Engine.Run(0.6f);
        // Arrival snaps exactly to (-2, 0) within 0.6 s and clears both walking and the walk flag.
        Assert.Equal(new Vector3(-2f, 0f), pc.transform.position);
        Assert.False(pc.WalkCheck() || pc.animPlayer.GetBool("walk"));
        // Queuing (2, 0) from x = -2 turns the player right at once (y = 0).
        pc.WalkAddQueue(new Vector2(2f, 0f));
        pc.WalkAddQueue(new Vector2(2f, 3f));
        Assert.True(pc.AmIHaveQueue() && pc.HasQueue);
        Assert.Equal(0f, pc.transform.rotation.eulerAngles.y);
        // The inserted point goes to the head of the queue, but the leg already under way to (2,
        // 0) finishes first. The inserted point is next, then (2, 3).
        pc.WalkInsertQueue(new Vector2(-2f, -1f));
        Assert.Equal(new Vector2(-2f, -1f), pc.list_WalkQueue[0].targetPosition);
        Assert.True(Until(() => pc.transform.position == new Vector3(2f, 0f), 1f));
        Assert.Equal(new Vector2(-2f, -1f), pc.list_WalkQueue[0].targetPosition);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        Assert.True(Until(() => pc.transform.position == new Vector3(-2f, -1f), 1f));
        Assert.Equal(0f, pc.transform.rotation.eulerAngles.y);
        Assert.True(Until(() => pc.transform.position == new Vector3(2f, 3f), 1.5f));
        Engine.Step();
        Assert.False(pc.WalkCheck() || pc.AmIHaveQueue());
        // From (2, 3) the target x = 0 lies to the left, so y becomes 180.
        pc.Walk(0f, 1f);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void PlayerPausesContinuesAndStopsFacingAsTold()
    {
        PlayerController pc = Kid("Walker", 0f, 0f);
        pc.WalkAddQueue(new Vector2(4f, 0f));
        pc.WalkAddQueue(new Vector2(4f, 4f));
        Engine.Run(0.2f);
        // Turning is done by rotation, never by flipping scale, so localScale stays (1, 1).
        Assert.Equal(new Vector2(1f, 1f), (Vector2)pc.transform.localScale);
        // WalkPause freezes movement and sets facing. The direction is absolute for left and
        // right, while inverse flips the current facing (180 → 0 → 0 → 180 across these calls).
        pc.WalkPause(WalkDirection.left);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        Assert.False(pc.WalkCheck() || pc.animPlayer.GetBool("walk"));
        Vector3 at = pc.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(at, pc.transform.position);
        pc.WalkPause(WalkDirection.inverse);
        Assert.Equal(0f, pc.transform.rotation.eulerAngles.y);
        pc.WalkPause(WalkDirection.right);
        Assert.Equal(0f, pc.transform.rotation.eulerAngles.y);
        pc.WalkPause(WalkDirection.inverse);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        // WalkContinue resumes the kept queue toward (4, 0). A pause with no argument stops the
        // walk again.
        pc.WalkContinue();
        Engine.Run(0.2f);
        Assert.True(pc.transform.position.x > at.x && pc.AmIHaveQueue());
        pc.WalkPause();
        Assert.False(pc.WalkCheck());
        pc.WalkContinue();
        // WalkStop also empties the queue. With none the facing stays 180, right sets 0, inverse
        // flips to 180 and left keeps 180.
        pc.WalkStop(WalkDirection.none);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        Assert.False(pc.WalkCheck() || pc.AmIHaveQueue() || pc.animPlayer.GetBool("walk"));
        at = pc.transform.position;
        Engine.Run(0.3f);
        Assert.Equal(at, pc.transform.position);
        pc.WalkStop(WalkDirection.right);
        Assert.Equal(0f, pc.transform.rotation.eulerAngles.y);
        pc.WalkStop(WalkDirection.inverse);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
        pc.WalkStop(WalkDirection.left);
        Assert.Equal(180f, pc.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void PlayerTalkDelayedDrivesIdleTalkingInEachForm()
    {
        Engine.Boot("Scene5_1");
        PlayerController pc = Kid("Talker", 3f, 0f);
        Func<bool>[] forms =
        {
            () => pc.TalkDelayed("hp-2"),
            () => pc.TalkDelayed("hp-3", true),
            () => pc.TalkDelayed_RandomPhrase(new[] { "hp-4" }, true),
        };
        string[] clips = { "hp-2", "hp-3", "hp-4" };
        // Each form must start its clip once and raise IdleTalking. Each is then called every
        // frame. Calls made while the phrase plays do not replay it, and the first call to return
        // false leaves IdleTalking off.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(forms[i]());
            Assert.Equal(1, Count("[audio] Play " + clips[i]));
            Assert.True(pc.animPlayer.GetBool("IdleTalking"));
            // The lambda captures the loop variable i, which is safe here because Until finishes
            // before i changes.
            Assert.True(Until(() => !forms[i](), 1f));
            Assert.False(pc.animPlayer.GetBool("IdleTalking"));
            Assert.Equal(1, Count("[audio] Play " + clips[i]));
        }
        // An unknown phrase returns false and does not start talking.
        Assert.False(pc.TalkDelayed("no-such-phrase"));
        Assert.False(pc.animPlayer.GetBool("IdleTalking"));
    }

    // Touching a chained player kicks it and those behind it out; it runs off, then is free.
    [Fact]
    public void SelfKickSendsThePlayersBehindOffUntilTheirRunEnds()
    {
        CutScene cut = PlayingCutScene();
        PlayerController pepa = Find("Pepa"), george = Find("George");
        PlayerController tail = Kid("Tail", -4f, 0f);
        // Index 0 is the rear of the train, so Tail is added behind George.
        cut.list_TrainPlayers.Insert(0, tail);
        tail.amIInTrain = true;
        tail.iAmFreeAndCanBeTaken = false;
        Engine.Run(0.5f);
        Assert.True(tail.transform.position.x > -4f);
        // Putting George 0.5 behind Pepa makes the train touch itself for one frame. George and
        // everyone behind him leave, and only Pepa remains.
        george.transform.position = pepa.transform.position - new Vector3(0.5f, 0f);
        Engine.Step();
        Assert.Equal(new[] { pepa }, cut.list_TrainPlayers);
        foreach (PlayerController p in new[] { george, tail })
        {
            Assert.False(p.amIInTrain || p.iAmFreeAndCanBeTaken);
            // The kicked players run off at speed 13.5, neither in the train nor free.
            Assert.Equal(13.5f, p.walkSpeed, 3);
        }
        foreach (PlayerController p in new[] { george, tail })
        {
            // Each becomes free and stops, showing signature_move1, once its speed drops below 5.
            // Pepa keeps walking in the train.
            Assert.True(Until(() => p.walkSpeed < 5f, 3f));
            Assert.True(p.iAmFreeAndCanBeTaken && !p.WalkCheck() && State(p, "signature_move1"));
        }
        Assert.True(pepa.WalkCheck() && pepa.amIInTrain);

        PlayerController far = Kid("Far", 40f, 30f);
        // LeaveSnake ends within 1 s, and the run stays within 7 units of the start on each axis.
        far.LeaveSnake();
        Assert.True(Until(() => !far.WalkCheck(), 1f));
        Assert.True(Mathf.Abs(far.transform.position.x - 40f) <= 7f && Mathf.Abs(far.transform.position.y - 30f) <= 7f);
    }

    [Fact]
    public void FunElementAndKeyPickupsPlayTheirEffects()
    {
        // The points counter, fun controller and three key slots exist before the cut scene boots.
        new GameObject("PointsCounter");
        new GameObject("FunElementsGlobalController").AddComponent<FunElementsGlobalController>();
        GameObject keys = new GameObject("Keys");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Slot" + i).transform.SetParent(keys.transform);
        }
        keys.AddComponent<KeysController>();
        CutScene cut = PlayingCutScene();
        PlayerController pepa = Find("Pepa"), george = Find("George");
        Engine.Run(3.1f);
        // The train already plays the dudka from the scene script. Resetting to idle makes the
        // next check show the pickup's effect.
        pepa.animPlayer.Play("idle");
        george.animPlayer.Play("idle");
        int score = GameController.score;
        GameObject fun = Box("Candy", pepa.transform.position);
        fun.AddComponent<FunElement>();
        Engine.Step();
        Assert.True(TestHost.Printed("[audio] Play smex"));
        Assert.True(State(pepa, "Dudka") && State(george, "Dudka"));
        Assert.Equal("Dudka", PlayerPrefs.GetString("LastFunElement"));
        // A single UseFunElementAction adds 10 in the last test, so +20 fits each of the two train
        // members scoring once.
        Assert.Equal(score + 20, GameController.score);
        // Unity's == null is true for a destroyed object, so the pickup is gone and its recovery
        // effect and score digits have spawned.
        Assert.True(fun == null && Exists("3D_Recovery_02") && Exists("ScoreDigits"));
        int screams = Count("[audio] Play kriki");
        // The key sits 0.9 ahead of Pepa so it overlaps on the next frame. It is disabled, counted
        // and sounded, and it lights only the first slot.
        GameObject key = Box("Key1", pepa.transform.position + Vector3.right * 0.9f, "Key");
        Engine.Step();
        Assert.False(key.activeSelf);
        Assert.Equal(1, cut.keysCollected);
        Assert.True(TestHost.Printed("[audio] Play key"));
        Assert.True(keys.transform.GetChild(0).gameObject.activeSelf && !keys.transform.GetChild(1).gameObject.activeSelf);
        // Two more screams follow within 2.1 s, and the recovery effect is gone 2 s later.
        Engine.Run(2.1f);
        Assert.Equal(screams + 2, Count("[audio] Play kriki"));
        Engine.Run(2f);
        Assert.False(Exists("3D_Recovery_02"));
    }

    [Fact]
    public void BordersAndObstaclesEndTheGameForTheMainPlayerAndStopARunaway()
    {
        CutScene cut = PlayingCutScene();
        PlayerController pepa = Find("Pepa"), george = Find("George");
        // A non-free runaway with a collider, walking right, stops dead and drops its queue on
        // hitting an obstacle. The game stays in play.
        PlayerController runaway = Kid("Runaway", 0f, -5f, true);
        runaway.iAmFreeAndCanBeTaken = false;
        runaway.Walk(10f, 0f);
        Engine.Run(0.2f);
        Box("Rock", runaway.transform.position + Vector3.right * 0.9f, "Obstacle");
        Engine.Step();
        Assert.False(runaway.WalkCheck() || runaway.AmIHaveQueue());
        Assert.Equal(CurrentGameState.play, cut.currentGameState);
        // An obstacle below George and a border above him do not end the game, because only the
        // main player's hits count.
        Box("Wall", george.transform.position + Vector3.up * -1.9f, "Obstacle");
        Box("BorderTop", george.transform.position + Vector3.up * 1.9f);
        Engine.Run(0.2f);
        Assert.Equal(CurrentGameState.play, cut.currentGameState);
        // A border just ahead of Pepa pauses the game and freezes the whole train.
        Box("BorderRight", pepa.transform.position + Vector3.right * 0.9f);
        Engine.Run(0.1f);
        Assert.Equal(CurrentGameState.pause, cut.currentGameState);
        Assert.False(pepa.WalkCheck() || george.WalkCheck());
        Vector3 at = pepa.transform.position;
        Engine.Run(1f);
        Assert.Equal(at, pepa.transform.position);
        // The scene reload comes between 1.1 s and 2.3 s after the hit, taking the load count from
        // 1 to 2.
        Assert.Equal(1, Count("[scene] Loaded Scene5_1"));
        Engine.Run(1.2f);
        Assert.Equal(2, Count("[scene] Loaded Scene5_1"));
    }

    // Turn points turn the train (TurnPoint3 only after another turn) and the train follows.
    [Fact]
    public void TurnPointsTurnTheTrainAndTheChainFollows()
    {
        PlayingCutScene();
        PlayerController pepa = Find("Pepa"), george = Find("George");
        // Colliders shrunk to 0.2 make each turn fire near the point's centre.
        george.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        pepa.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        // This first TurnPoint3 at (2, 0) comes before any turn, so it is passed without effect.
        // The later one at (0, 2) turns the train right.
        Box("TurnPoint3", new Vector3(2f, 0f));
        Box("TurnPoint0", new Vector3(4f, 0f));
        Box("TurnPoint1", new Vector3(4f, 4f));
        Box("TurnPoint2", new Vector3(0f, 4f));
        Box("TurnPoint3", new Vector3(0f, 2f));
        Assert.True(Until(() => GameController.currentWalkStateDir == CurrentWalkStateDir.up, 2f));
        // Pepa turns up at (4, 0) while George is still on y = 0. Within 0.6 s George reaches the
        // same corner and follows upward.
        Assert.True(pepa.transform.position.x > 3f && george.transform.position.y == 0f);
        Engine.Run(0.6f);
        Assert.InRange(pepa.transform.position.x - george.transform.position.x, -0.1f, 0.1f);
        Assert.True(george.transform.position.y > 0f && george.amIInTrain);
        Assert.True(Until(() => GameController.currentWalkStateDir == CurrentWalkStateDir.left, 2f));
        Assert.True(Until(() => GameController.currentWalkStateDir == CurrentWalkStateDir.down, 2f));
        // Turning down keeps the left facing from the previous leg, so y stays 180.
        Assert.Equal(180f, pepa.transform.rotation.eulerAngles.y);
        Assert.True(Until(() => GameController.currentWalkStateDir == CurrentWalkStateDir.right, 2f));
        Engine.Run(1f);
        Assert.True(george.amIInTrain && pepa.transform.position.x > 1f);
        Assert.Equal(pepa.transform.position.y, george.transform.position.y, 1);
        // Back in a row after 1 s, George trails by about one train spacing of 2.
        Assert.InRange(pepa.transform.position.x - george.transform.position.x, 1.5f, 2.1f);
    }

    // A free player the main player reaches joins the tail; DoorEnterCollider marks the entry.
    [Fact]
    public void FreePlayerJoinsTheTailWhenReached()
    {
        Engine.Boot("Scene5_1");
        // Created after boot and before the train loads. Only Kid is free. Taken is never
        // collected even though the train passes near it.
        PlayerController kid = Kid("Kid", 4.5f, 1f);
        PlayerController taken = Kid("Taken", 6f, -1f);
        taken.iAmFreeAndCanBeTaken = false;
        CutScene cut = PlayingCutScene(false);
        PlayerController pepa = Find("Pepa"), george = Find("George");
        Assert.True(Until(() => kid.amIInTrain, 1.5f));
        Assert.True(Vector2.Distance(pepa.transform.position, kid.transform.position) <= 2f);
        // The reached player joins at index 0, the rear, and all snake numbers are renumbered 0 to
        // 2.
        Assert.Equal(new[] { kid, george, pepa }, cut.list_TrainPlayers);
        Assert.Equal(new[] { 0, 1, 2 }, cut.list_TrainPlayers.Select(p => p.mySnakeNumber));
        Assert.False(kid.iAmFreeAndCanBeTaken);
        Engine.Run(2f);
        Assert.False(taken.amIInTrain);
        // Two spacings behind Pepa, the kid trails by about 4 on the train's row.
        Assert.InRange(pepa.transform.position.x - kid.transform.position.x, 3.4f, 4.1f);
        Assert.Equal(0f, kid.transform.position.y, 1);
        Assert.False(CutScene.entered);
        // A DoorEnterCollider overlapping George, not only the main player, sets the static
        // entered flag.
        Box("DoorEnterCollider", george.transform.position + Vector3.up * 1.4f);
        Engine.Step();
        Assert.True(CutScene.entered);
    }

    // The exit saves the train under the keys LoadPlayers reads; the main player's exit wins.
    [Fact]
    public void ExitSavesTheTrainForTheNextSceneAndTheMainPlayersExitWins()
    {
        FinalScene f = BootFinal();
        Engine.Run(3.1f);
        // Pointing nextScene at Final makes the save-and-load round trip land back in this scene.
        f.nextScene = Scenes.Final;
        f.PlayerController_OnDoorExitReached();
        Assert.Equal(CurrentGameState.win, f.currentGameState);
        Assert.True(TestHost.Printed("[audio] Play Fireworks") && Exists("Effects"));
        // The first any-player exit call writes nothing. The second, with two in the train, writes
        // the count and the names rear first.
        f.PlayerController_OnDoorExitReachedAnyPlayer();
        Assert.False(PlayerPrefs.HasKey("Final_countPlayersSaved"));
        f.PlayerController_OnDoorExitReachedAnyPlayer();
        Assert.Equal(2, PlayerPrefs.GetInt("Final_countPlayersSaved"));
        Assert.Equal("George", PlayerPrefs.GetString("lvl_Final0"));
        Assert.Equal("Pepa", PlayerPrefs.GetString("lvl_Final1"));
        Engine.Run(1f);
        Assert.Equal(2, Count("[scene] Loaded Final"));
        // The reload rebuilds the train from those keys: George at (-16, -10), and a new Pepa last
        // and main.
        Assert.True(Until(() => GameController.instance.list_TrainPlayers.Count == 2, 4f));
        List<PlayerController> train = GameController.instance.list_TrainPlayers;
        Assert.Equal(new[] { "George", "Pepa" }, train.Select(p => p.name));
        Assert.Equal(new Vector3(-16f, -10f), train[0].transform.position);
        Assert.True(train[1].isMainPlayer && train[1] != Find("Pepa"));
    }

    // LayerWork sorts the scene's layer workers by height as LayerController does.
    [Fact]
    public void LayerWorkOrdersSpritesByHeight()
    {
        Engine.Boot("Scene5_1");
        SpriteRenderer[] sprites = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = new GameObject("Prop" + i);
            // Equal x and sorting order, differing only in height: y = 3 for the first prop and y
            // = -3 for the second.
            go.transform.position = new Vector3(-8f, i == 0 ? 3f : -3f);
            sprites[i] = go.AddComponent<SpriteRenderer>();
            sprites[i].sortingOrder = 1;
            go.AddComponent<LayerWorker>();
        }
        // After 1.7 s the higher prop keeps order 1 and the lower one gets 61, so lower objects
        // draw in front. The two players' orders add up to 60.
        Engine.Run(1.7f);
        Assert.Equal(1, sprites[0].sortingOrder);
        Assert.Equal(61, sprites[1].sortingOrder);
        Assert.Equal(60, GameObject.Find("Pepa").GetComponent<SpriteRenderer>().sortingOrder
            + GameObject.Find("George").GetComponent<SpriteRenderer>().sortingOrder);
    }

    // Sit, UseFunElementAction, PlaySFX (sounds on only), CheckAnim, CallAnimEnded.
    [Fact]
    public void PlayerSitsPlaysElementsSoundsAndAnimationChecks()
    {
        Engine.Boot("Scene5_1");
        new GameObject("PointsCounter");
        PlayerController pc = Kid("Kid", 0f, 3f);
        // Sit only needs to raise sitIdle. No scene flow is involved.
        pc.Sit();
        Assert.True(pc.animPlayer.GetBool("sitIdle"));
        int score = GameController.score;
        FunElement fe = new GameObject("Fun").AddComponent<FunElement>();
        pc.UseFunElementAction(fe);
        Assert.True(State(pc, "Dudka"));
        Assert.Equal(score + 10, GameController.score);
        Assert.True(Exists("ScoreDigits"));
        // CheckAnim("Dudka") is false right after the element is used and true 1.1 s later, while
        // "idle" stays false.
        Assert.False(pc.CheckAnim("Dudka"));
        Engine.Run(1.1f);
        Assert.True(pc.CheckAnim("Dudka"));
        Assert.False(pc.CheckAnim("idle"));
        int ended = 0;
        // OnAnimationEnded is a static event, so the handler is removed right after the call.
        // Otherwise it would outlive this test.
        PlayerController.OnAnimationEvent count = () => ended++;
        PlayerController.OnAnimationEnded += count;
        pc.CallAnimEnded();
        PlayerController.OnAnimationEnded -= count;
        Assert.Equal(1, ended);
        // PlaySFX prints once with sounds on. After Mute the same call prints nothing, so the
        // count stays at 1.
        pc.PlaySFX("Sounds/SFX/tarelka");
        Assert.Equal(1, Count("[audio] Play tarelka"));
        Mute();
        pc.PlaySFX("Sounds/SFX/tarelka");
        Assert.Equal(1, Count("[audio] Play tarelka"));
    }
}

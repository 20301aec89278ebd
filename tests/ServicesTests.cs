/*
 * Tests drive the game-services, popularity-data and rate-me code through the Engine test host and
 * check the results through the Social call records, printed log lines and PlayerPrefs keys. Each
 * test begins with TestHost.Fresh, which resets Engine and clears PlayerPrefs. Restart quits and
 * resets without clearing prefs, so only saved values outlive it. Time passes only in Engine.Step
 * and Engine.Run, so every delay asserted below is measured by those calls. Static events are
 * unsubscribed in finally blocks, and ClearRateMeEvents runs before each rate-me boot, so handlers
 * from one test do not fire in another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OBTAVEL;
using OBTAVEL.GameServices;
using OBTAVEL.HomeAds;
using OBTAVEL.PopularNotify;
using RateMePlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// The local popularity file. Tests write or delete it, and finally blocks delete it so later
    /// tests fall back to bundled data.
    /// </summary>
    static readonly string LocalData = Application.persistentDataPath + "/LocalPriorityGames.json";

    public ServicesTests()
    {
        // xUnit builds a new instance for each fact, so this reset runs before every test.
        TestHost.Fresh();
    }

    // ---- game services ----

    static void InitServices()
    {
        // Tests show the flag's effect: "top" (true) keeps the higher score and "time" (false) the
        // lower, and "steps" (true) adds saved progress while "pct" (false) does not.
        AchievementsManager.Init(
            new[] { new AchievementProperty("steps", true), new AchievementProperty("pct", false) },
            new[] { new LeaderboardProperty("top", true), new LeaderboardProperty("time", false) });
    }

    // Quit (Unity saves PlayerPrefs then) and start again.
    static void Restart()
    {
        // Quit comes before Reset so prefs are saved while the old engine state still exists; Out
        // is then silenced again, as Fresh does after its own Reset.
        Application.Quit();
        Engine.Reset();
        Engine.Out = TextWriter.Null;
    }

    [Fact]
    public void GameServices_SignedInReportsScoreAndProgressAndShowsUI()
    {
        var scores = new List<string>();
        var progress = new List<string>();
        // The handlers record "ok id", so a successful report of "top" appears as "True top".
        Action<bool, string> onScore = (ok, id) => scores.Add(ok + " " + id);
        Action<bool, string> onProgress = (ok, id) => progress.Add(ok + " " + id);
        // These are static events, so the finally block must remove them or later tests would keep
        // appending here.
        AchievementsManager.OnScoreReported += onScore;
        AchievementsManager.OnProgressReported += onProgress;
        try
        {
            InitServices();
            AuthManager.Authenticate();
            Assert.True(AuthManager.IsAuthenticated());
            AchievementsManager.ReportScore(120, "top");
            // ReportProgress is an instance method, unlike the static ReportScore.
            new AchievementsManager().ReportProgress("steps", 3);
            AchievementsManager.ShowAchievementsUI();
            AchievementsManager.ShowLeaderboardUI();

            Assert.Equal(new[] { ("top", 120L) }, Social.ReportedScores);
            Assert.Equal(new[] { ("steps", 3.0) }, Social.ReportedProgress);
            Assert.Equal(new[] { "True top" }, scores);
            Assert.Equal(new[] { "True steps" }, progress);
            Assert.True(TestHost.Printed("[social] Show achievements") && TestHost.Printed("[social] Show leaderboards"));
        }
        finally
        {
            AchievementsManager.OnScoreReported -= onScore;
            AchievementsManager.OnProgressReported -= onProgress;
        }
    }

    [Fact]
    public void SignIn_LoadsReportedAchievements()
    {
        InitServices();
        AuthManager.Authenticate();
        new AchievementsManager().ReportProgress("pct", 40);
        // The second Authenticate is what loads achievements back, so GetAchievement returns the
        // 40 reported just before it.
        AuthManager.Authenticate();
        var achievement = new AchievementsManager().GetAchievement("pct");
        Assert.Equal(("pct", 40.0), (achievement.id, achievement.percentCompleted));
    }

    [Fact]
    public void SignInAtInit_OnlyWhenRemembered()
    {
        InitServices();
        // Init alone does not sign in on first run.
        Assert.False(AuthManager.IsAuthenticated());
        AuthManager.Authenticate();
        // Signing in stores this flag, which Init reads after a restart.
        Assert.Equal(1, PlayerPrefs.GetInt("AUTHENTICATE_GPGS_AUTOMATICALLY"));

        Restart();
        InitServices();
        // The flag survived Restart, so Init signed in by itself.
        Assert.True(AuthManager.IsAuthenticated());

        // Fresh clears prefs, so the flag is gone and Init stays signed out.
        TestHost.Fresh();
        InitServices();
        Assert.False(AuthManager.IsAuthenticated());
    }

    [Fact]
    public void Scores_BestByDirection_KeptAcrossRestart_LocalWhenSignedOut()
    {
        InitServices();
        AchievementsManager.ReportScore(120, "top");
        AchievementsManager.ReportScore(30, "time");
        // Signed out, nothing reaches Social, but the 120 and 30 are kept in prefs.
        Assert.Empty(Social.ReportedScores);

        Restart();
        InitServices();
        AuthManager.Authenticate();
        AchievementsManager.ReportScore(90, "top");
        AchievementsManager.ReportScore(150, "top");
        AchievementsManager.ReportScore(40, "time");
        AchievementsManager.ReportScore(25, "time");
        // Trace: 90 < stored 120 sends 120; 150 beats it and is sent; 40 > stored 30 sends 30 for
        // the lower-is-better board; 25 beats 30.
        Assert.Equal(new[] { ("top", 120L), ("top", 150L), ("time", 30L), ("time", 25L) }, Social.ReportedScores);

        // An id not passed to Init is only logged as an error.
        AchievementsManager.ReportScore(1, "nope");
        Assert.True(TestHost.Printed("[error] GameServices.AchievementsManager :: ReportScore failed, leader board was not initialized [nope]"));
    }

    [Fact]
    public void Progress_SavedSignedOut_OnlyPositiveSentWhenSignedIn()
    {
        // The same instance is used before and after Restart.
        var manager = new AchievementsManager();
        InitServices();
        manager.ReportProgress("steps", 2);
        Assert.Empty(Social.ReportedProgress);

        Restart();
        InitServices();
        AuthManager.Authenticate();
        manager.ReportProgress("steps", 3);
        manager.ReportProgress("steps", 1);
        manager.ReportProgress("pct", 40);
        manager.ReportProgress("pct", 0);
        // Saved 2 plus 3 goes out as 5, the next 1 goes as 1.0, and "pct" at 0 is not sent.
        Assert.Equal(new[] { ("steps", 5.0), ("steps", 1.0), ("pct", 40.0) }, Social.ReportedProgress);

        manager.ReportProgress("nope", 1);
        Assert.True(TestHost.Printed("[error] GameServices.AchievementsManager :: ReportProgress failed, achievement was not initialized [nope]"));
    }

    // ---- popularity data ----

    // Runs what an earlier test left queued for the main thread.
    static void Drain()
    {
        // Queuing an empty call and stepping once runs whatever earlier tests queued, so this
        // test's own Step counts start clean.
        NextFrameCall.Add(delegate { });
        Engine.Step();
    }

    static void WriteLocalData(string json)
    {
        // After Fresh the data directory may not exist yet.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(LocalData, json);
    }

    [Fact]
    public void PopularityData_LocalOrBundledDataReportsOnTheNextFrame()
    {
        Drain();
        var ratings = new List<PopularityRating>();
        Action<PopularityData, PopularityRating> count = (d, r) => ratings.Add(r);
        try
        {
            // First pass uses the local file, second the bundled data.
            foreach (bool local in new[] { true, false })
            {
                if (local)
                {
                    // The file names this app's id among childrenGames and sets a 5-day delay.
                    WriteLocalData("{\"version\":2,\"delayUpdateDays\":5,\"childrenGames\":[\"x\",\"" + ConstSettings.application_id + "\"]}");
                }
                else
                {
                    File.Delete(LocalData);
                }
                // Set to the opposite of the expected result, so the assert proves InitChildrenAds
                // changed it.
                HomeChildrenAdsData.isChildrenGame = !local;
                // Handlers are added each pass without removal; Assert.Single on the second pass
                // requires that first-pass subscriptions do not fire again.
                PopularityRating.OnInitialize += HomeChildrenAdsData.InitChildrenAds;
                PopularityRating.OnInitialize += count;
                PopularityRating.InitDefault();
                // Nothing is reported inside InitDefault itself.
                Assert.Empty(ratings);
                // Two frames pass before the rating arrives.
                Engine.Step();
                Engine.Step();
                Assert.Single(ratings);
                Assert.Equal(local, HomeChildrenAdsData.isChildrenGame);
                // The local file gives 5 days; the bundled data gives 1.
                Assert.Equal(local ? 5 : 1, PlayerPrefs.GetInt(PopularityRating.delayDaysCheckDataPref));
                Assert.Equal(PopularityRating.NOT_POPULAR, ratings[0].positionLocal);
                // Loading data does not set the next-check date.
                Assert.False(PlayerPrefs.HasKey(PopularityRating.dataNextCheckDatePref));
                ratings.Clear();
            }
        }
        finally
        {
            File.Delete(LocalData);
        }
    }

    [Fact]
    public void PopularityData_NoDataAnywhere_StopsWithError()
    {
        Drain();
        int calls = 0;
        Action<PopularityData, PopularityRating> count = (d, r) => calls++;
        // A directory unique to this process, left empty so no bundled data is found.
        string empty = Path.Combine(Path.GetTempPath(), "svc-empty-" + Environment.ProcessId);
        Directory.CreateDirectory(empty);
        File.Delete(LocalData);
        Engine.ResourcesPath = empty;
        PopularityRating.OnInitialize += count;
        try
        {
            PopularityRating.InitDefault();
            Engine.Step();
            // With no data anywhere, OnInitialize never fires.
            Assert.Equal(0, calls);
            Assert.True(TestHost.Printed("[error] PopularityRating: PopularityData not found"));
        }
        finally
        {
            PopularityRating.OnInitialize -= count;
            Engine.ResourcesPath = null;
            Directory.Delete(empty, true);
        }
    }

    [Fact]
    public void IsShouldDownloadData_ByStoredDateAndDelay()
    {
        // With no stored date a download is due.
        Assert.True(PopularityRating.IsShouldDownloadData());
        PopularityRating.SetTimeCheckVersionData();
        Assert.False(PopularityRating.IsShouldDownloadData());
        long stored = long.Parse(PlayerPrefs.GetString(PopularityRating.dataNextCheckDatePref));
        // The stored value is a DateTime.ToBinary number written as a string.
        Assert.True((DateTime.Now - DateTime.FromBinary(stored)).TotalMinutes < 1);

        // Two days ago is past due under the default delay.
        PlayerPrefs.SetString(PopularityRating.dataNextCheckDatePref, DateTime.Now.AddDays(-2).ToBinary().ToString());
        Assert.True(PopularityRating.IsShouldDownloadData());
        // Trace: stored two days ago plus 3 days is one day from now, so not due yet.
        PopularityRating.SetDelayCheckVersionDays(3);
        Assert.False(PopularityRating.IsShouldDownloadData());
    }

    [Fact]
    public void FindAliasInList_IndexOrNotExist()
    {
        // Indices are zero-based; a missing alias or an empty list gives NOT_EXIST_IN_LIST.
        Assert.Equal(1, PopularityRating.FindAliasInList("b", new[] { "a", "b" }));
        Assert.Equal(PopularityRating.NOT_EXIST_IN_LIST, PopularityRating.FindAliasInList("c", new[] { "a", "b" }));
        Assert.Equal(PopularityRating.NOT_EXIST_IN_LIST, PopularityRating.FindAliasInList("a", new string[0]));
    }

    [Fact]
    public void DataFileServerURL_PerPlatform()
    {
        // Editors map to a device platform: Windows to Android, OSX to IOS. Other platforms get an
        // empty part.
        var expected = new Dictionary<RuntimePlatform, string>
        {
            { RuntimePlatform.WindowsEditor, "Android" }, { RuntimePlatform.Android, "Android" },
            { RuntimePlatform.IPhonePlayer, "IOS" }, { RuntimePlatform.OSXEditor, "IOS" }, { RuntimePlatform.LinuxPlayer, "" },
        };
        foreach (var pair in expected)
        {
            Application.platform = pair.Key;
            Assert.Equal("https://data.studio.example/Data/" + pair.Value + "PriorityGames.json", PopularityRating.dataFileServerURL);
        }
    }

    // ---- rate-me dialog ----

    static StarScript[] stars;

    static void ClearRateMeEvents()
    {
        // Reflection nulls every static non-public delegate field, which covers the backing fields
        // of field-like static events, so a new boot starts with no subscribers.
        foreach (var t in new[] { typeof(StarScript), typeof(CloseButton), typeof(RateButtonScript) })
        {
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
        }
    }

    // A process start: the boot runs RateMeModule.AwakeStatic again, so earlier subscriptions are dropped first.
    static void BootRateMe()
    {
        ClearRateMeEvents();
        Engine.RegisterScene("MainMenu", () => { });
        Engine.RegisterScene("Final", () => { });
        // The builder runs each time RateMeScene loads and refills stars with that load's objects.
        Engine.RegisterScene("RateMeScene", () =>
        {
            new GameObject("Text").AddComponent<TextScript>();
            stars = new StarScript[5];
            for (int i = 0; i < 5; i++)
            {
                stars[i] = new GameObject("Star" + i).AddComponent<StarScript>();
                stars[i].transform.position = new Vector3(i, 0f, 0f);
                // Only the fourth and fifth stars (indices 3 and 4) count as positive.
                stars[i].positive = i >= 3;
            }
            new GameObject("Close").AddComponent<CloseButton>();
            new GameObject("Rate").AddComponent<RateButtonScript>();
        });
        Engine.Boot("MainMenu");
    }

    static void ShowRateScene()
    {
        SceneLoader.SwitchToScene(Scenes.Final);
        // forse skips the timing checks; the 2 seconds cover the scene switch.
        Assert.True(RateMeModule.ShowDialogue(forse: true));
        Engine.Run(2f);
        Assert.Equal(Scenes.RateMeScene, SceneLoader.GetCurrentScene());
    }

    // Shows and hides the dialog (the last change is now), waits, and has a switch to Final in progress.
    static void Anchor(float wait)
    {
        // Showing then hiding records the latest change time; the wait counts from here.
        RateMeModule.ShowDialogue(true, true);
        RateMeModule.ShowDialogue(false);
        Engine.Run(wait, 1f);
        // Leaves a switch to Final pending, which ShowDialogue takes over.
        SceneLoader.SetTargetScene(Scenes.Final);
    }

    static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
    }

    static int Urls()
    {
        // Counts store pages opened for this app id.
        return Engine.Printed.FindAll(l => l.StartsWith("[url] Open market://details?id=" + ConstSettings.application_id)).Count;
    }

    [Fact]
    public void RateMe_PositiveStarRatesAfterASecondAndGoesOnToTheTarget()
    {
        BootRateMe();
        ShowRateScene();
        Assert.Equal("Do you like the game? Please rate it!", GameObject.Find("Text").GetComponent<Text>().text);
        RateMeModule.PlaySound(true);
        Assert.True(TestHost.Printed("[audio] Play rateme_English"));

        stars[3].OnPointerDown(null);
        // No URL within 0.9 s; by 3.4 s one has opened and the scene has gone to Final.
        Engine.Run(0.9f);
        Assert.Equal(0, Urls());
        Engine.Run(2.5f);
        Assert.Equal(1, Urls());
        Assert.Equal(Scenes.Final, SceneLoader.GetCurrentScene());
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeModule:positive"));
    }

    [Fact]
    public void RateMe_Stars_Answers_Limits_Persist()
    {
        BootRateMe();
        ShowRateScene();
        stars[4].OnPointerDown(null);
        stars[2].OnPointerDown(null);
        for (int i = 0; i < 5; i++)
        {
            // The last click wins: after star 2, indices 0 to 2 are opaque and the rest have alpha
            // 100/255.
            Assert.Equal(i <= 2 ? 1f : 100f / 255f, stars[i].GetComponent<Image>().color.a, 3);
        }
        Engine.Run(1.5f);
        // A negative star opens nothing and is not counted on its own.
        Assert.True(Urls() == 0 && PlayerPrefs.GetInt("RateMeModule:negative") == 0);
        Click("Rate");
        Engine.Run(2f);
        Assert.Equal(Scenes.Final, SceneLoader.GetCurrentScene());

        ShowRateScene();
        Click("Close");
        Engine.Run(2f);
        // After the Rate round and this Close round, negative and closed both read 1.
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeModule:negative"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeModule:closed"));

        ShowRateScene();
        stars[4].OnPointerDown(null);
        // A positive star then Close still opens the store once and counts positive, while closed
        // stays at 1.
        Click("Close");
        Engine.Run(2f);
        Assert.Equal(1, Urls());
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeModule:positive"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeModule:closed"));

        Restart();
        BootRateMe();
        Anchor(60f);
        // The counters survived Restart and block the dialog even 60 s after the last change.
        Assert.False(RateMeModule.ShowDialogue());

        foreach (string key in new[] { "positive", "negative", "closed" })
        {
            Restart();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("RateMeModule:negative", 1);
            PlayerPrefs.SetInt("RateMeModule:closed", 2);
            // Each pass raises one key to its limit: positive 1, negative 2, closed 3. The base
            // values negative 1 and closed 2 do not block, as the reset to 0 at the end of each
            // pass shows.
            PlayerPrefs.SetInt("RateMeModule:" + key, key == "closed" ? 3 : key == "negative" ? 2 : 1);
            BootRateMe();
            Anchor(60f);
            Assert.False(RateMeModule.ShowDialogue());
            PlayerPrefs.SetInt("RateMeModule:" + key, 0);
            // A second boot without Anchor; the dialog now shows.
            BootRateMe();
            SceneLoader.SetTargetScene(Scenes.Final);
            Assert.True(RateMeModule.ShowDialogue());
        }
    }

    [Fact]
    public void RateMe_ShowsOnline_60sAfterLastChange_OrForced()
    {
        BootRateMe();
        // 59 s is too soon; one more second reaches the 60 s mark.
        Anchor(59f);
        Assert.False(RateMeModule.ShowDialogue());
        Engine.Run(1f, 1f);
        // Offline blocks the unforced dialog; carrier data counts as online.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(RateMeModule.ShowDialogue());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.True(RateMeModule.ShowDialogue());
        Assert.Equal(Scenes.RateMeScene, SceneLoader.GetTargetScene());
        Assert.True(RateMeModule.IsVisible());

        RateMeModule.ShowDialogue(false);
        SceneLoader.SetTargetScene(Scenes.Final);
        Application.internetReachability = NetworkReachability.NotReachable;
        // Forcing shows the dialog even offline.
        Assert.True(RateMeModule.ShowDialogue(forse: true));
        SceneLoader.SetTargetScene(Scenes.Final);
        Application.isEditor = false;
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Outside the editor on iPhone even the forced dialog is refused.
        Assert.False(RateMeModule.ShowDialogue(forse: true));
    }

    [Fact]
    public void RateMeText_LanguageFallbacks_AndVoiceClipMute()
    {
        string res = Path.Combine(Path.GetTempPath(), "svc-res-" + Environment.ProcessId);
        Directory.CreateDirectory(Path.Combine(res, "RateMeModuleRes"));
        // Mixed CRLF and LF endings; only the first colon splits a line, so the Russian text keeps
        // its inner colon.
        File.WriteAllText(Path.Combine(res, "RateMeModuleRes", "RateMeText.txt"), "English:Rate us\r\nRussian:Rate us (ru): please\n");
        string shipped = Path.Combine(Engine.ResourcesPath, "RateMeModuleRes", "rateme_English.wav");
        // Only the English clip is copied, so the Ukrainian voice below plays rateme_English.
        File.Copy(shipped, Path.Combine(res, "RateMeModuleRes", "rateme_English.wav"), true);
        try
        {
            Engine.ResourcesPath = res;
            RateMeModule.AwakeStatic();
            var expected = new Dictionary<Languages.Language, string>
            {
                { Languages.Language.Ukrainian, "Rate us (ru): please" }, { Languages.Language.Belarusian, "Rate us (ru): please" },
                { Languages.Language.Russian, "Rate us (ru): please" }, { Languages.Language.English, "Rate us" },
            };
            foreach (var pair in expected)
            {
                Languages.SetLanguage(pair.Key, false);
                Assert.Equal(pair.Value, new GameObject().AddComponent<TextScript>().GetComponent<Text>().text);
            }

            Languages.SetLanguage(Languages.Language.Ukrainian, false);
            // With all streams muted the voice still plays, but muted.
            AudioController.MuteAllStreams(true, false);
            RateMeModule.PlaySound(true);
            AudioSource voice = GameObject.Find("RateMeAudio").GetComponent<AudioSource>();
            Assert.True(voice.isPlaying && voice.mute && voice.clip.name == "rateme_English");

            // With no resources path, AwakeStatic leaves the built-in English prompt.
            Engine.ResourcesPath = null;
            RateMeModule.AwakeStatic();
            Assert.Equal("Do you like the game? Please rate it!", new GameObject().AddComponent<TextScript>().GetComponent<Text>().text);
        }
        finally
        {
            Engine.ResourcesPath = null;
            Languages.SetLanguage(Languages.Language.English, false);
            Directory.Delete(res, true);
            // AwakeStatic subscribed rate-me handlers, which are cleared here for later tests.
            ClearRateMeEvents();
        }
    }
}

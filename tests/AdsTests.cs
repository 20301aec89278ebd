// Issue #7: ads (ManagerGoogle, AdsManager, providers), banner geometry, home-ads offer, no-ads purchase, analytics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.HomeAds;
using OBTAVEL.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GAd = GoogleMobileAds.Api;

/// <summary>
/// xUnit builds a new instance for each [Fact], so the constructor's TestHost.Fresh runs before
/// every test here. Ad state is static and outlives a test, so tests that subscribe to static
/// events or switch ads off undo that in finally blocks.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// Lets the tests reach private static fields of AdsManager and HomeAdsBaseOffer through
    /// reflection.
    /// </summary>
    const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Static;

    public AdsTests()
    {
        TestHost.Fresh();
    }

    /// <summary>
    /// MainMenu gets a camera first and then runs the optional callback, so a test can put its own
    /// objects into the loaded scene. Final and HomeADSBox are empty, but they must be registered
    /// because the home-ads tests switch scenes to them.
    /// </summary>
    static void Register(Action mainMenu = null)
    {
        Engine.RegisterScene("MainMenu", () => { new GameObject("Main Camera").AddComponent<Camera>(); mainMenu?.Invoke(); });
        Engine.RegisterScene("Final", () => { });
        Engine.RegisterScene("HomeADSBox", () => { });
    }

    // The [AwakeStatic] boot runs once per process, so AdsManager's providers may come from an earlier test
    // (their loads dropped by Engine.Reset): forget them and report ready again, as AdsManager's boot does.
    static void FreshAds(AdPosition pos = AdPosition.Bottom_Centered, OBTAVEL.ADS.AdSize size = null)
    {
        // Both banners are hidden before the provider list is cleared.
        ManagerGoogle.HideSmallBanner();
        ManagerGoogle.HideNativeBanner();
        typeof(AdsManager).GetField("initialised", Statics).SetValue(null, false);
        ((IList)typeof(AdsManager).GetField("providers", Statics).GetValue(null)).Clear();
        foreach (AdEventsListener.EventSource src in Enum.GetValues(typeof(AdEventsListener.EventSource)))
        {
            AdEventsListener.GetAdReady(src).Clear();
        }
        // With no size given, this falls back to Bottom_Centered at 320x50, which is the geometry
        // the later "320x50 at Bottom" lines expect.
        ManagerGoogle.RefreshSmallBanner(pos, size ?? OBTAVEL.ADS.AdSize.Standard_banner_320x50);
        AdsInterop.AdsReady();
        // Clears the print log so that assertions only see lines printed after this reset.
        Engine.Printed.Clear();
    }

    /// <summary>
    /// The first test shows the banner is not ready right after FreshAds but is ready after one
    /// more Step. So ready: false leaves every ad still loading, which the rewarded test needs.
    /// </summary>
    static void Boot(string scene = "MainMenu", Action mainMenu = null, bool ready = true)
    {
        Register(mainMenu);
        Engine.Boot(scene);
        Engine.Step();
        FreshAds();
        if (ready)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Counts matching lines rather than asking only whether one exists, which lets a test tell one
    /// interstitial shown from two.
    /// </summary>
    static int Count(string part)
    {
        return Engine.Printed.FindAll(line => line.Contains(part)).Count;
    }

    [Fact]
    public void Ads_BootInitialisesWhenReadyAndServesBannerInterstitialAndRewarded()
    {
        // Boots by hand instead of through Boot so that FreshAds can get a non-default position
        // and size.
        Register();
        Engine.Boot("MainMenu");
        Engine.Step();
        FreshAds(AdPosition.Top_Left, OBTAVEL.ADS.AdSize.Large_banner_320x100);
        Assert.False(ManagerGoogle.IsBannerReady());
        Engine.Step();
        Assert.True(ManagerGoogle.IsBannerReady() && ManagerGoogle.IsInterstitialReady() && ManagerGoogle.IsRewardedReady());

        ManagerGoogle.ShowSmallBanner();
        // The size 320x100 and TopLeft in this line come from the FreshAds arguments above, and
        // the id comes from the default provider.
        Assert.True(TestHost.Printed("[ads] Banner shown 320x100 at TopLeft (test-banner-id)"));
        // A second argument of true shows the ad even though the interval has not passed (see the
        // delay test).
        Assert.True(ManagerGoogle.ShowInterstitial(false, true));
        Assert.True(TestHost.Printed("[ads] Interstitial shown (test-interstitial-id)"));
        int success = 0, fail = 0;
        Assert.True(ManagerGoogle.TryShowRewardedVideoAd(() => success++, () => fail++, false, true));
        // The rewarded callbacks run only on the next Step; exactly one success and no failure are
        // expected.
        Engine.Step();
        Assert.Equal((1, 0), (success, fail));
        // Banner geometry is static, so it goes back to the default for the tests that follow.
        ManagerGoogle.RefreshSmallBanner(AdPosition.Bottom_Centered, OBTAVEL.ADS.AdSize.Standard_banner_320x50);
    }

    [Fact]
    public void ManagerGoogle_OneAdAtATimeLinksHideAndRestoreAndBannerSize()
    {
        PausePanel panel = null;
        Boot(mainMenu: () =>
        {
            panel = new GameObject("Pause").AddComponent<PausePanel>();
            // With external links on, pausing hides the ads, as the recorded hide requests below
            // show.
            panel.contains_external_links = true;
            panel.pannel = new GameObject("Panel", typeof(RectTransform)).GetComponent<RectTransform>();
            panel.blocker = new GameObject("Blocker");
        });
        var asked = new List<string>();
        // These handlers write every show and hide request sent through AdsInterop into asked, in
        // order.
        Action<bool> showBanner = home => asked.Add("banner"), showNative = home => asked.Add("native");
        Action hideBanner = () => asked.Add("-banner"), hideNative = () => asked.Add("-native");
        AdsInterop.OnShowBannerAd += showBanner;
        AdsInterop.OnShowNativeAd += showNative;
        AdsInterop.OnHideBannerAd += hideBanner;
        AdsInterop.OnHideNativeAd += hideNative;
        try
        {
            ManagerGoogle.ShowSmallBanner();
            Assert.Equal(new Vector2(320, 50), ManagerGoogle.GetBannerSizeInPX());
            ManagerGoogle.ShowNativeBanner();
            // Only one ad is shown at a time: showing the native banner hides the small one, so
            // the banner size reads zero.
            Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());
            Assert.True(TestHost.Printed("[ads] Banner hidden (test-banner-id)"));
            ManagerGoogle.ShowSmallBanner();
            Assert.Equal(new[] { "banner", "-banner", "native", "-native", "banner" }, asked);

            asked.Clear();
            // The expected trace: the first pause hides both ads ("-native", "-banner"), and
            // unpausing restores the banner. The second pause hides both again. ShowNativeBanner
            // while paused only hides the banner, and the native ad appears at unpause.
            PauseManager.SetPause(true);
            Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());
            PauseManager.SetPause(false);
            Assert.True(ManagerGoogle.GetBannerVisible());
            PauseManager.SetPause(true);
            ManagerGoogle.ShowNativeBanner();
            PauseManager.SetPause(false);
            Assert.Equal(new[] { "-native", "-banner", "banner", "-native", "-banner", "-banner", "native" }, asked);
            ManagerGoogle.ShowSmallBanner();
            // Once ads are disabled the size reads zero, even though the banner was just
            // requested.
            ManagerGoogle.DisableAdmob();
            Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());
        }
        finally
        {
            // The events are static, so the handlers must be removed even when an assertion fails.
            ManagerGoogle.EnableAdmob();
            AdsInterop.OnShowBannerAd -= showBanner;
            AdsInterop.OnShowNativeAd -= showNative;
            AdsInterop.OnHideBannerAd -= hideBanner;
            AdsInterop.OnHideNativeAd -= hideNative;
        }
    }

    [Fact]
    public void ManagerGoogle_InterstitialDelayForceAndRefusal()
    {
        Boot();
        int closed = 0;
        Action onClosed = () => closed++;
        ManagerGoogle.OnInterstitialClosed += onClosed;
        try
        {
            // Right after the reset, a non-forced show is refused. The refusal still raises
            // OnInterstitialClosed on the next Step.
            ManagerGoogle.ResetLastInterstitialTime();
            Assert.False(ManagerGoogle.ShowInterstitial(false));
            Engine.Step();
            Assert.Equal(1, closed);
            Engine.Run(31, 0.5f);
            Assert.True(ManagerGoogle.ShowInterstitial(false));
            Engine.Step();
            Assert.Equal(2, closed);
            Assert.Equal(1, Count("[ads] Interstitial shown"));
            Engine.Run(20, 0.5f);
            // A non-forced show is refused again because the interval has not passed since the
            // show at 1070; forcing it works.
            Assert.False(ManagerGoogle.ShowInterstitial(false));
            Assert.True(ManagerGoogle.ShowInterstitial(false, true));
            Engine.Step();
            Assert.Equal(2, Count("[ads] Interstitial shown"));
            ManagerGoogle.DisableAdmob();
            Assert.False(ManagerGoogle.ShowInterstitial(false, true));
            Engine.Step();
            // closed goes from 2 to 5: one for the refusal at 1075, one for the forced ad at 1076
            // when it closes, and one for the refusal at 1080, since with ads disabled even a
            // forced show is refused.
            Assert.Equal(5, closed);
            Assert.Equal(2, Count("[ads] Interstitial shown"));
        }
        finally
        {
            ManagerGoogle.EnableAdmob();
            ManagerGoogle.OnInterstitialClosed -= onClosed;
        }
    }

    [Fact]
    public void ManagerGoogle_RewardedNeedsReadyAndDelayThenOneCallback()
    {
        Boot(ready: false);
        int success = 0, fail = 0;
        Action ok = () => success++, ko = () => fail++;
        // The ad has not loaded yet, so even a forced show fails.
        Assert.False(ManagerGoogle.TryShowRewardedVideoAd(ok, ko, false, true));
        Engine.Step();
        Assert.True(ManagerGoogle.IsRewardedReady());
        ManagerGoogle.ResetLastRewardedTime();
        // After the reset the delay has not passed, so a non-forced show is refused.
        Assert.False(ManagerGoogle.TryShowRewardedVideoAd(ok, ko));
        Engine.Run(10, 0.5f);
        // Going offline does not stop an ad that is already loaded; it only makes the following
        // reload fail.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(ManagerGoogle.TryShowRewardedVideoAd(ok, ko));
        Engine.Step();
        Assert.Equal((1, 0), (success, fail));
        // Right after a show the delay starts again, and the offline reload leaves nothing ready.
        Assert.False(ManagerGoogle.IsRewardedDelayPassed() || ManagerGoogle.IsRewardedReady());

        // reported ready, but the reload failed offline: the close comes first, so only fail runs
        AdsInterop.RewardedEvent("Other", true);
        // Forced, so the delay that 1108 found unpassed does not block the show.
        Assert.True(ManagerGoogle.TryShowRewardedVideoAd(ok, ko, false, true));
        AdsInterop.RewardedCompleted();
        Engine.Step();
        Assert.Equal((1, 1), (success, fail));
    }

    [Fact]
    public void ManagerGoogle_DisableEnableSaveTellProvidersAndAnnounce()
    {
        Boot();
        var told = new List<bool>();
        Action<bool> onEnabled = told.Add;
        ManagerGoogle.OnAdsEnabled += onEnabled;
        try
        {
            ManagerGoogle.ShowSmallBanner();
            ManagerGoogle.DisableAdmob();
            // Disabling saves the flag in PlayerPrefs and destroys the loaded banner and
            // interstitial.
            Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
            Assert.True(TestHost.Printed("[ads] Banner destroyed (test-banner-id)"));
            Assert.True(TestHost.Printed("[ads] Interstitial destroyed (test-interstitial-id)"));
            Engine.Printed.Clear();
            ManagerGoogle.EnableAdmob();
            // The default of -1 tells a stored 0 apart from a key that is missing.
            Assert.Equal(0, PlayerPrefs.GetInt("AdmobDisabled", -1));
            Engine.Step();
            // The banner requested before disabling comes back on its own after the reload on the
            // next Step.
            Assert.True(TestHost.Printed("[ads] Banner shown 320x50 at Bottom (test-banner-id)"));
            Assert.Equal(new[] { false, true }, told);
        }
        finally
        {
            ManagerGoogle.OnAdsEnabled -= onEnabled;
        }
    }

    [Fact]
    public void AdEventsListener_ReadyFollowsLastReportPerNetwork()
    {
        Boot();
        var heard = new List<string>();
        Action<string, AdEventsListener.EventSource, bool> onEvent = (net, src, ready) => heard.Add(net + src + ready);
        AdEventsListener.OnAdEvent += onEvent;
        // Native counts as ready while any network's last report is true: A true with B false
        // gives true, A false leaves both false, and B true gives true again. OnAdEvent echoes
        // each report in order.
        AdsInterop.NativeEvent("A", true);
        AdsInterop.NativeEvent("B", false);
        Assert.True(ManagerGoogle.IsNativeReady());
        AdsInterop.NativeEvent("A", false);
        Assert.False(ManagerGoogle.IsNativeReady());
        AdsInterop.NativeEvent("B", true);
        Assert.True(ManagerGoogle.IsNativeReady());
        Assert.Equal(new[] { "ANativeTrue", "BNativeFalse", "ANativeFalse", "BNativeTrue" }, heard);
        AdEventsListener.OnAdEvent -= onEvent;
    }

    [Fact]
    public void Providers_MadeFromSettingsIdsServeInOrderAndReportToInterop()
    {
        var settings = OBTAVELSettings.settings.ads_provider_settings;
        // These ids must be in the settings before Boot, because the providers are built from them
        // when ads report ready.
        var added = new[] { new AdsProviderSetting { param = "HIGHGAD_INTERSTITIAL_ID", value = "high-inter" }, new AdsProviderSetting { param = "MIDGAD_BANNER_ID", value = "mid-banner" } };
        settings.AddRange(added);
        int shown = 0, closed = 0;
        Action onShown = () => shown++, onClosed = () => closed++;
        ManagerGoogle.OnInterstitialShown += onShown;
        ManagerGoogle.OnInterstitialClosed += onClosed;
        try
        {
            Boot();
            // The expected key order is the order in which providers registered: HighGAD comes
            // before the default GoogleAds for interstitials and MidGAD comes before it for
            // banners. Rewarded gets no extra provider.
            Assert.Equal(new[] { "HighGAD", "GoogleAds", "HomeAds" }, AdEventsListener.GetAdReady(AdEventsListener.EventSource.Interstitial).Keys);
            Assert.Equal(new[] { "MidGAD", "GoogleAds" }, AdEventsListener.GetAdReady(AdEventsListener.EventSource.Banner).Keys);
            Assert.Equal(new[] { "GoogleAds" }, AdEventsListener.GetAdReady(AdEventsListener.EventSource.Rewarded).Keys);
            ManagerGoogle.ShowSmallBanner();
            // The banner comes from the first provider in that order, so it uses mid-banner.
            Assert.True(TestHost.Printed("[ads] Banner shown 320x50 at Bottom (mid-banner)"));
            ManagerGoogle.ShowInterstitial(false, true);
            // A false first argument uses the HighGAD id; true uses the home interstitial id
            // instead.
            ManagerGoogle.ShowInterstitial(true, true);
            Assert.Equal(new[] { "[ads] Interstitial shown (high-inter)", "[ads] Interstitial shown (test-home-interstitial-id)" },
                Engine.Printed.FindAll(line => line.StartsWith("[ads] Interstitial shown")));
            Engine.Step();
            Assert.Equal((2, 2), (shown, closed));
            Assert.False(ManagerGoogle.IsDisplayedInterstitial());
        }
        finally
        {
            // Removes only the two entries added above, then rebuilds the providers from the
            // restored settings so later tests see the default set.
            settings.RemoveAll(s => Array.IndexOf(added, s) >= 0);
            FreshAds();
            Engine.Step();
            ManagerGoogle.OnInterstitialShown -= onShown;
            ManagerGoogle.OnInterstitialClosed -= onClosed;
        }
    }

    /// <summary>
    /// Turns provider events into strings. A logged message loses everything up to and including
    /// its first space and gets an "error " prefix when it is an error.
    /// </summary>
    static List<string> Watch(IAdProvider provider)
    {
        var heard = new List<string>();
        provider.OnMessageLogged += (message, error) => heard.Add((error ? "error " : "") + message.Substring(message.IndexOf(' ') + 1));
        provider.OnBannerEvent += (net, ready) => heard.Add("banner " + net + " " + ready);
        provider.OnInterstitialEvent += (net, ready) => heard.Add("interstitial " + net + " " + ready);
        provider.OnInterstitialShown += () => heard.Add("shown");
        provider.OnInterstitialClosed += () => heard.Add("closed");
        return heard;
    }

    /// <summary>
    /// Takes the ids as key/value pairs; an odd count throws at ids[i + 1].
    /// </summary>
    static void Init(IAdProvider provider, params string[] ids)
    {
        var settings = new Dictionary<string, string>();
        for (int i = 0; i < ids.Length; i += 2)
        {
            settings[ids[i]] = ids[i + 1];
        }
        provider.Init(true, true, false, false, settings);
    }

    [Fact]
    public void Provider_BannerShowsHidesMovesAndReloadsOnResize()
    {
        var provider = new MidGoogleAdsProvider();
        var heard = Watch(provider);
        // The mid provider takes only the MIDGAD id: every printed line names b, never other.
        Init(provider, "MIDGAD_BANNER_ID", "b", "GOOGLEADS_BANNER_ID", "other");
        Engine.Step();
        Assert.Contains("banner MidGAD True", heard);
        provider.ShowBannerAd(true);
        provider.RefreshBannerAd(AdPosition.Top_Right, OBTAVEL.ADS.AdSize.Standard_banner_320x50);
        provider.ShowBannerAd(false);
        // Refreshing with the same size only moves the banner; it is not reloaded.
        Assert.Equal(new[] { "[ads] Banner shown 320x50 at Bottom (b)", "[ads] Banner moved to TopRight (b)", "[ads] Banner hidden (b)" }, Engine.Printed);
        provider.ShowBannerAd(true);
        heard.Clear();
        // A new size destroys the banner and requests it again. Availability reports false at once
        // and true after the next Step, and the next show uses 320x100 at TopRight.
        provider.RefreshBannerAd(AdPosition.Top_Right, OBTAVEL.ADS.AdSize.Large_banner_320x100);
        Assert.True(TestHost.Printed("[ads] Banner destroyed (b)"));
        Engine.Step();
        provider.ShowBannerAd(true);
        Assert.Equal(new[] { "Requesting banner", "banner MidGAD False", "banner MidGAD True" }, heard.FindAll(h => h.StartsWith("banner ") || h.Contains("ing banner")));
        Assert.True(TestHost.Printed("[ads] Banner shown 320x100 at TopRight (b)"));
    }

    [Fact]
    public void Provider_RetriesAfterIntervalOnFailuresAndAtOnceAfterLoss()
    {
        var provider = new HighGoogleAdsProvider();
        var heard = Watch(provider);
        Func<int> requests = () => heard.FindAll(h => h == "Requesting interstitial").Count;
        Application.internetReachability = NetworkReachability.NotReachable;
        Init(provider, "HIGHGAD_INTERSTITIAL_ID", "i");
        // Offline, the first request fails with a network error.
        Engine.Step();
        Assert.Contains("error Interstitial failed to load with message: Network Error", heard);
        // A retry comes after about 10: there is still one request after 9.5 and two after another
        // 1. The same wait applies when the connection returns: still 2 after 9 more, 3 after 1
        // more, and then the ad loads.
        Engine.Run(9.5f, 0.5f);
        Assert.Equal(1, requests());
        Engine.Run(1f, 0.5f);
        Assert.Equal(2, requests());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(9f, 0.5f);
        Assert.Equal(2, requests());
        Engine.Run(1f, 0.5f);
        Assert.Equal(3, requests());
        Assert.Equal("interstitial HighGAD True", heard[heard.Count - 1]);
        heard.Clear();
        Assert.True(provider.ShowInterstitialAd());
        // After a show and close, the provider asks for a new ad at once, with no interval, and
        // reports not ready until the next Step loads it.
        Assert.Equal(new[] { "shown", "closed", "Requesting interstitial", "interstitial HighGAD False" }, heard.FindAll(h => !h.StartsWith("Interstitial")));
        Engine.Step();
        Assert.Equal("interstitial HighGAD True", heard[heard.Count - 1]);
    }

    [Fact]
    public void Provider_EmptyIdsLogRequestErrors()
    {
        var provider = new GoogleAdsProvider();
        var heard = Watch(provider);
        // An empty string and a null id each log a request error of their own.
        Init(provider, "GOOGLEADS_BANNER_ID", "", "GOOGLEADS_INTERSTITIAL_ID", "", "GOOGLEADS_REWARDED_ID", null);
        Assert.Equal(new[] { "error BannerRequestError empty id", "error InterstitialRequestError empty id", "error RewardedRequestError empty id" }, heard.FindAll(h => h.StartsWith("error")));
    }

    [Fact]
    public void Provider_DisableDropsLoadedAndPendingAdsAndEnableLoadsAgain()
    {
        var provider = new GoogleAdsProvider();
        Init(provider, "GOOGLEADS_BANNER_ID", "b", "GOOGLEADS_INTERSTITIAL_ID", "i");
        Engine.Step();
        Assert.True(provider.IsBannerAdAvailable() && provider.IsInterstitialAdAvailable());
        provider.DisableAds();
        // Disabling drops ads that are already loaded, so the banner is unavailable and the
        // interstitial will not show.
        Assert.False(provider.IsBannerAdAvailable() || provider.ShowInterstitialAd());

        // Enable, disable and enable in one frame still end with both ads loaded after a single
        // Step.
        provider.EnableAds();
        provider.DisableAds();
        provider.EnableAds();
        Engine.Step();
        Assert.True(provider.IsBannerAdAvailable() && provider.ShowInterstitialAd());
    }

    static void Near(float x, float y, Vector2 v)
    {
        // Compares each axis within 1e-3 and puts the actual vector in the failure message.
        Assert.True(Math.Abs(v.x - x) < 1e-3f && Math.Abs(v.y - y) < 1e-3f, v.x + ", " + v.y);
    }

    [Fact]
    public void BannerCollider_CoversShownBannerAndShrinksWhenHidden()
    {
        BoxCollider2D box = null;
        Boot(mainMenu: () => box = new GameObject("Blocker").AddComponent<BannerPannelCollider>().GetComponent<BoxCollider2D>());
        // The expected sizes are built from banner pixels times k, that is 10 units over 720
        // pixels.
        const float k = 10f / 720f;
        Near(0, 0, box.size);
        ManagerGoogle.ShowSmallBanner();
        // A 320x50 banner gives a collider of 330x60 pixels. The offset of 25 is half the 50-pixel
        // height, measured upward from a position at y = -5.
        Near(330 * k, 60 * k, box.size);
        Near(0, 25 * k, box.offset);
        Near(0, -5, box.transform.position);
        ManagerGoogle.HideSmallBanner();
        Near(0, 0, box.size);
    }

    [Fact]
    public void BannerCollider_FollowsRefreshAndAdsToggle()
    {
        BoxCollider2D box = null;
        Boot(mainMenu: () => box = new GameObject("Blocker").AddComponent<BannerPannelCollider>().GetComponent<BoxCollider2D>());
        const float k = 10f / 720f;
        ManagerGoogle.ShowSmallBanner();
        try
        {
            ManagerGoogle.RefreshSmallBanner(AdPosition.Top_Right, OBTAVEL.ADS.AdSize.Large_banner_320x100);
            // A 320x100 banner at TopRight gives 340x120. The offset (-160, -50) is half the
            // banner width to the left and half its height down from a position at (640k, 5).
            Near(340 * k, 120 * k, box.size);
            Near(-160 * k, -50 * k, box.offset);
            Near(640 * k, 5, box.transform.position);
            ManagerGoogle.DisableAdmob();
            // Disabling ads shrinks the collider to zero, and enabling them gives back the
            // previous size.
            Near(0, 0, box.size);
            ManagerGoogle.EnableAdmob();
            Near(340 * k, 120 * k, box.size);
        }
        finally
        {
            ManagerGoogle.EnableAdmob();
            ManagerGoogle.RefreshSmallBanner(AdPosition.Bottom_Centered, OBTAVEL.ADS.AdSize.Standard_banner_320x50);
        }
    }

    [Fact]
    public void AdSize_EqualityConversionsAndPixels()
    {
        var standard = new OBTAVEL.ADS.AdSize(320, 50);
        OBTAVEL.ADS.AdSize none = null;
        // AdSize compares by value: a new 320x50 equals the predefined one and shares its hash.
        // The == operator handles null on either side, and Equals with null or with a Vector2 is
        // false.
        Assert.True(standard == OBTAVEL.ADS.AdSize.Standard_banner_320x50 && standard.Equals(OBTAVEL.ADS.AdSize.Standard_banner_320x50));
        Assert.Equal(OBTAVEL.ADS.AdSize.Standard_banner_320x50.GetHashCode(), standard.GetHashCode());
        Assert.True(standard != OBTAVEL.ADS.AdSize.Large_banner_320x100 && standard != none && none == null);
        Assert.False(standard.Equals(null) || standard.Equals(new Vector2(320, 50)));

        // A 1x1 size converts to a smart banner in the Google Mobile Ads type.
        Assert.True(((GAd.AdSize)new OBTAVEL.ADS.AdSize(1, 1)).IsSmartBanner);
        Assert.Equal("320x100", ((GAd.AdSize)OBTAVEL.ADS.AdSize.Large_banner_320x100).ToString());
        Assert.Equal(AdmobAd.BannerAdType.Tablets_IAB_LeaderBoard_728x90, (AdmobAd.BannerAdType)OBTAVEL.ADS.AdSize.IAB_leaderboard_728x90);
        Assert.Equal(AdmobAd.BannerAdType.Universal_SmartBanner, (AdmobAd.BannerAdType)OBTAVEL.ADS.AdSize.Smart_banner);
        // Sizes with no matching banner type, and null, fall back to Universal_Banner_320x50 in
        // both enum conversions.
        Assert.Equal(AdmobAd.BannerAdType.Universal_Banner_320x50, (AdmobAd.BannerAdType)OBTAVEL.ADS.AdSize.Native_banner_minimal_320x80);
        Assert.Equal(AdmobAd.BannerAdType.Universal_Banner_320x50, (AdmobAd.BannerAdType)none);
        Assert.Equal(AdmobAdAgent.BannerAdType.Tablets_IAB_FullSize_468x60, (AdmobAdAgent.BannerAdType)OBTAVEL.ADS.AdSize.IAB_fullsize_banner_468x60);
        Assert.Equal(AdmobAdAgent.BannerAdType.Tablets_IAB_SkyScraper_160x600, (AdmobAdAgent.BannerAdType)OBTAVEL.ADS.AdSize.IAB_SkyScraper_160x600);
        Assert.Equal(AdmobAdAgent.BannerAdType.Universal_Banner_320x50, (AdmobAdAgent.BannerAdType)OBTAVEL.ADS.AdSize.Large_banner_320x100);

        Assert.Equal(new Vector2(300, 250), OBTAVEL.ADS.AdSize.ConvertToPixels(OBTAVEL.ADS.AdSize.IAB_medium_rectangle_300x250));
        Assert.Equal(Vector2.zero, OBTAVEL.ADS.AdSize.ConvertToPixels(none));
    }

    [Fact]
    public void AdUtils_NearestAspectEntryAndCorners()
    {
        var banner = OBTAVEL.ADS.AdSize.Standard_banner_320x50;
        // The result does not depend on orientation (1920x1080 and 1080x1920 give the same size)
        // and keeps the 320:50 ratio. For example, 1056/320 = 3.3 = 165/50, and 1020/320 = 3.1875
        // = 159.375/50.
        Near(1056, 165, banner.GetAdSizeForScreen(1920, 1080));
        Near(1056, 165, banner.GetAdSizeForScreen(1080, 1920));
        Near(1020, 159.375f, banner.GetAdSizeForScreen(1700, 1000));
        Near(640, 100, banner.GetAdSizeForScreen(1280, 634));
        Near(640, 100, banner.GetAdSizeForScreen(2048, 2048));
        Near(1584, 247.5f, banner.GetAdSizeForScreen(3330, 1110));
        Near(1280, 60, OBTAVEL.ADS.AdSize.Smart_banner.GetAdSizeForScreen(800, 480));

        // The expected corners match a 1280x720 screen: right x = 1280 - 320 = 960, centred x =
        // 960 / 2 = 480, bottom y = 720 - 50 = 670 and middle y = 335. Undefined gives the origin.
        var px = new Vector2(320, 50);
        var corners = new Dictionary<AdPosition, Vector2>
        {
            { AdPosition.Top_Centered, new Vector2(480, 0) }, { AdPosition.Top_Left, Vector2.zero }, { AdPosition.Top_Right, new Vector2(960, 0) },
            { AdPosition.Bottom_Centered, new Vector2(480, 670) }, { AdPosition.Bottom_Left, new Vector2(0, 670) }, { AdPosition.Bottom_Right, new Vector2(960, 670) },
            { AdPosition.Middle_Centered, new Vector2(480, 335) }, { AdPosition.Middle_Left, new Vector2(0, 335) }, { AdPosition.Middle_Right, new Vector2(960, 335) },
            { AdPosition.Undefined, Vector2.zero },
        };
        foreach (var corner in corners)
        {
            Assert.Equal(corner.Value, corner.Key.GetBannerTopLeftCorner(px));
        }
    }

    [Fact]
    public void HomeAds_LeavingFinalGoesToHomeAdsBoxThenShowsHomeInterstitial()
    {
        Boot("Final");
        // the first timed redirect of the process ends timed ones; this test needs it fresh
        typeof(HomeAdsBaseOffer).GetField("timeNextShow", Statics).SetValue(null, 0f);
        // The offer is not forced here, so only the timed redirect can send this scene switch to
        // HomeADSBox.
        OffersManager.Find<HomeAdsOffer>().is_force_show = false;
        SceneLoader.SwitchToScene(Scenes.MainMenu);
        // The first switch from Final loads HomeADSBox in place of MainMenu.
        Engine.Run(3);
        Assert.True(TestHost.Printed("[scene] Loaded HomeADSBox") && !TestHost.Printed("[scene] Loaded MainMenu"));
        // The second switch shows the home interstitial and then reaches MainMenu.
        SceneLoader.SwitchToScene(Scenes.MainMenu);
        Engine.Run(3);
        Assert.True(TestHost.Printed("[ads] Interstitial shown (test-home-interstitial-id)"));
        Assert.True(TestHost.Printed("[scene] Loaded MainMenu"));
    }

    [Fact]
    public void HomeAds_ConditionsForcedOfferAndHomeInterstitialReady()
    {
        Boot();
        var offer = OffersManager.Find<HomeAdsOffer>();
        offer.is_force_show = false;
        // Without forcing, the offer is skipped. After ForceShowNextScene it is still skipped
        // offline, with ads disabled, with the session skip flag set, and on iPhone.
        Assert.Equal(OfferReply.Skipped, OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0));
        HomeAdsBaseOffer.ForceShowNextScene();
        // Forcing keeps the same offer instance rather than making a new one.
        Assert.Same(offer, OffersManager.Find<HomeAdsOffer>());
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal(OfferReply.Skipped, OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ManagerGoogle.DisableAdmob();
        Assert.Equal(OfferReply.Skipped, OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0));
        ManagerGoogle.EnableAdmob();
        Engine.Step();
        HomeAdsBaseOffer.isSkipInterOnSessin = true;
        var skipped = OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0);
        // The flag is reset before the assertion so that a failure cannot leave it set for other
        // tests.
        HomeAdsBaseOffer.isSkipInterOnSessin = false;
        Assert.Equal(OfferReply.Skipped, skipped);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal(OfferReply.Skipped, OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0));
        Application.platform = RuntimePlatform.WindowsEditor;

        // Once every condition holds, the first check sends the loader to HomeADSBox without an
        // ad. The check from HomeADSBox shows the home interstitial and clears the force flag.
        Assert.Equal(OfferReply.ShownNoAds, OffersManager.CheckOffers(Scenes.MainMenu, Scenes.Scene0));
        Assert.Equal(Scenes.HomeADSBox, SceneLoader.GetTargetScene());
        Assert.Equal(OfferReply.ShowWithAds, OffersManager.CheckOffers(Scenes.HomeADSBox, Scenes.Scene0));
        Assert.False(offer.is_force_show);
        Assert.True(TestHost.Printed("[ads] Interstitial shown (test-home-interstitial-id)"));

        Assert.True(HomeAdsBaseOffer.isHomeInterstitialReady);
        // Outside the editor the home interstitial is not ready until a Step has passed, and
        // clearing the interstitial readiness makes it not ready again.
        Application.isEditor = false;
        Assert.False(HomeAdsBaseOffer.isHomeInterstitialReady);
        Engine.Step();
        Assert.True(HomeAdsBaseOffer.isHomeInterstitialReady);
        AdEventsListener.GetAdReady(AdEventsListener.EventSource.Interstitial).Clear();
        Assert.False(HomeAdsBaseOffer.isHomeInterstitialReady);
    }

    [Fact]
    public void PurchaseButton_UnpaidKeepsAdsPaidTurnsThemOffAndHidesButton()
    {
        PurchaseAdsButton button = null;
        Boot(mainMenu: () => button = new GameObject("NoAds", typeof(RectTransform)).AddComponent<PurchaseAdsButton>());
        try
        {
            Assert.True(button.gameObject.activeSelf);
            // Clicking while unpaid goes to the store, but ads stay on and the button stays
            // visible.
            button.GetComponent<Button>().onClick.Invoke();
            Assert.True(TestHost.Printed("[store] Purchase sku_admob: unpaid"));
            Assert.True(ManagerGoogle.IsAdmobEnabled() && button.gameObject.activeSelf);
            Store.StoreService.SetPaid(BillingManager.GetProduct(Products.SKU_ADMOB).id);
            // Once the product is paid, a click turns ads off, hides the button and saves the
            // flag; enabling ads again shows the button.
            button.GetComponent<Button>().onClick.Invoke();
            Assert.False(ManagerGoogle.IsAdmobEnabled() || button.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
            ManagerGoogle.EnableAdmob();
            Assert.True(button.gameObject.activeSelf);
        }
        finally
        {
            ManagerGoogle.EnableAdmob();
        }
    }

    [Fact]
    public void PurchaseButton_HiddenWhenSavedPurchaseOrOffPlatform()
    {
        PurchaseAdsButton button = null;
        // The flag is saved before boot, so ads start disabled and the button starts hidden.
        PlayerPrefs.SetInt("AdmobDisabled", 1);
        try
        {
            Boot(mainMenu: () => button = new GameObject("NoAds", typeof(RectTransform)).AddComponent<PurchaseAdsButton>());
            Assert.False(ManagerGoogle.IsAdmobEnabled());
            Assert.False(button.gameObject.activeSelf);
            ManagerGoogle.EnableAdmob();
            TestHost.Fresh();
            // On the second boot, outside the editor, the button is hidden, and clicking it
            // reaches no store.
            Application.isEditor = false;
            Boot(mainMenu: () => button = new GameObject("NoAds", typeof(RectTransform)).AddComponent<PurchaseAdsButton>());
            Assert.False(button.gameObject.activeSelf);
            button.GetComponent<Button>().onClick.Invoke();
            Assert.False(TestHost.Printed("[store]"));
            // Products.Empty is logged as an unknown product.
            BillingManager.Purchase(Products.Empty);
            Assert.True(TestHost.Printed("[error] BillingManager: unknown product Empty"));
        }
        finally
        {
            ManagerGoogle.EnableAdmob();
        }
    }

    [Fact]
    public void Analytics_ScreenReachesBothServices()
    {
        AnalyticsManager.LogEvent(AnalyticsEvents.LogScreen, "MainMenu");
        // A single screen event prints exactly these two lines, Google Analytics first and then
        // the other service.
        Assert.Equal(new[] { "[analytics] GoogleAnalytics screen MainMenu", "[analytics] event LogScreen {screen=MainMenu}" }, Engine.Printed);
    }

    [Fact]
    public void Analytics_EachKindMappedClicksAndErrorsDroppedLevelParamsParsed()
    {
        var settings = OBTAVELSettings.settings;
        settings.analytics_manager_debug = true;
        try
        {
            // BannerClicked and HomeAdsError print nothing, which is why the expected list starts
            // at StartApplication.
            AnalyticsManager.LogEvent(AnalyticsEvents.BannerClicked, "x");
            AnalyticsManager.LogEvent(AnalyticsEvents.HomeAdsError, "x");
            AnalyticsManager.LogEvent(AnalyticsEvents.StartApplication);
            // OpenPub logs as Promo with "MoreGames" plus the platform; OpenPromo uses "OpenURL"
            // plus the platform.
            AnalyticsManager.LogEvent(AnalyticsEvents.OpenPub, "pub");
            AnalyticsManager.LogEvent(AnalyticsEvents.OpenPromo, "promo");
            AnalyticsManager.LogEvent(AnalyticsEvents.Custom, "hello");
            // With no message, Google Analytics logs a "not enough args" error, while the other
            // service still logs an empty message.
            AnalyticsManager.LogEvent(AnalyticsEvents.Custom);
            // Of the pairs, score:120 and time:35.5 are typed as float and who:bob as string. bad
            // (no colon), :x (empty key) and y: (empty value) are dropped.
            AnalyticsManager.LogEvent(AnalyticsEvents.LevelComplete, "score:120;time:35.5;who:bob;bad;:x;y:");
            Assert.Equal(new[]
            {
                "[analytics] GoogleAnalytics event StartApplication/StartApplication/ 0", "[analytics] event StartApplication {}",
                "[analytics] GoogleAnalytics event Promo/OpenURL WindowsEditor: MoreGames/ 0", "[analytics] event Promo {MoreGames WindowsEditor=pub}",
                "[analytics] GoogleAnalytics event Promo/OpenURL WindowsEditor: promo/ 0", "[analytics] event Promo {OpenURL WindowsEditor=promo}",
                "[analytics] GoogleAnalytics event Custom/hello/ 0", "[analytics] event Custom {message=hello}",
                "[error] AnalyticsManager :: LogGoogleAnalyticsEvent : not enough args", "[analytics] event Custom {message=}",
                "[analytics] GoogleAnalytics event LevelComplete/score:120;time:35.5;who:bob;bad;:x;y:/ 0",
                "[log] AnalyticsManager :: LevelComplete param score is float", "[log] AnalyticsManager :: LevelComplete param time is float",
                "[log] AnalyticsManager :: LevelComplete param who is string", "[analytics] event LevelComplete {score=120, time=35.5, who=bob}",
            }, Engine.Printed.FindAll(line => !line.Contains("LogEvent (")));
        }
        finally
        {
            // The settings object is shared, so the debug flag is turned back off even when an
            // assertion fails.
            settings.analytics_manager_debug = false;
        }
    }
}

/*
 * Wraps the ad interop layer in one static facade. Every show call is gated on a saved ads-on
 * flag, on per-type cooldowns and on whether the external-links overlay is up. AwakeStatic
 * subscribes to interop and overlay events first. It then runs Init at once if ads are already
 * ready; otherwise Init runs later from OnAdsReady. Banner and native visibility record what the
 * game wants rather than what is on screen, so the overlay can hide ads and the same ad comes back
 * when it closes. Rewarded callbacks wait in static fields until the interop reports completion or
 * closure.
 */
using OBTAVEL;
using System;
using UnityEngine;
using ADS = OBTAVEL.ADS;

public static class ManagerGoogle
{
	/// <summary>
	/// Time.time of the last displayed-and-closed ad. Starting at 0 means the first one is allowed
	/// once Time.time reaches the configured delay.
	/// </summary>
	private static float last_interstitial_time = 0;
	private static float last_rewarded_time     = 0;
	
	/// <summary>
	/// Set only after ShowRewarded accepts a show. Whichever of RewardedComplete or RewardedClosed
	/// fires first runs its own callback and clears the other, so at most one of the pair runs per
	/// show.
	/// </summary>
	private static Action on_rewarded_successful;
	private static Action on_rewarded_fail;

	/// <summary>
	/// Remembered home-ads choice, so ExternalLinkPresent can reshow the same kind of ad after the
	/// overlay closes.
	/// </summary>
	private static bool banner_use_home_ads     = false;
	private static bool native_use_home_ads     = false;

	/// <summary>
	/// While true, show calls record the wanted visibility but put nothing on screen.
	/// </summary>
	private static bool external_link_present   = false;

	private static bool banner_visible          = false;
	private static bool native_visible          = false;

	/// <summary>
	/// Defaults to on; Init overwrites it from PlayerPrefs in the editor and on mobile.
	/// </summary>
	private static bool ads_enabled             = true;

	/// <summary>
	/// Layout pushed by Init and updated by the Refresh methods, even while ads are off, so a later
	/// enable uses it.
	/// </summary>
	private static OBTAVEL.ADS.AdPosition banner_pos      = OBTAVEL.ADS.AdPosition.Bottom_Centered;
	private static OBTAVEL.ADS.AdPosition native_pos      = OBTAVEL.ADS.AdPosition.Bottom_Centered;
	private static OBTAVEL.ADS.AdSize banner_size         = OBTAVEL.ADS.AdSize.Standard_banner_320x50;
	private static OBTAVEL.ADS.AdSize native_size         = OBTAVEL.ADS.AdSize.Native_banner_minimal_320x80;
			
	public static event Action<bool> OnAdsEnabled;
	public static event Action       OnInterstitialShown    { add { ADS.AdsInterop.OnInterstitialShown     += value; } remove { ADS.AdsInterop.OnInterstitialShown     -= value; } }
	public static event Action       OnInterstitialClosed   { add { ADS.AdsInterop.OnInterstitialClosed    += value; } remove { ADS.AdsInterop.OnInterstitialClosed    -= value; } }
	public static event Action       OnRewardedShown        { add { ADS.AdsInterop.OnRewardedShown         += value; } remove { ADS.AdsInterop.OnRewardedShown         -= value; } }
	public static event Action       OnRewardedClosed       { add { ADS.AdsInterop.OnRewardedClosed        += value; } remove { ADS.AdsInterop.OnRewardedClosed        -= value; } }
	public static event Action       OnRewardedComplete     { add { ADS.AdsInterop.OnRewardedCompleted     += value; } remove { ADS.AdsInterop.OnRewardedCompleted     -= value; } }

	/// <summary>
	/// Read from the shared settings on every access, so a changed delay applies to the next check.
	/// </summary>
	private static float interstitial_time { get { return OBTAVELSettings.settings.ads_interstitial_delay;     } }
	private static float rewarded_time     { get { return OBTAVELSettings.settings.ads_rewarded_vidoe_delay;  } }

	private static readonly bool children_tagged  = true;
	private static readonly bool for_families     = false;
	private static readonly bool non_personalized = false;
	private static readonly bool single_ad_mode   = true;

	/// <summary>
	/// PlayerPrefs key: absent or 0 means ads on, 1 means ads off, as written by SetAdsEnabled.
	/// </summary>
	private static readonly string purchased_data_pref = "AdmobDisabled";

	[AwakeStatic]
	public static void AwakeStatic()
	{
		AwakeStaticAttribute.Done(typeof(ManagerGoogle));

		Subscribe();

		// Subscribe runs first so that, when ads are not ready yet, the OnAdsReady handler is in
		// place to run Init later.
		if (ADS.AdsInterop.ads_ready)
		{
			Init();
		}
	}

	private static void Init()
	{
		LogMessage("Initializing");

		// The saved purchase flag is read only in the editor and on mobile. A missing key counts
		// as 0, meaning ads on. It is announced, as objects started before Init read ads as on.
		if (Application.isEditor || Application.isMobilePlatform)
		{
			ads_enabled = PlayerPrefs.GetInt(purchased_data_pref, 0) == 0;
			if (OnAdsEnabled != null) OnAdsEnabled(ads_enabled);
		}

		// The interop starts with the flag just read, so a saved purchase keeps ads off from the
		// start.
		ADS.AdsInterop.InitialiseAds(IsAdmobEnabled(), children_tagged, for_families, non_personalized);

		RefreshSmallBanner(banner_pos, banner_size);
		RefreshNativeBanner(native_pos, native_size);
	}

	private static void LogMessage(string message)
	{
		if (OBTAVELSettings.settings.manager_google_debug)
		{
			Debug.Log("ManagerGoogle: " + message);
		}
	}

	private static void Subscribe()
	{
		ADS.AdsInterop.OnAdsReady += Init;
		ADS.AdsInterop.OnInterstitialClosed += InterstitialClosed;
		ADS.AdsInterop.OnRewardedClosed += RewardedClosed;
		ADS.AdsInterop.OnRewardedCompleted += RewardedComplete;
		
		ExternalLinksManager.OnExternalLinksVisible += ExternalLinkPresent;
	}

	/// <summary>
	/// While the overlay is up, both ads are hidden with save_state false, keeping the wanted
	/// visibility. When it closes, native is reshown if wanted, else the small banner, never both.
	/// </summary>
	private static void ExternalLinkPresent(bool param)
	{
		external_link_present = param;

		if (param)
		{
			HideNativeBanner(false);
			HideSmallBanner(false);
		}
		else
		{
			if (native_visible)
			{
				ShowNativeBanner(native_use_home_ads);
			}
			else
			if (banner_visible)
			{
				ShowSmallBanner(banner_use_home_ads);
			}
		}
	}

	private static void InterstitialClosed()
	{
		LogMessage("InterstitialClosed");

		// A close without a display leaves the cooldown untouched.
		if (ADS.AdsInterop.interstitial_shown)
		{
			ResetLastInterstitialTime();
		}
	}

	private static void RewardedComplete()
	{
		LogMessage("RewardedVideoComplete");

		if (on_rewarded_successful != null)
		{
			on_rewarded_successful();
			on_rewarded_successful = null;
		}

		// Completion means the later close must not also run the fail callback.
		on_rewarded_fail = null;
	}

	private static void RewardedClosed()
	{
		LogMessage("RewardedVideoClosed");

		if (ADS.AdsInterop.rewarded_shown)	
		{
			ResetLastRewardedTime();
		}

		if (on_rewarded_fail != null)
		{
			on_rewarded_fail();
			on_rewarded_fail = null;
		}

		// A close that comes first drops the success callback, so a late completion grants
		// nothing.
		on_rewarded_successful = null;
	}

	/// <summary>
	/// save writes 0 for on and 1 for off, then asks NextFrameCall to save prefs. announce switches
	/// the interop and raises OnAdsEnabled. The public Enable/Disable calls use both.
	/// </summary>
	private static void SetAdsEnabled(bool param, bool save = true, bool announce = true)
	{
		ads_enabled = param;
		
		if (save)
		{
			PlayerPrefs.SetInt(purchased_data_pref, ads_enabled == true ? 0 : 1);
			NextFrameCall.SavePrefs();
		}
		
		if (announce)
		{
			if (ads_enabled == true) ADS.AdsInterop.EnableAds(); else ADS.AdsInterop.DisableAds();
			
			if (OnAdsEnabled != null) OnAdsEnabled(ads_enabled);
		}
	}

	public static bool GetBannerVisible()
	{
		return banner_visible && !external_link_present;
	}

	public static void DisableAdmob()
	{
		SetAdsEnabled(false);
	}

	public static void EnableAdmob()
	{
		SetAdsEnabled(true);
	}

	public static Vector2 GetBannerSizeInPX()
	{
		// Zero when no banner is on screen or ads are off, so layout code can reserve exactly this
		// much space.
		if (GetBannerVisible() && IsAdmobEnabled())
		{
			return ADS.AdSize.ConvertToPixels(banner_size);
		}

		return Vector2.zero;
	}

	public static ADS.AdSize GetAdSize()
	{
		return banner_size;
	}

	public static OBTAVEL.ADS.AdPosition GetAdPos()
	{
		return banner_pos;
	}

	public static ADS.AdSize GetNativeSize()
	{
		return native_size;
	}

	public static OBTAVEL.ADS.AdPosition GetNativePos()
	{
		return native_pos;
	}

	[Obsolete ("Now this setting open in OBTAVEL Settings Windows - ADS", true)]
	public static void SetInterstitialInterval(float val) {}

	[Obsolete ("Now this setting open in OBTAVEL Settings Windows - ADS", true)]
	static void UpdateRewardedTime(float val) {}

	public static void ResetLastInterstitialTime()
	{ 
		last_interstitial_time = Time.time;
	}

	public static void ResetLastRewardedTime()
	{
		last_rewarded_time = Time.time;
	}

	public static bool IsAdmobEnabled()
	{
		return ads_enabled;
	}

	private static bool GetSrcReady(ADS.AdEventsListener.EventSource src)
	{
		return ADS.AdEventsListener.GetSrcReady(src);
	}

	public static bool IsBannerReady()
	{
		return GetSrcReady(ADS.AdEventsListener.EventSource.Banner);
	}

	/// <summary>
	/// With save_state false, only the on-screen banner is hidden; banner_visible keeps the wanted
	/// state so it can be restored.
	/// </summary>
	public static void HideSmallBanner(bool save_state = true)
	{
		LogMessage("Hide banner");

		if (save_state)
		{
			banner_visible = false;
		}

		ADS.AdsInterop.HideBannerAd();
	}

	/// <summary>
	/// The native banner is hidden first so only one ad shows. banner_visible is set even under the
	/// overlay, so the banner appears once the overlay closes. A defined ad_pos moves the banner
	/// before showing; Undefined keeps the current position.
	/// </summary>
	public static void ShowSmallBanner(bool show_home_ads = false, ADS.AdPosition ad_pos = ADS.AdPosition.Undefined)
	{
		banner_use_home_ads = show_home_ads;

		if (native_visible)
		{
			LogMessage("Single Ad Mode: Hiding NativeBanner");
			HideNativeBanner();
		}

		if (IsAdmobEnabled())
		{
			banner_visible = true;

			if (!external_link_present)
			{
				LogMessage("Show banner, external_link_present = " + external_link_present);

				if (ad_pos != ADS.AdPosition.Undefined)
				{
					RefreshSmallBanner(ad_pos, banner_size);
				}

				ADS.AdsInterop.ShowBannerAd(show_home_ads);
			}
		}
	}

	public static void RefreshSmallBanner(ADS.AdPosition ad_pos, ADS.AdSize ad_size)
	{
		banner_pos = ad_pos;
		banner_size = ad_size;

		if (IsAdmobEnabled())
		{
			ADS.AdsInterop.RefreshBannerAd(banner_pos, banner_size);
		}
	}

	public static bool IsNativeReady()
	{
		return GetSrcReady(ADS.AdEventsListener.EventSource.Native);
	}

	public static void HideNativeBanner(bool save_state = true)
	{
		LogMessage("Hide native");

		if (save_state)
		{
			native_visible = false;
		}
		
		ADS.AdsInterop.HideNativeAd();
	}

	/// <summary>
	/// Mirrors ShowSmallBanner but takes no position; the native layout comes only from
	/// RefreshNativeBanner.
	/// </summary>
	public static void ShowNativeBanner(bool show_home_ads = false)
	{
		native_use_home_ads = show_home_ads;

		if (banner_visible) 
		{
			LogMessage("Single Ad Mode: Hiding SmallBanner");
			HideSmallBanner(true);
		}

		if (IsAdmobEnabled())
		{
			native_visible = true;

			if (!external_link_present)
			{
				LogMessage("Show native");
				ADS.AdsInterop.ShowNativeAd(show_home_ads);
			}
		}
	}

	public static void RefreshNativeBanner(ADS.AdPosition ad_pos, ADS.AdSize ad_size)
	{
		native_pos = ad_pos;
		native_size = ad_size;

		if (IsAdmobEnabled())
		{
			ADS.AdsInterop.RefreshNativeAd(native_pos, native_size);
		}
	}

	public static bool IsInterstitialReady()
	{
		return GetSrcReady(ADS.AdEventsListener.EventSource.Interstitial);
	}

	public static bool IsInterDelayPassed()
	{
		// Example: with a 30 second delay and the last close at Time.time 100, this turns true at
		// 130.
		return (Time.time - last_interstitial_time) >= interstitial_time;
	}

	public static void ShowInterstitial()
	{
		ShowInterstitial(false, false);
	}

	/// <summary>
	/// force_show skips the cooldown but not the ads-off check. Whenever nothing is displayed (ads
	/// off, cooldown or a refused show), ADS.AdsInterop.InterstitialClosed is called before
	/// returning false.
	/// </summary>
	public static bool ShowInterstitial(bool show_home_ads, bool force_show = false)
	{
		if (IsAdmobEnabled())
		{
			if (force_show || IsInterDelayPassed())
			{
				LogMessage("Show interstitial show_home_ads=" + show_home_ads);

				if (ADS.AdsInterop.ShowInterstitialAd(show_home_ads))
				{
					return true;
				}
			}
			else
			{
				LogMessage("It not time to show interstitial, now=" + Time.time + " last=" + last_interstitial_time);
			}
		}

		ADS.AdsInterop.InterstitialClosed();

		return false;
	}

	[Obsolete ("Renamed to ShowInterstitial")]
	public static void ShowFullscreenBanner(bool show_home_ads = false, bool force_show = false)
	{
		ShowInterstitial(show_home_ads, force_show);
	}

	public static bool IsDisplayedInterstitial()
	{
		return ADS.AdsInterop.interstitial_shown;
	}

	public static bool IsRewardedReady()
	{
		return GetSrcReady(ADS.AdEventsListener.EventSource.Rewarded);
	}

	public static bool IsRewardedDelayPassed()
	{
		return (Time.time - last_rewarded_time) >= rewarded_time;
	}

	/// <summary>
	/// Checks neither readiness nor stores callbacks, unlike TryShowRewardedVideoAd.
	/// </summary>
	public static void ShowRewardedVideoAd(bool show_home_ads = false, bool ignore_delay = false)
	{
		if (ignore_delay || IsRewardedDelayPassed())
		{
			ADS.AdsInterop.ShowRewarded(show_home_ads);
		}
	}

	/// <summary>
	/// Needs a ready rewarded source, a passed delay unless ignored, and an accepted show. On
	/// false, neither callback is stored or called.
	/// </summary>
	public static bool TryShowRewardedVideoAd(Action successful, Action fail, bool show_home_ads = false, bool ignore_delay = false)
	{
		if (IsRewardedReady())
		{
			if (ignore_delay || IsRewardedDelayPassed())
			{
				if (ADS.AdsInterop.ShowRewarded(show_home_ads))
				{
					// += chains onto any callbacks still pending from an earlier show.
					on_rewarded_successful += successful;
					on_rewarded_fail += fail;
					return true;
				}
			}
		}

		return false;
	}

	public static bool IsDisplayedRewardedVideo()
	{
		return ADS.AdsInterop.rewarded_shown;
	}
}

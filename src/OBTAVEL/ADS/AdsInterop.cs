/*
 * Static event hub between game code and ad-provider code. Game code calls the Settings methods,
 * and each one raises its event only if something is subscribed; ShowInterstitialAd and
 * ShowRewarded also report whether a subscriber existed. The provider side calls the Trigger
 * methods. The lifecycle triggers are queued on UnityMainThreadDispatcher, so their flags and
 * events change on the main thread. The per-network availability triggers raise their events at
 * once, on the caller's thread. The public flags ads_ready, interstitial_shown and rewarded_shown
 * record the last lifecycle state seen.
 */
using UnityEngine;
using System;

namespace OBTAVEL.ADS
{
    public static class AdsInterop
    {
        #region Settings
        /// <summary>
        /// Arguments are passed in order: ads enabled, child-directed tag, families flag,
        /// non-personalized flag.
        /// </summary>
        public static event Action<bool, bool, bool, bool> OnInitialiseAds = null;
        public static event Action<bool> OnShowInterstitialAd = null;
        public static event Action<bool> OnShowRewarded = null;
        public static event Action<bool> OnShowBannerAd = null;
        public static event Action<bool> OnShowNativeAd = null;
        public static event Action OnHideBannerAd = null;
        public static event Action OnHideNativeAd = null;
        public static event Action<AdPosition, AdSize> OnRefreshBannerAd = null;
        public static event Action<AdPosition, AdSize> OnRefreshNativeAd = null;
        public static event Action OnDisableAds = null;
        public static event Action OnEnableAds = null;

        public static void InitialiseAds(bool ads_enabled, bool children_tagged, bool for_families, bool non_personalized)
        {
            if (OnInitialiseAds != null) OnInitialiseAds(ads_enabled, children_tagged, for_families, non_personalized);
        }
        public static void ShowBannerAd(bool show_home_ads = false)
        {
            if (OnShowBannerAd != null) OnShowBannerAd(show_home_ads);
        }
        public static void HideBannerAd()
        {
            if (OnHideBannerAd != null) OnHideBannerAd();
        }
        public static void RefreshBannerAd(AdPosition ad_pos, AdSize ad_size)
        {
            if (OnRefreshBannerAd != null) OnRefreshBannerAd(ad_pos, ad_size);
        }
        public static void ShowNativeAd(bool show_home_ads = false)
        {
            if (OnShowNativeAd != null) OnShowNativeAd(show_home_ads);
        }
        public static void HideNativeAd()
        {
            if (OnHideNativeAd != null) OnHideNativeAd();
        }
        public static void RefreshNativeAd(AdPosition ad_pos, AdSize ad_size)
        {
            if (OnRefreshNativeAd != null) OnRefreshNativeAd(ad_pos, ad_size);
        }
        /// <summary>
        /// True only means a handler received the request, not that an ad was actually shown.
        /// </summary>
        public static bool ShowInterstitialAd(bool show_home_ads = false)
        {
            if (OnShowInterstitialAd != null)
            {
                OnShowInterstitialAd(show_home_ads);
                return true;
            }
            return false;
        }
        public static bool ShowRewarded(bool show_home_ads = false)
        {
            if (OnShowRewarded != null)
            {
                OnShowRewarded(show_home_ads);
                return true;
            }
            return false;
        }
        public static void DisableAds()
        {
            if (OnDisableAds != null) OnDisableAds();
        }
        public static void EnableAds()
        {
            if (OnEnableAds != null) OnEnableAds();
        }
        #endregion

        #region Triggers
        public static event Action OnAdsReady = null;
        public static event Action OnInterstitialShown = null;
        public static event Action OnInterstitialClosed = null;
        public static event Action OnRewardedShown = null;
        public static event Action OnRewardedCompleted = null;
        public static event Action OnRewardedClosed = null;
        public static event Action<string, bool> OnBannerEvent = null;
        public static event Action<string, bool> OnInterstitialEvent = null;
        public static event Action<string, bool> OnRewardedEvent = null;
        public static event Action<string, bool> OnNativeEvent = null;

        public static void AdsReady()
        {
            // The flag and event change later, when the dispatcher runs the queued call, so
            // reading ads_ready straight after AdsReady may still give false.
            UnityMainThreadDispatcher.Enqueue(AdsReadyMainThread);
        }
        static void AdsReadyMainThread()
        {
            ads_ready = true;
            if (OnAdsReady != null) OnAdsReady();
        }

        /// <summary>
        /// Set before OnInterstitialShown fires, and cleared only after OnInterstitialClosed
        /// handlers have run, so those handlers still see true.
        /// </summary>
        public static bool interstitial_shown = false;
        public static void InterstitialShown()
        {
            UnityMainThreadDispatcher.Enqueue(InterstitialShownMainThread);
        }
        static void InterstitialShownMainThread()
        {
            interstitial_shown = true;
            if (OnInterstitialShown != null) OnInterstitialShown();
        }

        public static void InterstitialClosed()
        {
            UnityMainThreadDispatcher.Enqueue(InterstitialClosedMainThread);
        }
        static void InterstitialClosedMainThread()
        {
            if (OnInterstitialClosed != null) OnInterstitialClosed();
            interstitial_shown = false;
        }

        /// <summary>
        /// Follows the same order as interstitial_shown: set before the shown event and cleared
        /// after the closed event.
        /// </summary>
        public static bool rewarded_shown = false;
        public static void RewardedShown()
        {
            UnityMainThreadDispatcher.Enqueue(RewardedShownMainThread);
        }
        static void RewardedShownMainThread()
        {
            rewarded_shown = true;
            if (OnRewardedShown != null) OnRewardedShown();
        }

        public static void RewardedCompleted()
        {
            UnityMainThreadDispatcher.Enqueue(RewardedCompletedMainThread);
        }
        /// <summary>
        /// Raises only the event; no flag records completion, so listeners must track rewards
        /// themselves.
        /// </summary>
        static void RewardedCompletedMainThread()
        {
            if (OnRewardedCompleted != null) OnRewardedCompleted();
        }

        public static void RewardedClosed()
        {
            UnityMainThreadDispatcher.Enqueue(RewardedClosedMainThread);
        }
        static void RewardedClosedMainThread()
        {
            if (OnRewardedClosed != null) OnRewardedClosed();
            rewarded_shown = false;
        }

        /// <summary>
        /// Not queued, so AdEventsListener updates its dictionaries on whichever thread calls this.
        /// </summary>
        public static void BannerEvent(string net, bool available)
        {
            if (OnBannerEvent != null) OnBannerEvent(net, available);
        }
        public static void NativeEvent(string net, bool available)
        {
            if (OnNativeEvent != null) OnNativeEvent(net, available);
        }
        public static void RewardedEvent(string net, bool available)
        {
            if (OnRewardedEvent != null) OnRewardedEvent(net, available);
        }
        public static void InterstitialEvent(string net, bool available)
        {
            if (OnInterstitialEvent != null) OnInterstitialEvent(net, available);
        }
        #endregion

        /// <summary>
        /// Set to true by AdsReadyMainThread, and the close handlers do not touch it.
        /// </summary>
        public static bool ads_ready = false;
    }
}

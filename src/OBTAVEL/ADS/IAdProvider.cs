using System;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// An ad network as AdsManager drives it: initialised with its ids, asked to show or hide each
    /// ad kind, and reporting availability and show/close events back.
    /// </summary>
    public interface IAdProvider
    {
        event Action<AdNetwork, bool> OnBannerEvent;
        event Action<AdNetwork, bool> OnNativeEvent;
        event Action<AdNetwork, bool> OnInterstitialEvent;
        event Action<AdNetwork, bool> OnRewardedEvent;
        event Action<string, bool> OnMessageLogged;
        event Action OnBannerReadyChanged;
        event Action OnNativeReadyChanged;
        event Action OnInterstitialShown;
        event Action OnInterstitialClosed;
        event Action OnRewardedShown;
        event Action OnRewardedClosed;
        event Action OnRewardedCompleted;

        /// <summary>
        /// settings: a Dictionary&lt;string, string&gt; of the parameters named by
        /// GetNecessaryParams that are configured.
        /// </summary>
        void Init(bool ads_enabled, bool children_tagged, bool for_families, bool non_personalized, object settings);
        AdNetwork GetNetworkType();
        string[] GetNecessaryParams();

        void DisableAds();
        void EnableAds();

        bool IsBannerAdAvailable();
        void ShowBannerAd(bool show);
        void RefreshBannerAd(AdPosition ad_pos, AdSize ad_size);

        bool IsNativeAdAvailable();
        void ShowNativeAd(bool show);
        void RefreshNativeAd(AdPosition ad_pos, AdSize ad_size);

        bool ShowInterstitialAd();
        bool ShowRewardedAd();
    }
}

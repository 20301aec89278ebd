using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// The ad code behind AdsInterop. At start it tells AdsInterop that it is ready; when the game
    /// then initialises the ads, it creates one provider for each network that the settings give
    /// ids for, passes the game's requests to them and their events back to AdsInterop.
    /// </summary>
    public static class AdsManager
    {
        /// <summary>
        /// Shows one banner (or native ad) out of all providers: the first available one of the
        /// candidates, re-chosen whenever the request or a provider's readiness changes.
        /// </summary>
        private class Slot
        {
            public string name;
            public bool visible;
            public bool home;
            public IAdProvider shown;
            public Func<IAdProvider, bool> available;
            public Action<IAdProvider, bool> show;
        }

        /// <summary>
        /// Every provider kind, in the order they are tried for a show: the higher floor price
        /// first. Home ads come first only when a request allows home ads, and are not used
        /// otherwise.
        /// </summary>
        private static readonly Func<IAdProvider>[] provider_builders = new Func<IAdProvider>[]
        {
            () => new HighGoogleAdsProvider(),
            () => new MidGoogleAdsProvider(),
            () => new GoogleAdsProvider(),
            () => new HomeAdsProvider(),
        };

        private static readonly List<IAdProvider> providers = new List<IAdProvider>();
        private static bool initialised = false;

        private static readonly Slot banner = new Slot
        {
            name = "banner",
            available = p => p.IsBannerAdAvailable(),
            show = (p, show) => p.ShowBannerAd(show)
        };
        private static readonly Slot native = new Slot
        {
            name = "native",
            available = p => p.IsNativeAdAvailable(),
            show = (p, show) => p.ShowNativeAd(show)
        };

        [AwakeStatic]
        public static void AwakeStatic()
        {
            AwakeStaticAttribute.Done(typeof(AdsManager));

            // Requests are taken from the start; those made before the providers exist are
            // remembered (banner, native) or answered as not shown (interstitial, rewarded).
            AdsInterop.OnInitialiseAds += InitialiseAds;
            AdsInterop.OnShowBannerAd += show_home_ads => ShowSlot(banner, true, show_home_ads);
            AdsInterop.OnHideBannerAd += () => ShowSlot(banner, false, banner.home);
            AdsInterop.OnRefreshBannerAd += RefreshBannerAd;
            AdsInterop.OnShowNativeAd += show_home_ads => ShowSlot(native, true, show_home_ads);
            AdsInterop.OnHideNativeAd += () => ShowSlot(native, false, native.home);
            AdsInterop.OnRefreshNativeAd += RefreshNativeAd;
            AdsInterop.OnShowInterstitialAd += ShowInterstitialAd;
            AdsInterop.OnShowRewarded += ShowRewarded;
            AdsInterop.OnDisableAds += DisableAds;
            AdsInterop.OnEnableAds += EnableAds;

            AdsInterop.AdsReady();
        }

        /// <summary>
        /// A provider is created when at least one of its necessary parameters is configured, and
        /// gets only those parameters. A second call only switches the ads on or off.
        /// </summary>
        private static void InitialiseAds(bool ads_enabled, bool children_tagged, bool for_families, bool non_personalized)
        {
            if (initialised)
            {
                if (ads_enabled) EnableAds(); else DisableAds();
                return;
            }
            initialised = true;

            var configured = OBTAVELSettings.settings.ads_provider_settings;
            foreach (var build in provider_builders)
            {
                IAdProvider provider = build();
                var ids = new Dictionary<string, string>();
                foreach (var param in provider.GetNecessaryParams())
                {
                    foreach (var setting in configured)
                    {
                        if (setting.param == param && !string.IsNullOrEmpty(setting.value))
                        {
                            ids[param] = setting.value;
                        }
                    }
                }
                if (ids.Count == 0)
                {
                    continue;
                }

                LogMessage("Creating provider " + provider.GetNetworkType() + " with " + Utils.ConvertToString(ids));
                // Subscribed before Init, because Init already starts the first requests.
                Subscribe(provider);
                providers.Add(provider);
                provider.Init(ads_enabled, children_tagged, for_families, non_personalized, ids);
            }

            if (providers.Count == 0)
            {
                LogMessage("No ad provider configured in OBTAVELSettings.ads_provider_settings", true);
            }
        }

        private static void Subscribe(IAdProvider provider)
        {
            provider.OnBannerEvent += (net, ready) => AdsInterop.BannerEvent(net.ToString(), ready);
            provider.OnNativeEvent += (net, ready) => AdsInterop.NativeEvent(net.ToString(), ready);
            provider.OnInterstitialEvent += (net, ready) => AdsInterop.InterstitialEvent(net.ToString(), ready);
            provider.OnRewardedEvent += (net, ready) => AdsInterop.RewardedEvent(net.ToString(), ready);
            provider.OnInterstitialShown += AdsInterop.InterstitialShown;
            provider.OnInterstitialClosed += AdsInterop.InterstitialClosed;
            provider.OnRewardedShown += AdsInterop.RewardedShown;
            provider.OnRewardedCompleted += AdsInterop.RewardedCompleted;
            provider.OnRewardedClosed += AdsInterop.RewardedClosed;
            provider.OnMessageLogged += LogMessage;
            provider.OnBannerReadyChanged += () => ReadyChanged(banner, provider);
            provider.OnNativeReadyChanged += () => ReadyChanged(native, provider);
        }

        private static bool IsHomeAds(IAdProvider provider)
        {
            return provider.GetNetworkType() == AdNetwork.HomeAds;
        }

        private static List<IAdProvider> Candidates(bool show_home_ads)
        {
            var list = new List<IAdProvider>();
            if (show_home_ads)
            {
                list.AddRange(providers.FindAll(IsHomeAds));
            }
            list.AddRange(providers.FindAll(p => !IsHomeAds(p)));
            return list;
        }

        private static void UpdateSlot(Slot slot)
        {
            IAdProvider next = slot.visible ? Candidates(slot.home).Find(p => slot.available(p)) : null;
            if (slot.shown != null && slot.shown != next)
            {
                slot.show(slot.shown, false);
            }
            if (next != null && next != slot.shown)
            {
                LogMessage("Showing " + slot.name + " of " + next.GetNetworkType());
                slot.show(next, true);
            }
            slot.shown = next;
        }

        /// <summary>
        /// A provider rebuilds its ad hidden whenever its readiness changes, so the one on screen
        /// counts as not shown any more and is shown again if it is still the choice.
        /// </summary>
        private static void ReadyChanged(Slot slot, IAdProvider provider)
        {
            if (slot.shown == provider)
            {
                slot.shown = null;
            }
            UpdateSlot(slot);
        }

        private static void ShowSlot(Slot slot, bool visible, bool show_home_ads)
        {
            slot.visible = visible;
            slot.home = show_home_ads;
            UpdateSlot(slot);
        }

        private static void RefreshBannerAd(AdPosition ad_pos, AdSize ad_size)
        {
            foreach (var provider in providers)
            {
                provider.RefreshBannerAd(ad_pos, ad_size);
            }
        }

        private static void RefreshNativeAd(AdPosition ad_pos, AdSize ad_size)
        {
            foreach (var provider in providers)
            {
                provider.RefreshNativeAd(ad_pos, ad_size);
            }
        }

        /// <summary>
        /// The first candidate with a loaded interstitial shows it. If none can, the request is
        /// answered at once with a close, as ManagerGoogle does for refused requests.
        /// </summary>
        private static void ShowInterstitialAd(bool show_home_ads)
        {
            foreach (var provider in Candidates(show_home_ads))
            {
                if (provider.ShowInterstitialAd())
                {
                    LogMessage("Interstitial shown by " + provider.GetNetworkType());
                    return;
                }
            }
            LogMessage("No interstitial ready");
            AdsInterop.InterstitialClosed();
        }

        /// <summary>
        /// Same as ShowInterstitialAd; a rewarded video that cannot be shown is answered with a
        /// close, so the game's fail callback runs.
        /// </summary>
        private static void ShowRewarded(bool show_home_ads)
        {
            foreach (var provider in Candidates(show_home_ads))
            {
                if (provider.ShowRewardedAd())
                {
                    LogMessage("Rewarded shown by " + provider.GetNetworkType());
                    return;
                }
            }
            LogMessage("No rewarded video ready");
            AdsInterop.RewardedClosed();
        }

        /// <summary>
        /// Providers destroy their banners when disabled, so nothing counts as shown afterwards.
        /// </summary>
        private static void DisableAds()
        {
            foreach (var provider in providers)
            {
                provider.DisableAds();
            }
            banner.shown = null;
            native.shown = null;
        }

        private static void EnableAds()
        {
            foreach (var provider in providers)
            {
                provider.EnableAds();
            }
        }

        private static void LogMessage(string message, bool error = false)
        {
            message = "AdsManager: " + message;
            if (error)
            {
                Debug.LogError(message);
            }
            else if (OBTAVELSettings.settings.manager_google_debug)
            {
                Debug.Log(message);
            }
        }
    }
}

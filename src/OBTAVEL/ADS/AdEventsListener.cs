/*
 * Keeps, for each ad format and each network name, the latest availability flag that the ad side
 * has reported. AwakeStatic subscribes to the four availability events of AdsInterop. Each handler
 * tags its event with a format and passes it to AdEvent, which stores the flag in that format's
 * dictionary and then raises OnAdEvent. GetSrcReady answers whether any network currently reports
 * true for a format. All state is static and shared, and nothing is recorded until AwakeStatic has
 * subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBTAVEL.ADS
{
    public static class AdEventsListener
    {
        public enum EventSource { Banner=0, Interstitial=1, Rewarded=2, Native=3 }

        /// <summary>
        /// Each of these four maps holds one format, keyed by network name, with the last reported
        /// flag as the value; GetAdReady picks the map.
        /// </summary>
        static Dictionary<string, bool> banner_ready = new Dictionary<string, bool>();
        static Dictionary<string, bool> interstitial_ready = new Dictionary<string, bool>();
        static Dictionary<string, bool> native_ready = new Dictionary<string, bool>();
        static Dictionary<string, bool> rewarded_ready = new Dictionary<string, bool>();
        /// <summary>
        /// Raised after the dictionary has been updated, so handlers that call GetSrcReady see the
        /// new value.
        /// </summary>
        public static System.Action<string, EventSource, bool> OnAdEvent;

        [AwakeStatic]
        public static void AwakeStatic()
        {
            AwakeStaticAttribute.Done(typeof(AdEventsListener));

            AdsInterop.OnBannerEvent += AdsInterop_OnBannerEvent;
            AdsInterop.OnInterstitialEvent += AdsInterop_OnInterEvent;
            AdsInterop.OnNativeEvent += AdsInterop_OnNativeEvent;
            AdsInterop.OnRewardedEvent += AdsInterop_OnRewardedEvent;
        }
        private static void AdsInterop_OnRewardedEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Rewarded, available);
        }
        private static void AdsInterop_OnNativeEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Native, available);
        }
        private static void AdsInterop_OnInterEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Interstitial, available);
        }
        private static void AdsInterop_OnBannerEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Banner, available);
        }

        /// <summary>
        /// A repeated network name overwrites its earlier flag, so each name keeps only the most
        /// recent report.
        /// </summary>
        static void AdEvent(string net, EventSource src, bool available)
        {
            var ready = GetAdReady(src);
            if (!ready.ContainsKey(net))
            {
                ready.Add(net, available);
            }
            else
            {
                ready[net] = available;
            }
            if (OnAdEvent != null) OnAdEvent(net, src, available);
        }

        /// <summary>
        /// Returns true as soon as one network reports true, and false for a format with no reports
        /// yet. For example, {"a": false, "b": true} gives true.
        /// </summary>
        public static bool GetSrcReady(EventSource src)
        {
            bool tr = false;
            var ready = GetAdReady(src);
            foreach (var item in ready)
            {
                if (item.Value)
                {
                    tr = true;
                    break;
                }
            }
            return tr;
        }

        public static Dictionary<string, bool> GetAdReady(EventSource src)
        {
            switch (src)
            {
                case EventSource.Banner: return banner_ready;
                case EventSource.Interstitial: return interstitial_ready;
                case EventSource.Native: return native_ready;
                case EventSource.Rewarded: return rewarded_ready;
            }
            // A value outside the four members gets a new empty dictionary on each call, so
            // GetSrcReady reports false for it and anything AdEvent stores there is not kept.
            return new Dictionary<string, bool>();
        }
    }
}

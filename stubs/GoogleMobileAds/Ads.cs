// Stand-in for the Google Mobile Ads Unity plugin (legacy 3.x API, not available here): BannerView,
// InterstitialAd, RewardBasedVideoAd, MobileAds and the event argument types. A plain ad service:
// LoadAd answers on the next engine frame (Engine.FrameUpdate): OnAdLoaded for a non-empty ad unit id,
// OnAdFailedToLoad when the id is empty/null ("Invalid request") or when
// Application.internetReachability was NotReachable at the request ("Network Error"). Show of a loaded
// ad raises OnAdOpening, (rewarded: OnAdStarted, OnAdRewarded,) OnAdClosed in order, at once; a shown
// full-screen ad must be loaded again. What a player would see is printed as `[ads] ...` lines.
// Engine.Reset drops pending answers and the rewarded singleton.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class MobileAds
    {
        // Only iOS pauses the app behind a full-screen ad; nothing to do here.
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    // Delivers load answers on the next engine frame.
    internal static class AdService
    {
        static readonly List<Action> pending = new List<Action>();
        static bool hooked;

        internal static void Later(Action answer)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameUpdate += Deliver;
                Engine.OnReset += pending.Clear;
            }
            pending.Add(answer);
        }

        static void Deliver()
        {
            // Loads requested while answering wait for the next frame.
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action answer in now)
            {
                answer();
            }
        }

        // The failure message a load request gets, or null when it will load.
        internal static string LoadError(string adUnitId)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                return "Invalid request: empty ad unit id";
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return "Network Error";
            }
            return null;
        }
    }

    // What every ad format shares: its ad unit id, the load answered on a later frame, and the events.
    public abstract class LoadedAd
    {
        protected string adUnitId;
        protected bool loaded;
        protected bool destroyed;
        int loads;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        // Only the latest request of a live ad is answered.
        protected void Request()
        {
            int load = ++loads;
            string error = AdService.LoadError(adUnitId);
            AdService.Later(() =>
            {
                if (destroyed || load != loads)
                {
                    return;
                }
                loaded = error == null;
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                    Loaded();
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
                }
            });
        }

        protected virtual void Loaded()
        {
        }

        // Shows a loaded full-screen ad once (the SDK ignores Show before the load answered).
        protected bool Open(string what)
        {
            if (!loaded || destroyed)
            {
                return false;
            }
            loaded = false;
            Engine.Print("[ads] " + what + " shown (" + adUnitId + ")");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Close(string what)
        {
            Engine.Print("[ads] " + what + " closed (" + adUnitId + ")");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : LoadedAd
    {
        readonly AdSize size;
        AdPosition position;
        bool visible = true;        // a loaded banner appears unless hidden
        bool onScreen;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Request();
        }

        protected override void Loaded()
        {
            UpdateScreen();
        }

        public void Show()
        {
            visible = true;
            UpdateScreen();
        }

        public void Hide()
        {
            visible = false;
            UpdateScreen();
        }

        public void SetPosition(AdPosition adPosition)
        {
            position = adPosition;
            if (onScreen)
            {
                Engine.Print("[ads] Banner moved to " + position + " (" + adUnitId + ")");
            }
        }

        public void Destroy()
        {
            if (!destroyed)
            {
                destroyed = true;
                onScreen = false;
                Engine.Print("[ads] Banner destroyed (" + adUnitId + ")");
            }
        }

        void UpdateScreen()
        {
            bool now = visible && loaded && !destroyed;
            if (now != onScreen)
            {
                onScreen = now;
                Engine.Print(now
                    ? "[ads] Banner shown " + size + " at " + position + " (" + adUnitId + ")"
                    : "[ads] Banner hidden (" + adUnitId + ")");
            }
        }
    }

    public class InterstitialAd : LoadedAd
    {
        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Request();
        }

        public void Show()
        {
            if (Open("Interstitial"))
            {
                Close("Interstitial");
            }
        }

        public void Destroy()
        {
            if (!destroyed)
            {
                destroyed = true;
                loaded = false;
                Engine.Print("[ads] Interstitial destroyed (" + adUnitId + ")");
            }
        }
    }

    public class RewardBasedVideoAd : LoadedAd
    {
        static RewardBasedVideoAd instance;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        static RewardBasedVideoAd()
        {
            // Engine.Reset retires the singleton: its pending answers are dropped.
            Engine.OnReset += () =>
            {
                if (instance != null)
                {
                    instance.destroyed = true;
                }
                instance = null;
            };
        }

        RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Request();
        }

        // Plays a loaded video to its end: the player is rewarded, then the ad closes.
        public void Show()
        {
            if (Open("Rewarded video"))
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                Engine.Print("[ads] Rewarded video watched to the end: reward (" + adUnitId + ")");
                OnAdRewarded?.Invoke(this, new Reward());
                Close("Rewarded video");
            }
        }
    }
}

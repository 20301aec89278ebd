/*
 * Wraps the Google Mobile Ads SDK to manage one banner, one interstitial and the shared
 * rewarded-video instance. Init stores the targeting flags and hands the settings dictionary to
 * ProcessParams, which reads each unit ID and starts a forced first load. Each format follows the
 * same cycle: Request* builds the SDK object and a request from createAdRequest, SDK callbacks
 * feed *ReadyChanged, and a not-ready result starts a reload either at once or after
 * request_interval seconds through DelayedCallHandler. Subclasses change only the settings keys
 * and the reported network.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.ADS {
	/// <summary>
	/// Subclasses override GetBannerParam, GetInterstitialParam, GetNecessaryParams and
	/// GetNetworkType; GetRewardedParam is private, so every subclass still reads the rewarded ID
	/// under the base key.
	/// </summary>
	public class GoogleAdsProvider : IAdProvider {
		protected BannerView bannerView = null;

		protected InterstitialAd interstitial = null;

		protected RewardBasedVideoAd rewardBasedVideo = null;

		/// <summary>
		/// Size and position are applied only when a new BannerView is built in RequestBanner;
		/// RefreshBannerAd updates them.
		/// </summary>
		protected GoogleMobileAds.Api.AdSize banner_size = GoogleMobileAds.Api.AdSize.Banner;

		protected GoogleMobileAds.Api.AdPosition banner_position = GoogleMobileAds.Api.AdPosition.Bottom;

		/// <summary>
		/// Each *_ready flag becomes true only in the SDK loaded callback and is cleared by
		/// Destroy* or a not-ready *ReadyChanged.
		/// </summary>
		protected bool banner_ready = false;

		protected bool interstitial_ready = false;

		protected bool rewarded_ready = false;

		protected bool ads_enabled = true;

		private bool tagged_for_children = true;

		private bool non_personalized = false;

		private bool is_designed_for_families = false;

		/// <summary>
		/// Each *_loading flag blocks a second non-forced request while one is in flight; Destroy*
		/// and *ReadyChanged clear it.
		/// </summary>
		private bool rewarded_loading = false;

		private bool interstitial_loading = false;

		private bool banner_loading = false;

		private bool banner_visible = false;

		private const string banner_param = "GOOGLEADS_BANNER_ID";

		private const string interstitial_param = "GOOGLEADS_INTERSTITIAL_ID";

		private const string rewarded_param = "GOOGLEADS_REWARDED_ID";

		private string banner_id = string.Empty;

		private string interstitial_id = string.Empty;

		private string rewarded_id = string.Empty;

		private string vungle_placement_interstitial_id = string.Empty;

		private string vungle_placement_rewarded_id = string.Empty;

		private string[] necessary_params = new string[3]
		{
			banner_param,
			interstitial_param,
			rewarded_param
		};

		private AdNetwork net = AdNetwork.GoogleAds;

		/// <summary>
		/// Time.time values of the latest request per format, compared against request_interval by
		/// CanRequestAd.
		/// </summary>
		private float last_banner_request = 0f;

		private float last_interstitial_request = 0f;

		private float last_rewarded_request = 0f;

		/// <summary>
		/// Seconds used both as the minimum gap between requests and as the delay of a scheduled
		/// reload.
		/// </summary>
		private float request_interval = 10f;

		/// <summary>
		/// Handles of pending delayed reloads; each is stopped before a new one is scheduled, so at
		/// most one reload per format waits.
		/// </summary>
		private Coroutine delayed_load_banner = null;

		private Coroutine delayed_load_interstitial = null;

		private Coroutine delayed_load_rewarded = null;

		public event Action<AdNetwork, bool> OnBannerEvent;

		public event Action<string, bool> OnMessageLogged;

		public event Action<AdNetwork, bool> OnNativeEvent;

		public event Action<AdNetwork, bool> OnInterstitialEvent;

		public event Action<AdNetwork, bool> OnRewardedEvent;

		public event Action OnInterstitialClosed;

		public event Action OnBannerReadyChanged;

		public event Action OnNativeReadyChanged;

		public event Action OnInterstitialShown;

		public event Action OnRewardedShown;

		public event Action OnRewardedClosed;

		public event Action OnRewardedCompleted;

		public override string ToString() {
			return GetNetworkType().ToString();
		}

		/// <summary>
		/// Example with request_interval 10: last request at 3.0 and Time.time 12.0 gives 9 &lt;
		/// 10, so false; at 13.0 it gives true.
		/// </summary>
		private bool CanRequestAd(float last_time) {
			return (Time.time - last_time) >= request_interval;
		}

		/// <summary>
		/// Prefixes the runtime type name, so logs from a subclass show that subclass; the message
		/// is dropped when nobody subscribes.
		/// </summary>
		protected void LogMessage(string message, bool error = false) {
			if (this.OnMessageLogged != null) {
				this.OnMessageLogged(GetType().ToString() + " " + message, error);
			}
		}

		/// <summary>
		/// Only banner and interstitial are destroyed; rewarded is left alone. With ads_enabled
		/// false, later Request* calls destroy the old object and create nothing.
		/// </summary>
		public void DisableAds() {
			this.ads_enabled = false;
			this.DestroyBanner();
			this.DestroyInterstitial();
		}

		/// <summary>
		/// Loads are not forced, so a format that is already loading is not requested again.
		/// </summary>
		public void EnableAds() {
			this.ads_enabled = true;
			this.LoadBanner(false);
			this.LoadInterstitial(false);
		}

		public virtual AdNetwork GetNetworkType() {
			return this.net;
		}

		protected virtual string GetBannerParam() {
			return banner_param;
		}

		protected virtual string GetInterstitialParam() {
			return interstitial_param;
		}

		private string GetRewardedParam() {
			return rewarded_param;
		}

		public virtual string[] GetNecessaryParams() {
			return this.necessary_params;
		}

		public virtual void SetRequestInterval(float interval) {
			this.request_interval = interval;
		}

		/// <summary>
		/// The flags must be stored before ProcessParams, because it starts loads that read
		/// ads_enabled and build requests from these flags.
		/// </summary>
		public void Init(bool ads_enabled, bool children_tagged, bool for_families, bool non_personalized, object settings) {
			MobileAds.SetiOSAppPauseOnBackground(true);
			this.non_personalized = non_personalized;
			this.tagged_for_children = children_tagged;
			this.is_designed_for_families = for_families;
			this.ads_enabled = ads_enabled;
			LogMessage($"Initializing with ads_enabled={this.ads_enabled}, tagged_for_children={this.tagged_for_children}, is_designed_for_families={this.is_designed_for_families}, non_personalized={non_personalized}");
			this.ProcessParams(settings);
		}

		/// <summary>
		/// The three middle positions all map to Center; any unlisted value keeps the Bottom
		/// default.
		/// </summary>
		protected GoogleMobileAds.Api.AdPosition ConvertAdPosition(AdPosition pos) {
			GoogleMobileAds.Api.AdPosition result = GoogleMobileAds.Api.AdPosition.Bottom;
			switch (pos) {
			case AdPosition.Bottom_Centered:
				result = GoogleMobileAds.Api.AdPosition.Bottom;
				break;
			case AdPosition.Bottom_Left:
				result = GoogleMobileAds.Api.AdPosition.BottomLeft;
				break;
			case AdPosition.Bottom_Right:
				result = GoogleMobileAds.Api.AdPosition.BottomRight;
				break;
			case AdPosition.Middle_Centered:
			case AdPosition.Middle_Left:
			case AdPosition.Middle_Right:
				result = GoogleMobileAds.Api.AdPosition.Center;
				break;
			case AdPosition.Top_Centered:
				result = GoogleMobileAds.Api.AdPosition.Top;
				break;
			case AdPosition.Top_Left:
				result = GoogleMobileAds.Api.AdPosition.TopLeft;
				break;
			case AdPosition.Top_Right:
				result = GoogleMobileAds.Api.AdPosition.TopRight;
				break;
			}
			return result;
		}

		/// <summary>
		/// If settings is not a Dictionary&lt;string, string&gt;, nothing loads and the IDs stay
		/// empty. TryGetValue writes into the ID field even on a miss, leaving null there, and a
		/// missing key starts no load.
		/// </summary>
		protected virtual void ProcessParams(object settings) {
			Dictionary<string, string> dictionary = settings as Dictionary<string, string>;
			LogMessage($"Processing params: {Utils.ConvertToString(dictionary)}");
			if (dictionary != null) {
				if (dictionary.TryGetValue(this.GetBannerParam(), out this.banner_id)) {
					LogMessage("banner initialized");
					this.LoadBanner(true);
				}
				if (dictionary.TryGetValue(this.GetInterstitialParam(), out this.interstitial_id)) {
					LogMessage("interstitial initialized");
					this.LoadInterstitial(true);
				}
				if (dictionary.TryGetValue(this.GetRewardedParam(), out this.rewarded_id)) {
					LogMessage("rewarded initialized");
					this.LoadRewardedVideoAd(true);
				}
			}
		}

		protected virtual string GetBannerID() {
			return this.banner_id;
		}

		protected virtual string GetInterstitialID() {
			return this.interstitial_id;
		}

		protected virtual string GetRewardedID() {
			return this.rewarded_id;
		}

		protected virtual string GetVungleInterstitialID() {
			return this.vungle_placement_interstitial_id;
		}

		private string GetVungleRewardedID() {
			return this.vungle_placement_rewarded_id;
		}

		/// <summary>
		/// Every request carries the color_bg extra; child-directed tagging, the families extra and
		/// npa=1 (the SDK's non-personalized ads flag) are added only when their flags are set.
		/// </summary>
		protected GoogleMobileAds.Api.AdRequest.Builder createAdRequest() {
			GoogleMobileAds.Api.AdRequest.Builder builder = new GoogleMobileAds.Api.AdRequest.Builder().AddExtra("color_bg", "9B30FF");
			if (this.tagged_for_children) {
				builder = builder.TagForChildDirectedTreatment(true);
			}
			if (this.is_designed_for_families) {
				builder = builder.AddExtra("is_designed_for_families", "true");
			}
			if (this.non_personalized) {
				builder = builder.AddExtra("npa", "1");
			}
			return builder;
		}

		/// <summary>
		/// forse bypasses the in-flight check. The old banner is always destroyed first, which also
		/// clears the ready and loading flags, even when ads are disabled and nothing replaces it.
		/// </summary>
		protected void RequestBanner(bool forse) {
			if (!this.banner_loading || forse) {
				this.DestroyBanner();
				string bannerID = this.GetBannerID();
				if (this.ads_enabled) {
					if (!string.IsNullOrEmpty(bannerID)) {
						this.LogMessage("Requesting banner");
						this.last_banner_request = Time.time;
						this.banner_loading = true;
						// A new BannerView is built per request with the current size and
						// position, and the handlers are attached to each new instance.
						this.bannerView = new BannerView(bannerID, this.banner_size, this.banner_position);
						this.bannerView.OnAdLoaded += this.HandleAdLoaded;
						this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
						this.bannerView.OnAdOpening += this.HandleAdOpened;
						this.bannerView.OnAdClosed += this.HandleAdClosed;
						this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
						try {
							this.bannerView.LoadAd(this.createAdRequest().Build());
						}
						catch (Exception ex) {
							// Trace: last_banner_request was just set and DestroyBanner cleared
							// banner_ready, so BannerReadyChanged(false) finds neither condition
							// true and schedules a reload after request_interval.
							this.LogMessage("RequestBanner exception: " + ex.Message, true);
							this.BannerReadyChanged(false);
						}
					}
					else {
						// Hook for subclasses; an empty ID starts no load and schedules no retry.
						this.OnBannerRequestError(bannerID);
					}
				}
			}
		}

		protected virtual void OnBannerRequestError(string id) {
			this.LogMessage("BannerRequestError empty id", true);
		}

		/// <summary>
		/// The banner is hidden straight after the request, so it only appears once ShowBanner is
		/// called.
		/// </summary>
		protected void LoadBanner(bool forse = false) {
			this.RequestBanner(forse);
			this.HideBanner();
		}

		public bool IsBannerAdAvailable() {
			return this.banner_ready;
		}

		public void RefreshBannerAd(AdPosition ad_pos_obtavel, AdSize ad_size_obtavel) {
			bool size_changed = false;
			GoogleMobileAds.Api.AdPosition adPosition = ConvertAdPosition(ad_pos_obtavel);
			// A new position is applied to the live view in place, with no reload.
			if (this.banner_position != adPosition) {
				this.LogMessage("Repositioning Ad");
				this.banner_position = adPosition;
				if (this.bannerView != null) {
					this.bannerView.SetPosition(this.banner_position);
				}
			}
			GoogleMobileAds.Api.AdSize adSize = (GoogleMobileAds.Api.AdSize)ad_size_obtavel;
			// Sizes are compared by width and height only.
			if (this.banner_size.Width != adSize.Width || this.banner_size.Height != adSize.Height) {
				this.LogMessage($"Resizing Ad banner_size = {this.banner_size.Width}:{this.banner_size.Height} new_size = {adSize.Width}:{adSize.Height}");
				this.banner_size = adSize;
				size_changed = true;
			}
			if (size_changed) {
				// A size cannot change in place, so force_load makes BannerReadyChanged reload at
				// once, which rebuilds the BannerView with the new size.
				this.BannerReadyChanged(false, true);
			}
		}

		public void ShowBannerAd(bool show) {
			if (show) {
				this.ShowBanner();
			}
			else {
				this.HideBanner();
			}
		}

		protected void ShowBanner() {
			this.banner_visible = true;
			if (this.bannerView != null) {
				this.bannerView.Show();
			}
		}

		protected void HideBanner() {
			this.banner_visible = false;
			if (this.bannerView != null) {
				this.bannerView.Hide();
			}
		}

		/// <summary>
		/// Safe to call with no view; the flags are reset either way.
		/// </summary>
		protected void DestroyBanner() {
			if (this.bannerView != null) {
				this.bannerView.Destroy();
				this.bannerView = null;
			}
			this.banner_ready = false;
			this.banner_loading = false;
		}

		/// <summary>
		/// On not-ready, the reload is immediate if force_load is set, the banner was ready before,
		/// or the interval has passed; otherwise it is delayed. Subscribers are notified in both
		/// the ready and not-ready cases, after any reload has started.
		/// </summary>
		protected void BannerReadyChanged(bool ready, bool force_load = false) {
			bool was_ready = this.banner_ready;
			this.banner_ready = ready;
			this.banner_loading = false;
			if (!ready) {
				DelayedCallHandler.StopDelayedCall(this.delayed_load_banner);
				// Example: a load failure 4 s after the request with request_interval 10 and no
				// prior ready banner schedules a reload 10 s later.
				if (force_load || was_ready || this.CanRequestAd(this.last_banner_request)) {
					this.LoadBanner(false);
				}
				else {
					this.delayed_load_banner = DelayedCallHandler.DelayedCall(delegate
					{
						this.LoadBanner(false);
					}, this.request_interval, true);
				}
			}
			if (this.OnBannerEvent != null) {
				this.OnBannerEvent(this.GetNetworkType(), ready);
			}
			if (this.OnBannerReadyChanged != null) {
				this.OnBannerReadyChanged();
			}
		}

		/// <summary>
		/// Requires both a live InterstitialAd and a completed load.
		/// </summary>
		public bool IsInterstitialAdAvailable() {
			if (this.interstitial != null) {
				return this.interstitial_ready;
			}
			return false;
		}

		/// <summary>
		/// Follows the same steps as RequestBanner: skip if loading unless forced, destroy, check
		/// ads_enabled and the ID, then load.
		/// </summary>
		protected void RequestInterstitial(bool forse) {
			if (!this.interstitial_loading || forse) {
				this.DestroyInterstitial();
				string interstitialID = this.GetInterstitialID();
				if (this.ads_enabled) {
					if (!string.IsNullOrEmpty(interstitialID)) {
						this.LogMessage("Requesting interstitial");
						this.last_interstitial_request = Time.time;
						this.interstitial_loading = true;
						this.interstitial = new InterstitialAd(interstitialID);
						this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
						this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
						this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
						this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
						this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
						try {
							this.interstitial.LoadAd(this.createAdRequest().Build());
						}
						catch (Exception ex) {
							this.LogMessage("RequestInterstitial exception: " + ex.Message, true);
							// As with the banner, this schedules a delayed retry, since the
							// request time was just set.
							this.InterstitialReadyChanged(false);
						}
					}
					else {
						this.OnInterstitialRequestError(interstitialID);
					}
				}
			}
		}

		protected virtual void OnInterstitialRequestError(string id) {
			this.LogMessage("InterstitialRequestError empty id", true);
		}

		/// <summary>
		/// The in-flight check here is repeated inside RequestInterstitial.
		/// </summary>
		protected void LoadInterstitial(bool forse = false) {
			if (forse || !this.interstitial_loading) {
				this.RequestInterstitial(forse);
			}
		}

		/// <summary>
		/// Returns false without requesting anything when no loaded interstitial exists.
		/// </summary>
		public bool ShowInterstitialAd() {
			if (this.IsInterstitialAdAvailable()) {
				this.interstitial.Show();
				return true;
			}
			return false;
		}

		protected void DestroyInterstitial() {
			if (this.interstitial != null) {
				this.interstitial.Destroy();
				this.interstitial = null;
			}
			this.interstitial_ready = false;
			this.interstitial_loading = false;
		}

		/// <summary>
		/// After a shown interstitial closes, was_ready is true, so the next one is requested at
		/// once with no throttling.
		/// </summary>
		protected void InterstitialReadyChanged(bool ready) {
			bool was_ready = this.interstitial_ready;
			this.interstitial_ready = ready;
			this.interstitial_loading = false;
			if (!ready) {
				DelayedCallHandler.StopDelayedCall(this.delayed_load_interstitial);
				if (was_ready || this.CanRequestAd(this.last_interstitial_request)) {
					this.LoadInterstitial(false);
				}
				else {
					this.delayed_load_interstitial = DelayedCallHandler.DelayedCall(delegate
					{
						this.LoadInterstitial(false);
					}, this.request_interval, true);
				}
			}
			if (this.OnInterstitialEvent != null) {
				this.OnInterstitialEvent(this.GetNetworkType(), ready);
			}
		}

		private void InterstitialShown() {
			if (this.OnInterstitialShown != null) {
				this.OnInterstitialShown();
			}
		}

		private void InterstitialClosed() {
			if (this.OnInterstitialClosed != null) {
				this.OnInterstitialClosed();
			}
		}

		/// <summary>
		/// RewardBasedVideoAd.Instance is the SDK's single shared object, so handlers are attached
		/// only the first time; unlike the other formats, this path does not check ads_enabled and
		/// never destroys the object.
		/// </summary>
		protected void RequestRewardedAd(bool forse) {
			if (!this.rewarded_loading || forse) {
				if (this.rewardBasedVideo == null) {
					this.rewardBasedVideo = RewardBasedVideoAd.Instance;
					this.rewardBasedVideo.OnAdClosed += this.OnRewardedVideoAdClosed;
					this.rewardBasedVideo.OnAdFailedToLoad += this.OnRewardedVideoAdFailedToLoad;
					this.rewardBasedVideo.OnAdLoaded += this.OnRewardedVideoAdLoaded;
					this.rewardBasedVideo.OnAdLeavingApplication += this.OnRewardedVideoAdLeavingApplication;
					this.rewardBasedVideo.OnAdOpening += this.OnRewardedVideoAdOpening;
					this.rewardBasedVideo.OnAdRewarded += this.OnRewardedVideoAdRewarded;
					this.rewardBasedVideo.OnAdStarted += this.OnRewardedVideoAdStarted;
				}
				string rewardedID = this.GetRewardedID();
				if (!string.IsNullOrEmpty(rewardedID)) {
					this.LogMessage("Requesting rewarded");
					this.last_rewarded_request = Time.time;
					this.rewarded_loading = true;
					try {
						this.rewardBasedVideo.LoadAd(this.createAdRequest().Build(), rewardedID);
					}
					catch (Exception ex) {
						this.LogMessage("RequestRewardedAd exception: " + ex.Message, true);
						// The SDK instance is kept, and the retry is delayed by the interval
						// because the request time was just recorded.
						this.RewardedReadyChanged(false);
					}
				}
				else {
					this.OnRewardedRequestError(rewardedID);
				}
			}
		}

		protected virtual void OnRewardedRequestError(string id) {
			this.LogMessage("RewardedRequestError empty id", true);
		}

		protected void LoadRewardedVideoAd(bool forse = false) {
			this.RequestRewardedAd(forse);
		}

		/// <summary>
		/// Mirrors ShowInterstitialAd: false unless the shared instance exists and a load has
		/// completed.
		/// </summary>
		public bool ShowRewardedAd() {
			if (this.rewardBasedVideo != null && this.rewarded_ready) {
				this.rewardBasedVideo.Show();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same immediate-or-delayed reload rule as InterstitialReadyChanged, with no force option.
		/// </summary>
		protected void RewardedReadyChanged(bool ready) {
			bool was_ready = this.rewarded_ready;
			this.rewarded_ready = ready;
			this.rewarded_loading = false;
			if (!ready) {
				DelayedCallHandler.StopDelayedCall(this.delayed_load_rewarded);
				if (was_ready || this.CanRequestAd(this.last_rewarded_request)) {
					this.LoadRewardedVideoAd(false);
				}
				else {
					this.delayed_load_rewarded = DelayedCallHandler.DelayedCall(delegate
					{
						this.LoadRewardedVideoAd(false);
					}, this.request_interval, true);
				}
			}
			if (this.OnRewardedEvent != null) {
				this.OnRewardedEvent(this.GetNetworkType(), ready);
			}
		}

		private void RewardedShown() {
			if (this.OnRewardedShown != null) {
				this.OnRewardedShown();
			}
		}

		private void RewardedClosed() {
			if (this.OnRewardedClosed != null) {
				this.OnRewardedClosed();
			}
		}

		private void RewardedCompleted() {
			if (this.OnRewardedCompleted != null) {
				this.OnRewardedCompleted();
			}
		}

		/// <summary>
		/// Native ads are not served here: availability is always false and the related methods do
		/// nothing.
		/// </summary>
		public bool IsNativeAdAvailable() {
			return false;
		}

		public void ShowNativeAd(bool show) {
		}

		public void RefreshNativeAd(AdPosition ad_pos_obtavel, AdSize ad_size_obtavel) {
		}

		protected void LoadNativeAd(bool forse = false) {
		}

		protected void DestroyNative() {
		}

		protected void HandleAdLoaded(object sender, EventArgs args) {
			this.LogMessage("Banner Ad loaded");
			this.BannerReadyChanged(true, false);
		}

		protected void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			this.LogMessage("Failed to receive Banner Ad with message: " + args.Message, true);
			this.BannerReadyChanged(false, false);
		}

		protected void HandleAdOpened(object sender, EventArgs args) {
			this.LogMessage("Banner Ad opened");
		}

		protected void HandleAdClosing(object sender, EventArgs args) {
			this.LogMessage("Banner Ad closing");
		}

		protected void HandleAdClosed(object sender, EventArgs args) {
			this.LogMessage("Banner Ad closed");
		}

		protected void HandleAdLeftApplication(object sender, EventArgs args) {
			this.LogMessage("Banner Ad left application");
		}

		/// <summary>
		/// Listeners hear the close before the ready state drops and the next interstitial is
		/// requested.
		/// </summary>
		protected void HandleInterstitialClosed(object sender, EventArgs args) {
			this.LogMessage("Interstitial closed");
			this.InterstitialClosed();
			this.InterstitialReadyChanged(false);
		}

		protected void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			this.LogMessage("Interstitial failed to load with message: " + args.Message, true);
			this.InterstitialReadyChanged(false);
		}

		protected void HandleInterstitialLoaded(object sender, EventArgs args) {
			this.LogMessage("Interstitial loaded");
			this.InterstitialReadyChanged(true);
		}

		protected void HandleInterstitialOpened(object sender, EventArgs args) {
			this.LogMessage("Interstitial opened");
			this.InterstitialShown();
		}

		protected void HandleInterstitialClosing(object sender, EventArgs args) {
			this.LogMessage("Interstitial Closing");
		}

		protected void HandleInterstitialLeftApplication(object sender, EventArgs args) {
			this.LogMessage("Interstitial left Application");
		}

		/// <summary>
		/// Closed listeners run first, then the ready state drops and an immediate reload follows
		/// because the ad was ready.
		/// </summary>
		protected void OnRewardedVideoAdClosed(object sender, EventArgs e) {
			this.LogMessage("Rewarded Video Ad Closed");
			this.RewardedClosed();
			this.RewardedReadyChanged(false);
		}

		/// <summary>
		/// The reward callback is separate from closing; a closed video may or may not have raised
		/// OnRewardedCompleted before.
		/// </summary>
		protected void OnRewardedVideoAdRewarded(object sender, Reward e) {
			this.LogMessage("Rewarded Video Ad Rewarded");
			this.RewardedCompleted();
		}

		protected void OnRewardedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
			this.LogMessage("Rewarded Video Ad Failed To Load: " + e.Message, true);
			this.RewardedReadyChanged(false);
		}

		protected void OnRewardedVideoAdLeavingApplication(object sender, EventArgs e) {
			this.LogMessage("Rewarded Video Ad Leaving Application");
		}

		protected void OnRewardedVideoAdLoaded(object sender, EventArgs e) {
			this.LogMessage("Rewarded Video Ad Loaded");
			this.RewardedReadyChanged(true);
		}

		protected void OnRewardedVideoAdOpening(object sender, EventArgs e) {
			this.LogMessage("Rewarded Video Ad Opening");
			this.RewardedShown();
		}

		protected void OnRewardedVideoAdStarted(object sender, EventArgs e) {
			this.LogMessage("Rewarded Video Ad Started");
		}
	}
}

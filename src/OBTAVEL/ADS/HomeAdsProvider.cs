/*
 * Variant of GoogleAdsProvider that reads banner and interstitial IDs from HOMEADS_ keys and
 * reports AdNetwork.HomeAds; HOMEADS_BANNER_ID exposes the banner key publicly, and rewarded still
 * uses the base key.
 */
using GoogleMobileAds.Api;

namespace OBTAVEL.ADS {
	public class HomeAdsProvider : GoogleAdsProvider {
		public const string HOMEADS_BANNER_ID = "HOMEADS_BANNER_ID";

		private const string banner_param = "HOMEADS_BANNER_ID";

		private const string interstitial_param = "HOMEADS_INTERSTITIAL_ID";

		private string[] necessary_params = new string[2]
		{
			banner_param,
			interstitial_param
		};

		private AdNetwork net = AdNetwork.HomeAds;

		public override AdNetwork GetNetworkType() {
			return this.net;
		}

		protected override string GetBannerParam() {
			return banner_param;
		}

		protected override string GetInterstitialParam() {
			return interstitial_param;
		}

		public override string[] GetNecessaryParams() {
			return this.necessary_params;
		}
	}
}

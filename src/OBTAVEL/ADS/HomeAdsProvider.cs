using GoogleMobileAds.Api;

namespace OBTAVEL.ADS {
	/// <summary>
	/// A base provider variant that takes its banner and interstitial ids from the HOMEADS keys and
	/// reports AdNetwork.HomeAds. The rewarded lookup still uses the base key.
	/// </summary>
	public class HomeAdsProvider : GoogleAdsProvider {
		public const string HOMEADS_BANNER_ID = "HOMEADS_BANNER_ID";

		private const string banner_param = "HOMEADS_BANNER_ID";

		private const string interstitial_param = "HOMEADS_INTERSTITIAL_ID";

		private string[] necessary_params = new string[2]
		{
			"HOMEADS_BANNER_ID",
			"HOMEADS_INTERSTITIAL_ID"
		};

		private AdNetwork net = AdNetwork.HomeAds;

		public override AdNetwork GetNetworkType() {
			return this.net;
		}

		protected override string GetBannerParam() {
			return "HOMEADS_BANNER_ID";
		}

		protected override string GetInterstitialParam() {
			return "HOMEADS_INTERSTITIAL_ID";
		}

		public override string[] GetNecessaryParams() {
			return this.necessary_params;
		}
	}
}

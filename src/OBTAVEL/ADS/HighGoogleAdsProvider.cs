using GoogleMobileAds.Api;
using UnityEngine;

namespace OBTAVEL.ADS {
	/// <summary>
	/// Same behaviour as the base provider, but reads its banner and interstitial ids from the
	/// HIGHGAD keys. The rewarded key is not overridden, so the base key still applies.
	/// </summary>
	public class HighGoogleAdsProvider : GoogleAdsProvider {
		private const string banner_param = "HIGHGAD_BANNER_ID";

		private const string interstitial_param = "HIGHGAD_INTERSTITIAL_ID";

		private string[] necessary_params = new string[2]
		{
			"HIGHGAD_BANNER_ID",
			"HIGHGAD_INTERSTITIAL_ID"
		};

		private AdNetwork net = AdNetwork.HighGAD;

		public override AdNetwork GetNetworkType() {
			return this.net;
		}

		protected override string GetBannerParam() {
			return "HIGHGAD_BANNER_ID";
		}

		protected override string GetInterstitialParam() {
			return "HIGHGAD_INTERSTITIAL_ID";
		}

		public override string[] GetNecessaryParams() {
			return this.necessary_params;
		}
	}
}

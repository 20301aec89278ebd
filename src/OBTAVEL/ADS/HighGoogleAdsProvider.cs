/*
 * Variant of GoogleAdsProvider that reads banner and interstitial IDs from HIGHGAD_ keys and
 * reports AdNetwork.HighGAD; the rewarded ID is still read under the base class's key.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace OBTAVEL.ADS {
	public class HighGoogleAdsProvider : GoogleAdsProvider {
		private const string banner_param = "HIGHGAD_BANNER_ID";

		private const string interstitial_param = "HIGHGAD_INTERSTITIAL_ID";

		private string[] necessary_params = new string[2]
		{
			banner_param,
			interstitial_param
		};

		private AdNetwork net = AdNetwork.HighGAD;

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

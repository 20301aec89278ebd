using System;

namespace OBTAVEL
{
    /// <summary>
    /// One entry of OBTAVELSettings.ads_provider_settings: a parameter name such as
    /// "GOOGLEADS_BANNER_ID" and its value (the ad unit id).
    /// </summary>
    [Serializable]
    public class AdsProviderSetting
    {
        public string param;
        public string value;
    }
}

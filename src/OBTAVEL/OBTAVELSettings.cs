using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Project settings, read once from Resources/OBTAVELSettings.json on first use.
    /// </summary>
    [Serializable]
    public class OBTAVELSettings
    {
        public const string resource_path = "OBTAVELSettings";

        /// <summary>
        /// Minimum seconds between two interstitials, and between two rewarded videos.
        /// </summary>
        public float ads_interstitial_delay;
        public float ads_rewarded_vidoe_delay;

        public bool analytics_manager_debug;
        public bool manager_google_debug;

        /// <summary>
        /// Ad unit ids by parameter name; the prefix of a name (GOOGLEADS_, MIDGAD_, HIGHGAD_,
        /// HOMEADS_) tells which provider uses it.
        /// </summary>
        public List<AdsProviderSetting> ads_provider_settings = new List<AdsProviderSetting>();

        private static OBTAVELSettings instance;

        public static OBTAVELSettings settings
        {
            get
            {
                if (instance == null)
                {
                    instance = Load();
                }
                return instance;
            }
        }

        /// <summary>
        /// A missing or unreadable file is reported; the defaults (no delays, no debug output, no
        /// ad providers) are used then, so callers never see null.
        /// </summary>
        private static OBTAVELSettings Load()
        {
            OBTAVELSettings result = null;
            var asset = Resources.Load<TextAsset>(resource_path);
            if (asset != null)
            {
                result = JsonUtility.FromJson<OBTAVELSettings>(asset.text);
            }
            if (result == null)
            {
                Debug.LogError("OBTAVELSettings: Resources/" + resource_path + " not found or empty, defaults are used");
                result = new OBTAVELSettings();
            }
            if (result.ads_provider_settings == null)
            {
                result.ads_provider_settings = new List<AdsProviderSetting>();
            }
            return result;
        }
    }
}

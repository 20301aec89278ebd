// Stand-in for the NeatPlug AdMob plugin's AdmobAd and AdmobAdAgent (not available here): only their
// banner type enums, which the project converts its ad sizes to.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType
    {
        Universal_Banner_320x50,
        Universal_SmartBanner,
        Tablets_IAB_MRect_300x250,
        Tablets_IAB_Banner_468x60,
        Tablets_IAB_LeaderBoard_728x90,
        Tablets_IAB_SkyScraper_160x600
    }
}

public class AdmobAdAgent : MonoBehaviour
{
    public enum BannerAdType
    {
        Universal_Banner_320x50,
        Universal_SmartBanner,
        Tablets_IAB_MRect_300x250,
        Tablets_IAB_FullSize_468x60,
        Tablets_IAB_LeaderBoard_728x90,
        Tablets_IAB_SkyScraper_160x600
    }
}

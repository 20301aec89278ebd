/*
 * Analytics event identifiers with fixed numeric codes, and a byte-sized reply code for a special
 * offer.
 */
namespace OBTAVEL {
    public enum AnalyticsEvents {
        StartApplication = 0,
        CloseApplication = 1,
        LogScreen = 2,
        BannerClicked = 3,
        InterstitialClicked = 4,
        OpenPub = 5,
        OpenPromo = 6,
        Custom = 7,
        NeatPlugError = 8,
        HomeAdsError = 9,
        LevelComplete = 10,
        DownloadFromServer = 11,
        Notification = 12,
        /// <summary>
        /// Event codes run consecutively from 0 to 13, so each event has a distinct value.
        /// </summary>
        VersionApplication = 13,
    }
    //custom reply to special offer
    public enum OfferReply : byte {
        Skipped = 0,
        ShownNoAds = 1,
        ShowWithAds = 2
    }
}

using System;
using GoogleMobileAds.Api;


namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Attach both event handlers before calling LoadAd, or a result raised before a handler is
    /// added is missed.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when a native ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a native custom template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a native ad with the given request.
        void LoadAd(AdRequest request);
    }
}

using System.Collections.Generic;


namespace GoogleMobileAds.Common
{
    /// <summary>
    /// No method takes an ad id, so each instance stands for one loaded ad that all its calls act
    /// on.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the template id of the ad.
        string GetTemplateId();

        // Gets then image with given key asset and returns byte array.
        byte[] GetImageByteArray(string key);

        // Gets a list of all the image asset names.
        List<string> GetAvailableAssetNames();

        // Gets then text with given key asset.
        string GetText(string key);

        // Perform click on the asset.
        void PerformClick(string assetName);

        // Records the impression of an ad.
        void RecordImpression();
    }
}

// Stand-in for the Google Mobile Ads Unity plugin (legacy 3.x API, not available here):
// GoogleMobileAds.Api.AdRequest with its Builder, AdSize and AdPosition.

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        // The settings are not kept: the stand-in ad service answers every request alike.
        public class Builder
        {
            public Builder()
            {
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        // The smart banner takes the screen's width and a height chosen by the device (0 x 0 here).
        public static readonly AdSize SmartBanner = new AdSize(0, 0) { IsSmartBanner = true };

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsSmartBanner { get; private set; }

        public override string ToString()
        {
            return IsSmartBanner ? "SmartBanner" : Width + "x" + Height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}

// Stand-in for the Google Mobile Ads Unity plugin (legacy 3.x API, not available here):
// GoogleMobileAds.Api.AdRequest with its Builder, AdSize and AdPosition.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public Dictionary<string, string> Extras { get; private set; }

        public bool? TagForChildDirectedTreatment { get; private set; }

        AdRequest(Builder builder)
        {
            Extras = new Dictionary<string, string>(builder.extras);
            TagForChildDirectedTreatment = builder.childDirected;
        }

        public class Builder
        {
            internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
            internal bool? childDirected;

            public Builder()
            {
            }

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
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

/*
 * Immutable width and height pair with a set of preset banner sizes, value equality, and
 * conversion to screen pixels. The explicit operators map presets to the banner types of the ad
 * SDKs by comparing with ==, which matches on w and h only. Smart_banner is a 1x1 marker, so any
 * AdSize(1, 1) converts as a smart banner.
 */
using UnityEngine;

namespace OBTAVEL.ADS
{
    public class AdSize
    {
        /// <summary>
        /// Mimic the admob's valid ad sizes, each of them has an explicit conversion to
        /// AdmobAd.BannerAdType, AdmobAdAgent.BannerAdType and GoogleMobileAds.Api.AdSize
        /// </summary>
        public static readonly AdSize Smart_banner = new AdSize(1, 1);
        public static readonly AdSize Standard_banner_320x50 = new AdSize(320, 50);
        /// <summary>
        /// Large_banner_320x100 and Native_banner_minimal_320x80 have no branch in either
        /// BannerAdType conversion, so both become Universal_Banner_320x50 there.
        /// </summary>
        public static readonly AdSize Large_banner_320x100 = new AdSize(320, 100);
        public static readonly AdSize IAB_medium_rectangle_300x250 = new AdSize(300, 250);
        public static readonly AdSize IAB_fullsize_banner_468x60 = new AdSize(468, 60);
        public static readonly AdSize IAB_leaderboard_728x90 = new AdSize(728, 90);
        public static readonly AdSize IAB_SkyScraper_160x600 = new AdSize(160, 600);
        public static readonly AdSize Native_banner_minimal_320x80 = new AdSize(320, 80);


        /// <summary>
        /// No range check is done, so zero or negative sizes are stored as given.
        /// </summary>
        public AdSize(int w, int h)
        {
            this.w = w;
            this.h = h;
        }

        /// <summary>
        /// Two nulls compare equal through the reference check, and one null gives false, so
        /// comparing against a preset never dereferences null.
        /// </summary>
        public static bool operator ==(AdSize s1, AdSize s2)
        {
            //return true if type and references are identicle
            if (ReferenceEquals(s1, s2))
            {
                return true;
            }
            //validate desired types are not null
            if (ReferenceEquals(s1, null) || ReferenceEquals(s2, null))
                return false;
            // Value comparison: new AdSize(320, 50) == Standard_banner_320x50 is true even though
            // the two are separate objects.
            return s1.w == s2.w && s1.h == s2.h;
        }

        public static bool operator !=(AdSize s1, AdSize s2)
        {
            return !(s1 == s2);
        }

        /// <summary>
        /// returns the size in pixels for the screen dpi, using 160 dpi as the base
        /// </summary>
        public Vector2 ConvertToPixels()
        {
            // Scales the size by Screen.dpi / 160. At 320 dpi the factor is 2, so 320x50 becomes
            // 640x100. If Unity cannot read the dpi, Screen.dpi is 0 and the result is (0, 0).
            Vector2 block = new Vector2(w, h);
            float ios_dpi = Screen.dpi/160;
            return block * ios_dpi;
        }
        public static Vector2 ConvertToPixels(AdSize size)
        {
            // A null size gives (0, 0) instead of calling the instance method.
            if (ReferenceEquals(size, null)) return Vector2.zero;
            return size.ConvertToPixels();
        }

        public Vector2 ToVector2()
        {
            return new Vector2(w,h);
        }
        /// <summary>
        /// Gives the raw w and h with no dpi scaling, the same as ToVector2.
        /// </summary>
        public static explicit operator Vector2(AdSize size)
        {
            return new Vector2(size.w, size.h);
        }

        /// <summary>
        /// just prints in tuple format
        /// </summary>
        public override string ToString()
        {
            // For example, Standard_banner_320x50 prints "(320 : 50)".
            return "(" + w + " : " + h + ")";
        }

        /// <summary>
        /// These are read by every conversion and by the equality and hash code, and they are fixed
        /// at construction.
        /// </summary>
        public readonly int w;
        public readonly int h;

        public static explicit operator GoogleMobileAds.Api.AdSize(AdSize ad_size)
        {
            // Smart_banner maps to the SDK's own smart banner. Every other size, presets included,
            // becomes a custom SDK size with the same w and h.
            if (ad_size == AdSize.Smart_banner)
            {
                return GoogleMobileAds.Api.AdSize.SmartBanner;
            }
            else
            {
                return new GoogleMobileAds.Api.AdSize(ad_size.w, ad_size.h);
            }
        }

        /// <summary>
        /// The checks run in order and return on the first preset that matches. Any size that is
        /// not one of the six listed presets falls through to the 320x50 banner.
        /// </summary>
        public static explicit operator AdmobAd.BannerAdType(AdSize size)
        {
            if (size == AdSize.IAB_fullsize_banner_468x60)
            {
                return AdmobAd.BannerAdType.Tablets_IAB_Banner_468x60;
            }
            else
                if (size == AdSize.IAB_leaderboard_728x90)
                {
                    return AdmobAd.BannerAdType.Tablets_IAB_LeaderBoard_728x90;
                }
                else
                    if (size == AdSize.IAB_medium_rectangle_300x250)
                    {
                        return AdmobAd.BannerAdType.Tablets_IAB_MRect_300x250;
                    }
                    else
                        if (size == AdSize.IAB_SkyScraper_160x600)
                        {
                            return AdmobAd.BannerAdType.Tablets_IAB_SkyScraper_160x600;
                        }
                        else
                            if (size == AdSize.Standard_banner_320x50)
                            {
                                return AdmobAd.BannerAdType.Universal_Banner_320x50;
                            }
                            else
                                if (size == AdSize.Smart_banner)
                                {
                                    return AdmobAd.BannerAdType.Universal_SmartBanner;
                                }
            return AdmobAd.BannerAdType.Universal_Banner_320x50;
        }

        /// <summary>
        /// This mirrors the AdmobAd mapping, except that the 468x60 preset maps to the member named
        /// FullSize in this type.
        /// </summary>
        public static explicit operator AdmobAdAgent.BannerAdType(AdSize size)
        {
            if (size == AdSize.IAB_fullsize_banner_468x60)
            {
                return AdmobAdAgent.BannerAdType.Tablets_IAB_FullSize_468x60;
            }
            else
                if (size == AdSize.IAB_leaderboard_728x90)
                {
                    return AdmobAdAgent.BannerAdType.Tablets_IAB_LeaderBoard_728x90;
                }
                else
                    if (size == AdSize.IAB_medium_rectangle_300x250)
                    {
                        return AdmobAdAgent.BannerAdType.Tablets_IAB_MRect_300x250;
                    }
                    else
                        if (size == AdSize.IAB_SkyScraper_160x600)
                        {
                            return AdmobAdAgent.BannerAdType.Tablets_IAB_SkyScraper_160x600;
                        }
                        else
                            if (size == AdSize.Standard_banner_320x50)
                            {
                                return AdmobAdAgent.BannerAdType.Universal_Banner_320x50;
                            }
                            else
                                if (size == AdSize.Smart_banner)
                                {
                                    return AdmobAdAgent.BannerAdType.Universal_SmartBanner;
                                }
            return AdmobAdAgent.BannerAdType.Universal_Banner_320x50;
        }

        public override bool Equals(object obj)
        {
            // A null argument fails the type test, so Equals(null) returns false.
            if (!(obj is AdSize))
            {
                return false;
            }

            AdSize size = (AdSize)obj;
            // Matches operator == so that Equals and == agree for non-null sizes.
            return w == size.w &&
                   h == size.h;
        }

        public override int GetHashCode()
        {
            // Combines w and h with fixed multipliers, so equal sizes always hash alike, as Equals
            // requires.
            int hashCode = -1930607363;
            hashCode = hashCode * -1521134295 + w.GetHashCode();
            hashCode = hashCode * -1521134295 + h.GetHashCode();
            return hashCode;
        }
    }
}

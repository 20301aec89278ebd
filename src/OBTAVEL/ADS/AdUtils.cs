/*
 * Estimates how big a banner will be on the current screen and where it will sit, mainly to lay
 * out or draw a debug overlay. A static table of reference screens, each with a reference banner
 * width, is searched for the entry whose aspect ratio is nearest the screen's. The banner is
 * scaled by that entry's banner width divided by 320, and by the screen's long side divided by the
 * reference long side. GetBannerTopLeftCorner then places that size in GUI coordinates, with the
 * origin at the top left. GetBannerRect and DrawBannerRectGUI combine the two steps to draw a
 * translucent button.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBTAVEL.ADS
{
    public static class AdUtils
    {
        /// <summary>
        /// One reference screen: its resolution, its aspect ratio, and how much wider its banner is
        /// than the 320-unit base.
        /// </summary>
        private class BannerProp
        {
            public Vector2 resolution;
            public float aspect;
            public float banner_scale;

            public BannerProp(Vector2 banner_size, Vector2 resolution)
            {
                // All table resolutions are landscape, so aspect is at least 1. This matches the
                // long-over-short ratio that GetAdSizeForScreen computes.
                this.aspect = resolution.x / resolution.y;
                this.resolution = resolution;
                this.banner_scale = banner_size.x / 320f;
            }

            public float GetScreenScale(float width, float height)
            {
                // Uses long sides so that orientation does not matter. For example, a 2960x1440
                // screen against the 1110x540 entry gives 2960/1110 ≈ 2.667.
                return Mathf.Max(width, height) / Mathf.Max( resolution.x, resolution.y );
            }

            public Vector2 GetAdSizeOnScreen(AdSize ad_size, float screen_width, float screen_height)
            {
                float screen_scale = GetScreenScale(screen_width, screen_height);
                // For the 16:9 entry, banner_scale = 960*1.1/320 = 3.3. On a 1920x1080 screen the
                // screen scale is 1, so s = 3.3 and 320x50 becomes 1056x165.
                float s = banner_scale * screen_scale;
                if (ad_size == AdSize.Smart_banner)
                {
                    // A smart banner spans the live Screen.width, not the width passed in, and is
                    // 40 units tall scaled by s.
                    return new Vector2( Screen.width, 40f*s );
                }
                return ad_size.ToVector2() * s;
            }
        }

        private static List<BannerProp> banner_aspects;
        /// <summary>
        /// Fills a local list and then assigns it to the field. The entries are added in ascending
        /// aspect order (about 1.333, 1.667, 1.778, 2.0, 2.056), which GetBannerProp depends on.
        /// </summary>
        static AdUtils()
        {
            List<BannerProp> banner_aspects = new List<BannerProp>();
            //IAB tablet with aspect 4:3
            banner_aspects.Add(new BannerProp(new Vector2(640, 100), new Vector2(2048, 1536)));
            //phone with aspect 5:3
            banner_aspects.Add(new BannerProp(new Vector2(480, 75), new Vector2(800, 480)));
            //phone with aspect 16:9, scaled by 1.1 for more space
            banner_aspects.Add(new BannerProp(new Vector2(960, 150)*1.1f, new Vector2(1920, 1080)));
            //phone with aspect 2:1
            banner_aspects.Add(new BannerProp(new Vector2(640, 100), new Vector2(1280, 640)));
            //phone with aspect 2.06:1, scaled by 1.1 for more space
            banner_aspects.Add(new BannerProp(new Vector2(480, 75)*1.1f, new Vector2(1110, 540)));
            AdUtils.banner_aspects = banner_aspects;
        }

        /// <summary>
        /// Returns a GUI-space top-left corner, with y measured down from the top. Bottom_Centered
        /// on 1920x1080 with a 1056x165 banner gives (432, 915). Positions not listed give (0, 0).
        /// </summary>
        public static Vector2 GetBannerTopLeftCorner(this AdPosition ad_position, Vector2 ad_size_px)
        {
            Vector2 tr = Vector2.zero;
            switch (ad_position)
            {
                case AdPosition.Bottom_Centered:
                    tr.y = Screen.height - ad_size_px.y;
                    tr.x = Screen.width * 0.5f - ad_size_px.x * 0.5f;
                    break;
                case AdPosition.Top_Centered:
                    tr.y = 0;
                    tr.x = Screen.width * 0.5f - ad_size_px.x * 0.5f;
                    break;
                case AdPosition.Bottom_Left:
                    tr.y = Screen.height - ad_size_px.y;
                    tr.x = 0;
                    break;
                case AdPosition.Bottom_Right:
                    tr.y = Screen.height - ad_size_px.y;
                    tr.x = Screen.width - ad_size_px.x;
                    break;
                case AdPosition.Top_Left:
                    tr.y = 0;
                    tr.x = 0;
                    break;
                case AdPosition.Top_Right:
                    tr.y = 0;
                    tr.x = Screen.width - ad_size_px.x;
                    break;
                case AdPosition.Middle_Centered:
                    tr.y = Screen.height * 0.5f - ad_size_px.y * 0.5f;
                    tr.x = Screen.width * 0.5f - ad_size_px.x * 0.5f;
                    break;
                case AdPosition.Middle_Left:
                    tr.y = Screen.height * 0.5f - ad_size_px.y * 0.5f;
                    tr.x = 0;
                    break;
                case AdPosition.Middle_Right:
                    tr.y = Screen.height * 0.5f - ad_size_px.y * 0.5f;
                    tr.x = Screen.width - ad_size_px.x;
                    break;
                default:
                    break;
            }
            return tr;
        }

        /// <summary>
        /// returns a banner prop in banner_aspects which is closest to aspect
        /// returns null if banner_aspects is empty
        /// </summary>
        private static BannerProp GetBannerProp(float aspect)
        {
            // Walks to the first entry whose aspect is not below the target, then steps back one
            // if the previous entry is closer. For 1.9, the walk stops at 2.0 (0.1 away) rather
            // than 1.778 (0.122 away). An aspect above every entry ends on the last entry, and an
            // aspect below every entry ends on the first.
            int banner_index = -1;
            for (int i = 0; i < banner_aspects.Count; i++)
            {
                banner_index = i;
                if (aspect <= banner_aspects[banner_index].aspect)
                {
                    if (banner_index > 0 && (aspect - banner_aspects[banner_index - 1].aspect < banner_aspects[banner_index].aspect - aspect))
                        banner_index--;
                    break;
                }
            }
            return banner_index >= 0 ? banner_aspects[banner_index] : null;
        }

        public static Vector2 GetAdSizeForScreen(this AdSize ad_size, float screen_width, float screen_height)
        {
            // Long side over short side, so portrait and landscape screens pick the same entry.
            float aspect = Mathf.Max(screen_width, screen_height) / Mathf.Min(screen_width, screen_height);
            BannerProp p = GetBannerProp(aspect);
            if(p != null) return p.GetAdSizeOnScreen(ad_size,screen_width,screen_height);
            return Vector2.zero;
        }

        /// <summary>
        /// returns the banner size on current screen using the sizes provided in banner_aspects
        /// returns Vector2.zero if not gets size
        /// </summary>
        public static Vector2 GetAdSizeForCurrentScreen(this AdSize ad_size)
        {
            return ad_size.GetAdSizeForScreen(Screen.width, Screen.height);
        }

        /// <summary>
        /// GetBannerRect is evaluated before GUI.Button draws, so the translucent tint it sets on
        /// GUI.color applies to this button.
        /// </summary>
        public static void DrawBannerRectGUI(AdSize banner_size, AdPosition banner_pos, float aspect = 0, Color color = default(Color), string label = "")
        {
            GUI.Button(GetBannerRect(banner_size, banner_pos, aspect, color), label + banner_size.ToString() + "\nDebug content overlap at\n800x480 and 2960x1440 resolutions");
        }

        public static Rect GetBannerRect(AdSize banner_size, AdPosition banner_pos, float aspect, Color color)
        {
            Vector2 ad_sz = Vector2.zero;
            // An aspect of 0 means "use the current screen's aspect". Any other value only chooses
            // the table entry; scaling still uses the live Screen size.
            if (aspect == 0)
            {
                ad_sz = banner_size.GetAdSizeForCurrentScreen();
            }
            else
            {
                BannerProp p = GetBannerProp(aspect);
                if(p != null) ad_sz = p.GetAdSizeOnScreen(banner_size,Screen.width,Screen.height);
            }
            Vector2 tl = banner_pos.GetBannerTopLeftCorner(ad_sz);
            if (color == default(Color))
            {
                color = Color.white;
            }
            // Alpha is always forced to 0.5. GUI.color stays set after return, so later GUI calls
            // are tinted until someone resets it.
            color.a = 0.5f;
            GUI.color = color;
            return new Rect(tl.x, tl.y, ad_sz.x, ad_sz.y);
        }
    }
}

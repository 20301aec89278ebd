/*
 * Base component that passes the banner's pixel size and a normalized anchor to subclasses through
 * BannerUpdated. The panel is updated once on enable, and again whenever ads are enabled or
 * disabled or the banner is shown, hidden or refreshed. Each update reads the current values from
 * ManagerGoogle. Subclasses that override OnEnable or OnDisable must call the base versions to
 * keep the subscriptions paired.
 */
using UnityEngine;

namespace OBTAVEL.ADS
{
    public class BannerListener : MonoBehaviour
    {
        /// <summary>
        /// ContextMenu lets this be run from the component's Inspector menu to force a refresh.
        /// </summary>
        [ContextMenu("UpdateBanner")]
        protected void UpdateBannerPanel()
        {
            // Event arguments are ignored; size and position are always re-read from ManagerGoogle
            // at the moment of the call.
            BannerUpdated(ManagerGoogle.GetBannerSizeInPX(), GetAnchor(ManagerGoogle.GetAdPos()));
        }
        protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor) { }
        /// <summary>
        /// Updates once before subscribing, so the layout is right even if no event arrives.
        /// </summary>
        protected virtual void OnEnable()
        {
            UpdateBannerPanel();
            ManagerGoogle.OnAdsEnabled += OnAdsEnabledChanged;
            AdsInterop.OnHideBannerAd += UpdateBannerPanel;
            AdsInterop.OnShowBannerAd += OnBannerShown;
            AdsInterop.OnRefreshBannerAd += OnBannerRefreshed;
        }

        /// <summary>
        /// Removes exactly the handlers OnEnable added. Without this, a disabled or destroyed
        /// component would still be called by the static events.
        /// </summary>
        protected virtual void OnDisable()
        {
            ManagerGoogle.OnAdsEnabled -= OnAdsEnabledChanged;
            AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
            AdsInterop.OnShowBannerAd -= OnBannerShown;
            AdsInterop.OnRefreshBannerAd -= OnBannerRefreshed;
        }
        /// <summary>
        /// These adapters drop the event arguments so that every event leads to the same
        /// UpdateBannerPanel call.
        /// </summary>
        private void OnAdsEnabledChanged(bool param) { UpdateBannerPanel(); }
        private void OnBannerShown(bool param) { UpdateBannerPanel(); }
        private void OnBannerRefreshed(AdPosition pos, AdSize size) { UpdateBannerPanel(); }
        /// <summary>
        /// Gives a normalized anchor with y = 0 at the bottom and 1 at the top. This is the reverse
        /// of the top-down GUI coordinates in AdUtils.GetBannerTopLeftCorner. Unlisted positions
        /// give (0, 0), the bottom left.
        /// </summary>
        private Vector2 GetAnchor(AdPosition ad_position)
        {
            Vector2 tr = Vector2.zero;
            switch (ad_position)
            {
                case AdPosition.Bottom_Centered:
                    tr.y = 0;
                    tr.x = 0.5f;
                    break;
                case AdPosition.Top_Centered:
                    tr.y = 1;
                    tr.x = 0.5f;
                    break;
                case AdPosition.Bottom_Left:
                    tr.y = 0;
                    tr.x = 0;
                    break;
                case AdPosition.Bottom_Right:
                    tr.y = 0;
                    tr.x = 1;
                    break;
                case AdPosition.Top_Left:
                    tr.y = 1;
                    tr.x = 0;
                    break;
                case AdPosition.Top_Right:
                    tr.y = 1;
                    tr.x = 1;
                    break;
                case AdPosition.Middle_Centered:
                    tr.y = 0.5f;
                    tr.x = 0.5f;
                    break;
                case AdPosition.Middle_Left:
                    tr.y = 0.5f;
                    tr.x = 0;
                    break;
                case AdPosition.Middle_Right:
                    tr.y = 0.5f;
                    tr.x = 1;
                    break;
                default:
                    break;
            }
            return tr;
        }
    }
}

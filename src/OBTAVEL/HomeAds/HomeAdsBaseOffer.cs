/*
 * Decides when to send the player to an ad scene and then show an interstitial there, as an
 * ISceneOffer. StaticAwake registers one HomeAdsOffer at startup and forces it when the game was
 * opened from the push-ads notification. TryShow works in two steps: on a qualifying scene it
 * redirects to OfferScene, and once on that scene it tries an interstitial. Subclasses supply the
 * offer scene and the list of scenes after which a redirect is wanted.
 */
using UnityEngine;
using OBTAVEL.ADS;
using OBTAVEL;
using OBTAVEL.PopularNotify;

namespace OBTAVEL.HomeAds
{
    public abstract class HomeAdsBaseOffer: ISceneOffer
    {
        public const string ACTION_OPEN_NOTIFY = "NotificationPushAds";

        /// <summary>
        /// Static and starting at 0, so the time check passes until the first redirect pushes it
        /// out of reach.
        /// </summary>
        static float timeNextShow;
        public static bool nextShowByOpenNotify;
        /// <summary>
        /// Stays true unless the ads provider settings contain a HOMEADS_INTERSTITIAL_ID entry.
        /// </summary>
        public static bool isSkipInterOnSessin = true;

        public abstract Scenes OfferScene();
        public abstract Scenes[] ScenesList();

        //----------------------------------------------------------------------------
        public bool is_force_show;
        public HomeAdsBaseOffer(bool is_force_show = false)
        {
            this.is_force_show = is_force_show;
        }

        public int priority { get { return -100; } }

        [AwakeStatic]
        public static void StaticAwake()
        {
            AwakeStaticAttribute.Done(typeof(HomeAdsBaseOffer));
            foreach (var setting in OBTAVELSettings.settings.ads_provider_settings)
            {
                if (setting.param == "HOMEADS_INTERSTITIAL_ID")
                {
                    isSkipInterOnSessin = false;
                    break;
                }
            }

            PopularityRating.OnInitialize += HomeChildrenAdsData.InitChildrenAds;

            string launchIntent = NativeNotifications.GetLaunchIntent();
            // A launch from the push-ads notification makes the registered offer forced.
            nextShowByOpenNotify = launchIntent == ACTION_OPEN_NOTIFY;
            OffersManager.AddOffer(new HomeAdsOffer(nextShowByOpenNotify));
            if (nextShowByOpenNotify)
            {
                AnalyticsManager.LogEvent(AnalyticsEvents.Notification, "Open game by Push ads");
            }
        }

        public static void ForceShowNextScene()
        {
            var offer = OffersManager.Find<HomeAdsOffer>();
            if (offer == null)
            {
                OffersManager.AddOffer(new HomeAdsOffer(true));
            }
            else
            {
                offer.is_force_show = true;
            }
        }

        public static bool isHomeInterstitialReady
        {
            get
            {
                bool result;
                // Children games, skipped sessions and the editor report ready without checking
                // any ad network.
                if (HomeChildrenAdsData.isChildrenGame || isSkipInterOnSessin || Application.isEditor)
                {
                    result = true;
                }
                else
                {
                    var eventSourceData = AdEventsListener.GetAdReady(AdEventsListener.EventSource.Interstitial);
                    result = false;
                    // If no HomeAds entry exists, TryGetValue leaves result false.
                    eventSourceData.TryGetValue(AdNetwork.HomeAds.ToString(), out result);
                }
                return result;
            }
        }

        public virtual bool IsEmpty()
        {
            // On iPhone the offer is always empty; elsewhere it is empty only when unforced and
            // the subclass lists no scenes.
            return Application.platform == RuntimePlatform.IPhonePlayer ||
                (!is_force_show && ScenesList().Length == 0);
        }

        public virtual OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            if (current_scene == OfferScene())
            {
                // The force flag is cleared on arrival, so a forced redirect happens once.
                is_force_show = false;
                if (!HomeChildrenAdsData.isChildrenGame && ManagerGoogle.ShowInterstitial(true, true))
                {
                    return OfferReply.ShowWithAds;
                }
            }
            else if (ExtraConditions(current_scene, target_scene))
            {
                // Time.time plus float.MaxValue rounds to about float.MaxValue, so the timed check
                // never passes again and only a forced show can redirect.
                timeNextShow = Time.time + float.MaxValue;
                SceneLoader.SetTargetScene(OfferScene());
                return OfferReply.ShownNoAds;
            }
            return OfferReply.Skipped;
        }

        protected virtual bool ExtraConditions(Scenes current_scene, Scenes target_scene)
        {
            // When isSkipInterOnSessin is true and the game is not a children game, the last term
            // makes this false even when forced.
            return Application.internetReachability != NetworkReachability.NotReachable &&
                ManagerGoogle.IsAdmobEnabled() &&
                   (is_force_show ||
                    (timeNextShow < Time.time && IsNeedShowAfter(current_scene))) &&
                !(isSkipInterOnSessin && !HomeChildrenAdsData.isChildrenGame);
        }

        bool IsNeedShowAfter(Scenes current_Scene)
        {
            // Compares against the subclass's list, so an empty list blocks every unforced
            // redirect.
            foreach (var scene in ScenesList()) if (scene == current_Scene) return true;
            return false;
        }
    }
}

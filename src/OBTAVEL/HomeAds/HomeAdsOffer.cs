/*
 * Configures an ads offer whose scene is HomeADSBox and whose ScenesList returns Final, with a
 * time_interval of float.MaxValue. Both constructors forward the force-show flag to the base
 * class, and ExtraConditions adds nothing beyond the base check.
 */
namespace OBTAVEL.HomeAds
{
    public class HomeAdsOffer : HomeAdsBaseOffer
    {
        public const Scenes home_ads_scene = Scenes.HomeADSBox;

        public const float time_interval = float.MaxValue;

        public Scenes[] home_ads_after_end = new Scenes[] { Scenes.Final };

        /// <summary>
        /// The parameterless constructor passes false as the force-show flag.
        /// </summary>
        public HomeAdsOffer() : base(false) { }

        public HomeAdsOffer(bool is_force_show) : base(is_force_show) { }

        protected override bool ExtraConditions(Scenes current_scene, Scenes target_scene)
        {
            return base.ExtraConditions(current_scene, target_scene);
        }

        public override Scenes OfferScene()
        {
            return home_ads_scene;
        }

        public override Scenes[] ScenesList()
        {
            return home_ads_after_end;
        }
    }
}

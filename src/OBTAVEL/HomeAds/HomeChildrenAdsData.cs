using OBTAVEL.PopularNotify;

namespace OBTAVEL.HomeAds
{
    /// <summary>
    /// Whether this game is a children's game, from the popularity data: then the home ads offer
    /// shows its scene without an interstitial.
    /// </summary>
    public static class HomeChildrenAdsData
    {
        /// <summary>
        /// False until the popularity data is initialised.
        /// </summary>
        public static bool isChildrenGame = false;

        /// <summary>
        /// Subscribed to PopularityRating.OnInitialize: this game is a children's game when its
        /// application id is in the data's childrenGames list.
        /// </summary>
        public static void InitChildrenAds(PopularityData data, PopularityRating rating)
        {
            isChildrenGame = data != null && data.childrenGames != null &&
                PopularityRating.FindAliasInList(ConstSettings.application_id, data.childrenGames) != PopularityRating.NOT_EXIST_IN_LIST;
        }
    }
}

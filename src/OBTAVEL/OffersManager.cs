using System.Collections.Generic;
using System.Linq;

namespace OBTAVEL
{
    /// <summary>
    /// Registered scene offers. On each scene switch the offers are asked by priority, the highest
    /// first, and the first one that does not skip ends the round.
    /// </summary>
    public static class OffersManager
    {
        private static readonly List<ISceneOffer> offers = new List<ISceneOffer>();

        public static void AddOffer(ISceneOffer offer)
        {
            if (offer != null && !offers.Contains(offer))
            {
                offers.Add(offer);
            }
        }

        /// <summary>
        /// The first registered offer of type T, or null.
        /// </summary>
        public static T Find<T>() where T : class, ISceneOffer
        {
            foreach (var offer in offers)
            {
                T found = offer as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Called by SceneLoader when a switch from current_scene to target_scene starts. Offers of
        /// equal priority keep the order they were added in.
        /// </summary>
        public static OfferReply CheckOffers(Scenes current_scene, Scenes target_scene)
        {
            // OrderByDescending is stable and works on a copy, so an offer may add another.
            var ordered = offers.OrderByDescending(offer => offer.priority).ToList();

            foreach (var offer in ordered)
            {
                if (offer.IsEmpty())
                {
                    continue;
                }
                OfferReply reply = offer.TryShow(current_scene, target_scene);
                if (reply != OfferReply.Skipped)
                {
                    return reply;
                }
            }
            return OfferReply.Skipped;
        }
    }
}

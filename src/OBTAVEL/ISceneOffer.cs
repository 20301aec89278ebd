namespace OBTAVEL
{
    /// <summary>
    /// An offer that SceneLoader consults on each scene switch through OffersManager. TryShow may
    /// redirect the switch with SceneLoader.SetTargetScene.
    /// </summary>
    public interface ISceneOffer
    {
        /// <summary>
        /// Offers with a higher priority are asked first.
        /// </summary>
        int priority { get; }

        /// <summary>
        /// True when the offer has nothing to show; it is then not asked.
        /// </summary>
        bool IsEmpty();

        OfferReply TryShow(Scenes current_scene, Scenes target_scene);
    }
}

namespace OBTAVEL
{
    /// <summary>
    /// Something on screen that can lead out of the app (a link, a store page, a promo), so ads are
    /// hidden while it is open. ExternalLinksManager counts the open ones.
    /// </summary>
    public interface IExternalLink : IExternalLinkView, IExternalLinkBuilder
    {
    }
}

using System;
using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Counts the external links open on screen. OnExternalLinksVisible(true) is raised when the
    /// first one opens and OnExternalLinksVisible(false) when the last one closes.
    /// </summary>
    public static class ExternalLinksManager
    {
        public static event Action<bool> OnExternalLinksVisible;

        private static readonly List<IExternalLink> links = new List<IExternalLink>();

        /// <summary>
        /// Adding a link that is already open changes nothing.
        /// </summary>
        public static void AddLink(IExternalLink link)
        {
            if (link == null || links.Contains(link))
            {
                return;
            }
            // A link component destroyed without closing (its scene unloaded) is not open.
            links.RemoveAll(open => open is UnityEngine.Object && !(UnityEngine.Object)open);

            links.Add(link);
            if (links.Count == 1)
            {
                Raise(true);
            }
        }

        /// <summary>
        /// Deleting a link that is not open changes nothing (panels delete their link whenever they
        /// close, open or not).
        /// </summary>
        public static void DeleteLink(IExternalLink link)
        {
            if (link != null && links.Remove(link) && links.Count == 0)
            {
                Raise(false);
            }
        }

        private static void Raise(bool visible)
        {
            if (OnExternalLinksVisible != null)
            {
                OnExternalLinksVisible(visible);
            }
        }
    }
}

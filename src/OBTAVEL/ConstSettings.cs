namespace OBTAVEL
{
    /// <summary>
    /// Constants of this application.
    /// </summary>
    public static class ConstSettings
    {
        /// <summary>
        /// The application id (package name) in the store; also the game's alias in the
        /// popularity data.
        /// </summary>
        public const string application_id = "com.studio.example.game";

        private const string market_url_prefix = "market://details?id=";

        /// <summary>
        /// The store page of this application, e.g. "market://details?id=com.studio.example.game".
        /// </summary>
        public static string GetApplicationMarketURL()
        {
            return market_url_prefix + application_id;
        }
    }
}

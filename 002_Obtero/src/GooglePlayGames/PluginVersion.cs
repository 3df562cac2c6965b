namespace GooglePlayGames
{

    /// <summary>
    /// Class containing Plugin version.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// Version key to be included in stats info.
        /// </summary>
        public const string VersionKeyCPP = "00911";
        /// <summary>
        /// VersionKey below follows VersionString's digits ("0.9.27" gives "00927"), so change the
        /// two together.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// Version string in int format
        public const int VersionInt = 2342;

        /// Version string (as major.minor.build)
        public const string VersionString = "0.9.27";    // Version displayed for the plugin.

        /// <summary>
        /// The plugin version for the native platform in use.
        /// </summary>
        public const string VersionKey = "00927";

        //Minimum gms core version the plugin needs for server auth code
        public const int MinGmsCoreVersionCode = 8115000;
        /// <summary>
        /// Raise this together with MinGmsCoreVersionCode above.
        /// </summary>
        public const string PlayServicesVersionConstraint = "8.1+";
    }
}

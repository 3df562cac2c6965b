namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to load data from.  This controls loading of snapshots.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Load from the generally available data associated with the user.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Load from the cache stored in network.  If the data is unavailable,
        /// it will fail to load.
        /// </summary>
        ReadNetworkOnly = 1
    }
}

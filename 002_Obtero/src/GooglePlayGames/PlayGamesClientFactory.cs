namespace GooglePlayGames
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native;
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// Play games client factory, providing the correct implementation of IPlayGamesClient for the
    /// platform in use.
    /// </summary>
    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// Gets the instance of PlayGamesClient for the current platform.
        /// </summary>
        /// <returns>The instance of the PlayGamesClient for the current platform.</returns>
        /// <param name="config">Configuration for the new client.</param>
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {
            // Editor play mode gets DummyClient so the Android native client is never built on the
            // desktop.
            if (UnityEngine.Application.isEditor)
            {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                // we are in the editor, so return the dummy client.
                return new DummyClient();
            }

            Logger.d("Creating Android IPlayGamesClient Client");
            // Any non-editor run is assumed to be Android here; there is no other platform branch.
            return new NativeClient(config, new AndroidClient());
        }
    }
}

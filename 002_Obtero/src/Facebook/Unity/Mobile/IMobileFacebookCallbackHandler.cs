namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// This interface allows the mobile object to get messages from the native SDKs and the UI.
    /// This doesn't belong on IFacebookCallbackHandler since that is also implemented on the
    /// other side and only some of these messages should be passed to Javascript
    /// </summary>
    internal interface IMobileFacebookCallbackHandler
        : IFacebookCallbackHandler
    {
        /// <summary>
        /// Each method receives the message for the matching request from the native SDK.
        /// </summary>
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);
    }
}

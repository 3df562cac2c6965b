/*
 * Extends IFacebook with a settable share dialog mode plus app invite and deferred app link
 * requests, each answered through a typed callback.
 */
namespace Facebook.Unity.Mobile
{
    using System;

    /// <summary>
    /// Mobile implementation of the <see cref="Facebook.Unity.IFacebook"/> interface.
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        ShareDialogMode ShareDialogMode { get; set; }

        void AppInvite(
            Uri appLinkUrl,
            Uri previewImageUrl,
            FacebookDelegate<IAppInviteResult> callback);

        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}

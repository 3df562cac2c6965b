using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    /// <summary>
    /// LoadAd starts a request. A loaded custom template raises OnCustomNativeTemplateAdLoaded, and
    /// a failure raises OnAdFailedToLoad.
    /// </summary>
    public interface IAdLoaderClient {
        // Disable warnings that say these events are never used.
        // These events are used by the android implementation.
#pragma warning disable 67
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;
#pragma warning restore 67

        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Image and text lookups are keyed by the asset names that GetAvailableAssetNames returns.
    /// </summary>
    public interface ICustomNativeTemplateClient {
        // Returns the id of the template for this ad.
        string GetTemplateId();

        // Gets a byte[] in the unity runtime for the given asset key.
        byte[] GetImageByteArray(string key);

        // Gets the set of available asset names.
        System.Collections.Generic.List<string> GetAvailableAssetNames();

        /// <summary>
        /// Text counterpart of GetImageByteArray, keyed by asset name.
        /// </summary>
        string GetText(string key);

        // Perform a specialized click event for this assetName.
        void PerformClick(string assetName);

        // Inform ad has been shown.
        void RecordImpression();
    }
}

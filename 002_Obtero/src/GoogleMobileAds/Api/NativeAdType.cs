namespace GoogleMobileAds.Api {
    /// <summary>
    /// Native ad type.
    /// </summary>
    public enum NativeAdType {
        /// <summary>
        /// Custom Template Ad.
        /// </summary>
        CustomTemplate
    };
}

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Gender.
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Unknown is 0, the default when no gender is set.
        /// </summary>
        Unknown,
        Male,
        Female
    };
}

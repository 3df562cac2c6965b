namespace GoogleMobileAds.Api
{
    // Represents the resolution of an in-app request.
    public enum PurchaseResolutionType
    {
        // The request to initiate an in-app purchase failed.
        Failure,

        // The request to initiate an in-app purchase succeeded.
        Success,

        // The request to initiate an in-app purchase was cancelled.
        Cancelled,

        /// <summary>
        /// Used when the requested product is not valid.
        /// </summary>
        InvalidProduct
    }
}

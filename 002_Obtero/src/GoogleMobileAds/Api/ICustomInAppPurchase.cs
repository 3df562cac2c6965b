namespace GoogleMobileAds.Api
{
    // Represents an in-app purchase initiated with the store.
    public interface ICustomInAppPurchase
    {
        // Identifier for the in-app purchase product.
        string ProductId { get; }

        // Records the in-app purchase (iOS Only).
        void RecordResolution(PurchaseResolutionType resolution);
    }
}

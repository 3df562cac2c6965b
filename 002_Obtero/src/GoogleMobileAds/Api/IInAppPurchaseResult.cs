namespace GoogleMobileAds.Api
{
    // Represents a completed in-app purchase.
    // Also see IDefaultInAppPurchaseProcessor.
    public interface IInAppPurchaseResult
    {
        // Identifier for the in-app purchase product.
        string ProductId { get; }

        // Signals that this in-app purchase was processed correctly.
        // For iOS, this will call finishTransaction:transaction.
        // For Android, finish purchase will consume the item of the same sku if it is a consumable.
        void FinishPurchase();
    }
}

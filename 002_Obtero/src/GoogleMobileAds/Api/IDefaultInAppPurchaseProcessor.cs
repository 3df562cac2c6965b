namespace GoogleMobileAds.Api
{

    // Represents your game logic for handling in-app purchases.
    // All methods are called on the main unity thread.
    public interface IDefaultInAppPurchaseProcessor
    {
        // This method is invoked when an in-app purchase has been completed by the user.
        // When you receive this callback, you should perform the following operations:
        //   1. Save off the current product purchase state (for example, write it to disk).
        //   2. Indicate to the SDK that the purchase has been handled succesfully,
        //      by calling IInAppPurchaseResult.FinishPurchase().
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Return true if the purchase of the given sku is valid.
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Public key used to check Android purchases.
        /// </summary>
        string AndroidPublicKey { get; }
    }

}

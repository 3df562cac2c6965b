namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchaseProcessor
    {
        // This method is invoked on the main thread when the client receives
        // a request to initiate an in-app purchase.
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}

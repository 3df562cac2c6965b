/*
 * Sends market and purchase calls to the backend and passes the results back through callbacks.
 * Each method builds a request object, adds named parameters, and hands it to
 * ApplicationLogic.Instance.Execute with a completion lambda. On success the lambda reads a typed
 * response from metadata.backendResult.responseObject and calls onSuccess; otherwise it passes the
 * metadata unchanged to onFailure. Several methods also copy the returned balance into the shared
 * MyUserData.Instance before calling onSuccess. Ids such as tradeID and orderID move between the
 * Galletec calls only through the caller, because the class keeps no fields of its own.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    /// <summary>
    /// Implements the six overridden MarketServiceGenerated operations and adds the Galletec and
    /// server-id calls; any client-side state it changes lives on MyUserData.Instance.
    /// </summary>
    public class MarketService : MarketServiceGenerated
    {
        public override void PurchaseAppstore(string receipt, MarketServiceGenerated.OnSuccessPurchaseAppstore onSuccess, AbstractService.OnFailure onFailure)
        {
            // An empty receipt means no request is sent: onSuccess runs at once with the cached
            // gold, a null message and a null item, so the caller gets the same callback shape as
            // a purchase that granted nothing.
            if (string.IsNullOrEmpty(receipt))
            {
                onSuccess(MyUserData.Instance.gold, null, null);
                return;
            }
            MarketPurchaseAppstoreRequest request = new MarketPurchaseAppstoreRequest();
            request.parameters.Add("receipt", receipt);
            // The lambda runs when the load completes, and each run calls exactly one of onSuccess
            // or onFailure; no BackendOption values are passed.
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseAppstoreResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseAppstoreResponse>();
                    // The gold is written to the singleton before onSuccess, so code that reads
                    // MyUserData.Instance.gold inside the callback already sees the new balance.
                    MyUserData.Instance.gold = response.gold;
                    // When the response has no marketItemId, no lookup is made and null is passed;
                    // when it has one, whatever GetMarketItem returns is passed on without a null
                    // check, unlike the filtering in PurchaseAu.
                    MarketItemLargeData marketItem = response.marketItemId.HasValue ? MasterDataManager.GetMarketItem(response.marketItemId.Value) : null;
                    onSuccess(response.gold, response.overflowMessage, marketItem);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public override void PurchaseGoogleplay(string signedData, string signature, MarketServiceGenerated.OnSuccessPurchaseGoogleplay onSuccess, AbstractService.OnFailure onFailure)
        {
            // Both the signed data and the signature must be non-empty; if either is missing, the
            // cached gold is reported and no request is made.
            if (string.IsNullOrEmpty(signedData) || string.IsNullOrEmpty(signature))
            {
                onSuccess(MyUserData.Instance.gold, null, null);
                return;
            }
            MarketPurchaseGoogleplayRequest request = new MarketPurchaseGoogleplayRequest();
            // The backend parameter keys are snake_case, while the C# arguments are camelCase.
            request.parameters.Add("signed_data", signedData);
            request.parameters.Add("signature", signature);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseGoogleplayResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseGoogleplayResponse>();
                    MyUserData.Instance.gold = response.gold;
                    MarketItemLargeData marketItem = response.marketItemId.HasValue ? MasterDataManager.GetMarketItem(response.marketItemId.Value) : null;
                    onSuccess(response.gold, response.overflowMessage, marketItem);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public override void PurchaseAu(string receiptData, string signature, MarketServiceGenerated.OnSuccessPurchaseAu onSuccess, AbstractService.OnFailure onFailure)
        {
            if (string.IsNullOrEmpty(receiptData) || string.IsNullOrEmpty(signature))
            {
                // Unlike the App Store and Google Play paths, the empty-input case passes an empty
                // list rather than null, so the callback can always iterate its third argument.
                onSuccess(MyUserData.Instance.gold, null, new List<MarketItemLargeData>());
                return;
            }
            MarketPurchaseAuRequest request = new MarketPurchaseAuRequest();
            request.parameters.Add("receipt_data", receiptData);
            request.parameters.Add("signature", signature);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseAuResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseAuResponse>();
                    MyUserData.Instance.gold = response.gold;
                    // One response can name several items, so they are collected into a list
                    // instead of being looked up singly.
                    List<MarketItemLargeData> marketItems = new List<MarketItemLargeData>();
                    foreach (int marketItemId in response.marketItemIds)
                    {
                        MarketItemLargeData marketItem = MasterDataManager.GetMarketItem(marketItemId);
                        // Ids that GetMarketItem cannot resolve are dropped. For example,
                        // marketItemIds [3, 7] where only 3 resolves gives a one-element list, so
                        // the list can be shorter than the id array.
                        if (marketItem != null)
                        {
                            marketItems.Add(marketItem);
                        }
                    }
                    onSuccess(response.gold, response.overflowMessage, marketItems);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public override void Agreement(bool isAdult, MarketServiceGenerated.OnSuccessAgreement onSuccess, AbstractService.OnFailure onFailure)
        {
            MarketAgreementRequest request = new MarketAgreementRequest();
            // The flag is sent as the integer 1 or 0, not as a boolean.
            request.parameters.Add("is_adult", isAdult ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The local flag takes the value of isAdult and is set only after the backend
                    // succeeds, so calling with false records false and a failed call leaves the
                    // old value.
                    MyUserData.Instance.isAgreedPurchase = isAdult;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public override void GoldInformation(bool isVerbose, MarketServiceGenerated.OnSuccessGoldInformation onSuccess, AbstractService.OnFailure onFailure)
        {
            MarketGoldInformationRequest request = new MarketGoldInformationRequest();
            // is_verbose is sent as 1 or 0 in the same way as the other flags; havingAmount is
            // read whatever flag is sent.
            request.parameters.Add("is_verbose", isVerbose ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketGoldInformationResponse response = metadata.backendResult.responseObject.GetContent<MarketGoldInformationResponse>();
                    // The total is stored in MyUserData.Instance.gold. The free and paid parts are
                    // nullable, and a missing part becomes 0: with free null and paid 120, the
                    // callback gets (havingAmount, 0, 120). A missing part therefore looks the
                    // same as a zero part.
                    MyUserData.Instance.gold = response.havingAmount;
                    int free = response.free.HasValue ? response.free.Value : 0;
                    int paid = response.paid.HasValue ? response.paid.Value : 0;
                    onSuccess(response.havingAmount, free, paid);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public override void CoinInformation(bool isVerbose, MarketServiceGenerated.OnSuccessCoinInformation onSuccess, AbstractService.OnFailure onFailure)
        {
            MarketCoinInformationRequest request = new MarketCoinInformationRequest();
            request.parameters.Add("is_verbose", isVerbose ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketCoinInformationResponse response = metadata.backendResult.responseObject.GetContent<MarketCoinInformationResponse>();
                    // The same handling as GoldInformation, but the total goes to
                    // MyUserData.Instance.coin and leaves gold unchanged.
                    MyUserData.Instance.coin = response.havingAmount;
                    int free = response.free.HasValue ? response.free.Value : 0;
                    int paid = response.paid.HasValue ? response.paid.Value : 0;
                    onSuccess(response.havingAmount, free, paid);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseGalletec(string tradeID, string productID, MarketServiceGenerated.OnSuccessOrderGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            // Only tradeID is checked. An empty one makes onSuccess run at once with an empty
            // string and no request, while productID is sent as given, even if empty.
            if (string.IsNullOrEmpty(tradeID))
            {
                onSuccess(string.Empty);
                return;
            }
            MarketPurchaseGalletecRequest request = new MarketPurchaseGalletecRequest();
            request.parameters.Add("tradeID", tradeID);
            request.parameters.Add("productID", productID);
            // The platform value 2 is a fixed constant, also sent by PurchaseIapGalletec and
            // PurchaseInfoGalletec.
            request.parameters.Add("platform", 2);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseGalletecResponse>();
                    // Only the trade id is returned. This order step changes no balance on
                    // MyUserData.
                    onSuccess(response.tradeID);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseQueryGalletec(string tradeID, MarketServiceGenerated.OnSuccessPurchaseGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            if (string.IsNullOrEmpty(tradeID))
            {
                // An empty tradeID gives the fixed values 0, an empty string, -99 and 0 at once,
                // with no request, so callers that branch on the code see -99 here.
                onSuccess(0, string.Empty, -99, 0);
                return;
            }
            MarketPurchaseQueryGalletecRequest request = new MarketPurchaseQueryGalletecRequest();
            request.parameters.Add("tradeID", tradeID);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // This reuses the response type of PurchaseGalletec. The gold it returns goes
                    // only to the callback and is not written to MyUserData, unlike the App Store,
                    // Google Play and Au paths.
                    MarketPurchaseGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseGalletecResponse>();
                    onSuccess(response.gold, response.tradeID, response.code, response.isFirstPay);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseIapGalletec(string shopIapID, MarketServiceGenerated.OnSuccessOrderIapGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            // No empty check: shopIapID is sent as given, and the backend's reply decides the
            // result.
            MarketPurchaseIapGalletecRequest request = new MarketPurchaseIapGalletecRequest();
            request.parameters.Add("shopIapID", shopIapID);
            request.parameters.Add("platform", 2);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseIapGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseIapGalletecResponse>();
                    // The orderID returned here is an id of the kind that CheckoutIapGalletec and
                    // PurchaseQueryIapGalletec take as input; the class itself does not keep it.
                    onSuccess(response.code, response.orderID);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void CheckoutIapGalletec(string orderID, string tradeID, MarketServiceGenerated.OnSuccessCheckoutIapGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            // Both ids are sent without checks, and success yields only the backend's code.
            MarketCheckoutIapGalletecRequest request = new MarketCheckoutIapGalletecRequest();
            request.parameters.Add("orderID", orderID);
            request.parameters.Add("tradeID", tradeID);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketCheckoutIapGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketCheckoutIapGalletecResponse>();
                    onSuccess(response.code);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseQueryIapGalletec(string orderID, MarketServiceGenerated.OnSuccessPurchaseQueryIapGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            MarketPurchaseQueryIapGalletecRequest request = new MarketPurchaseQueryIapGalletecRequest();
            request.parameters.Add("orderID", orderID);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Only the code is passed on; no local state changes.
                    MarketPurchaseQueryIapGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseQueryIapGalletecResponse>();
                    onSuccess(response.code);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseInfoGalletec(MarketServiceGenerated.OnSuccessPurchaseInfoGalletec onSuccess, AbstractService.OnFailure onFailure)
        {
            MarketPurchaseInfoGalletecRequest request = new MarketPurchaseInfoGalletecRequest();
            request.parameters.Add("platform", 2);
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MarketPurchaseInfoGalletecResponse response = metadata.backendResult.responseObject.GetContent<MarketPurchaseInfoGalletecResponse>();
                    // skuList is passed to the callback as deserialized, with no filtering or
                    // lookup in master data.
                    onSuccess(response.skuList);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public void PurchaseServerID(MarketServiceGenerated.OnSuccessServerID onSuccess, AbstractService.OnFailure onFailure)
        {
            // The request has no parameters, and on success billing_id is passed as the only
            // callback value.
            PurchaseServerIDRequest request = new PurchaseServerIDRequest();
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PurchaseServerIDResponse response = metadata.backendResult.responseObject.GetContent<PurchaseServerIDResponse>();
                    onSuccess(response.billing_id);
                }
                else
                {
                    onFailure(metadata);
                }
            }), new BackendOption[0]);
        }

        public delegate void OnSuccessPurchaseGold();
    }
}

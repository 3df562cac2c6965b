/*
 * Declares a POST call to "shop/sale_cutie_utility_item" with Required "session",
 * "user_cutie_utility_item_id" and "amount" keys, and asks for no signature. It mirrors the
 * utility purchase request except for the path and the "user_" id prefix.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// クレーユーティリティアイテム売却APIリクエストを表すクラス.
    /// </summary>
    public class ShopCutieUtilityItemSaleRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the key table once it has been built on the first read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "shop/sale_cutie_utility_item";
            }
        }

        /// <summary>
        /// POST, the same as the utility purchase.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Hands back the cached dictionary, so the three keys are added only once per
                // instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // A "user_" prefix, pairing with "shop_cutie_utility_item_id" in the purchase
                // request.
                this._parameterKeys.Add("user_cutie_utility_item_id", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("amount", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature is required for this sale.
        /// </summary>
        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}

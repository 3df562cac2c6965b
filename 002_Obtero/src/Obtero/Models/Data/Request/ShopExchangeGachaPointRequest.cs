/*
 * Declares a POST call to "shop/exchange/gacha_point" with two Required keys, "session" and
 * "gacha_point_exchange_id", and no signature. Unlike the item purchase and sale requests, it
 * declares no "amount" key.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// ガチャポイント交換APIリクエストを表すクラス.
    /// </summary>
    public class ShopExchangeGachaPointRequest : AbstractRequest
    {
        /// <summary>
        /// Null before the first parameterKeys read, then the cached table.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "shop/exchange/gacha_point";
            }
        }

        /// <summary>
        /// POST, like the other shop calls.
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
                // Returns the table from the first build without adding keys again.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required id and the only key besides the session, so the call declares no
                // quantity.
                this._parameterKeys.Add("gacha_point_exchange_id", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Always false, so no signature is marked as needed.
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

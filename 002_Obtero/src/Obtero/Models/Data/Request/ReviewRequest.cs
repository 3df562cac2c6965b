/*
 * Declares a GET call to "mypage/review" with two Required keys, "session" and "point". No
 * signature is required. The key table is created on first use and then cached on the instance.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// レビュー評価API実行APIリクエストを表すクラス.
    /// </summary>
    public class ReviewRequest : AbstractRequest
    {
        /// <summary>
        /// Lazily built key table; null only before the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "mypage/review";
            }
        }

        /// <summary>
        /// Uses GET even though the call carries a "point" value.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // A second read skips the build below and hands back the dictionary made on the
                // first read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required like "session". A second Add with the same name would throw when the
                // table is built.
                this._parameterKeys.Add("point", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature for this call.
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

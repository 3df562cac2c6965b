/*
 * Declares a POST call to "save_sns_token" with three Required keys, "session", "type" and
 * "token", plus an Optional "old_token". No signature is asked for. The table is built once per
 * instance and then cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// SNSトークン保存APIリクエストを表すクラス.
    /// </summary>
    public class SaveSnsTokenRequest : AbstractRequest
    {
        /// <summary>
        /// Cached key table, null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "save_sns_token";
            }
        }

        /// <summary>
        /// POST, the same as the other token saves.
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
                // Later reads return the first-built dictionary, including any changes callers
                // made to it.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // The first three keys are Required, and "old_token" at the end is the only
                // Optional one.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("type", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("token", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("old_token", AbstractRequest.Requirement.Optional);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Marked as needing no signature.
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

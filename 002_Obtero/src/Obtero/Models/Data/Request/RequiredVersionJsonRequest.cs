/*
 * Declares a GET call to ":device/required_version" whose only declared key, "device", is Required
 * and has the same name as the path's ":device" segment. It asks for no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// 必要クライアントバージョン互換性の確認APIリクエストを表すクラス.
    /// </summary>
    public class RequiredVersionJsonRequest : AbstractRequest
    {
        /// <summary>
        /// Cache for the key table, filled on the first read of parameterKeys and kept for the life
        /// of the instance.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return ":device/required_version";
            }
        }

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
                // Later reads return the cached dictionary, so a key a caller adds to it stays
                // there for this instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // This key has the same name as the ":device" segment in the path string above.
                this._parameterKeys.Add("device", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature is asked for.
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

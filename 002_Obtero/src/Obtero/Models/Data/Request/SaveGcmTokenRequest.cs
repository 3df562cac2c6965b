/*
 * Declares a POST call to "save_gcm_token" with Required "session" and "token" keys and no
 * signature. Its method and keys are the same as those of the APNs token request, and only the
 * path string differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// GCMトークン保存APIリクエストを表すクラス.
    /// </summary>
    public class SaveGcmTokenRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the key table is first built, then the cached table.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "save_gcm_token";
            }
        }

        /// <summary>
        /// Posted, like the APNs and SNS token saves.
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
                // Returns the cached table so the keys are added only on the first read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required token value; a duplicate Add of this name would throw during the build.
                this._parameterKeys.Add("token", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// This request asks for no signature.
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

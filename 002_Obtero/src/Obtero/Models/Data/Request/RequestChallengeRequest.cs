/*
 * Describes one backend call through four fixed overrides of the base request type: the relative
 * path "request_challenge", the GET method, an empty key table and a false signature flag.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// チャレンジ抽選APIリクエストを表すクラス.
    /// </summary>
    public class RequestChallengeRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the key table once built; null means parameterKeys has not been read yet on this
        /// instance.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "request_challenge";
            }
        }

        /// <summary>
        /// Returns GET on every read.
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
                // The first read builds the table and caches it, and later reads return that same
                // instance. Here no keys are added, so the request declares no parameters at all.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Always false, so this request is marked as needing no signature.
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

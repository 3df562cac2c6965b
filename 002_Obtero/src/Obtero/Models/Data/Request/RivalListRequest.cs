/*
 * Declares a GET call to "rival/list" with two Required keys, "session" and "event_id", and no
 * signature. The key table is built on the first read of parameterKeys and reused afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// ライバル一覧取得APIリクエストを表すクラス.
    /// </summary>
    public class RivalListRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the cached key table; null before the first build.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "rival/list";
            }
        }

        /// <summary>
        /// GET for this listing call.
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
                // Reuses the table from the first build, so the two Add calls below run at most
                // once per instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required, so the list call declares that it needs an event id as well as the
                // session.
                this._parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Signature not required.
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

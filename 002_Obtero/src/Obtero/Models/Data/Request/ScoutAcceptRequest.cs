/*
 * Declares a POST call to "scout/accept" with Required "session" and "team_scout_id" keys and no
 * signature. Its method and keys match the cancel and reject scout requests, and only the path
 * differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト受諾APIリクエストを表すクラス.
    /// </summary>
    public class ScoutAcceptRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the table after its first lazy build.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/accept";
            }
        }

        /// <summary>
        /// POST, shared with the cancel and reject calls.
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
                // Skips the rebuild and returns the dictionary cached on first use.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required id; the same key name appears in the cancel and reject requests.
                this._parameterKeys.Add("team_scout_id", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature required.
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

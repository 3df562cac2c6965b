/*
 * Declares a POST call to the bare path "scout". It has two Required keys, "session" and
 * "user_appeal_board_id", and an Optional "message", and it asks for no signature. The key table
 * is cached after its first build.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト交渉開始APIリクエストを表すクラス.
    /// </summary>
    public class ScoutRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the key table is first made.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout";
            }
        }

        /// <summary>
        /// POST for this call.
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
                // Each later read returns the same dictionary, so the three keys are added only
                // once per instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Required id; the key name ties this call to an appeal board entry.
                this._parameterKeys.Add("user_appeal_board_id", AbstractRequest.Requirement.Required);
                // The only Optional key here, so a call may leave out "message".
                this._parameterKeys.Add("message", AbstractRequest.Requirement.Optional);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Marked as not needing a signature.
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

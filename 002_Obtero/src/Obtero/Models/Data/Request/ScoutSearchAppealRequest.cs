/*
 * Declares a GET call to "scout/search_appeal_info" with seven keys. Three are Required:
 * "session", "play_style" and "talk_type". Four are Optional: "rank_id", "position", "block_id"
 * and "keep_user_ids". The call asks for no signature, and the table is built once per instance.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト対象者検索APIリクエストを表すクラス.
    /// </summary>
    public class ScoutSearchAppealRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the seven-key table after its first build, and is null before that.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/search_appeal_info";
            }
        }

        /// <summary>
        /// GET, so this is a read-only search.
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
                // Returns the cached table, so the seven Add calls run only on the first read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // Of the keys below, only "session", "play_style" and "talk_type" are Required.
                // "play_style", "talk_type" and "block_id" also appear with the same requirement
                // levels in the appeal register request.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("rank_id", AbstractRequest.Requirement.Optional);
                this._parameterKeys.Add("position", AbstractRequest.Requirement.Optional);
                this._parameterKeys.Add("play_style", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("talk_type", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("block_id", AbstractRequest.Requirement.Optional);
                this._parameterKeys.Add("keep_user_ids", AbstractRequest.Requirement.Optional);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature is required.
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

/*
 * Declares a POST call to "scout/appeal_board/register" with five keys. "session", "play_style",
 * "talk_type" and "appeal" are Required, and "block_id" is Optional. No signature is needed, and
 * the table is built on first read and then cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト用ユーザアピール掲示 登録APIリクエストを表すクラス.
    /// </summary>
    public class ScoutUserAppealRegisterRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the five-key table after its first build.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/appeal_board/register";
            }
        }

        /// <summary>
        /// POST, like the cancel call on the same board.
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
                // Returns the cached table, so the five Adds run only once per instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // The keys "play_style", "talk_type" and "block_id" below match the search
                // request's names and Required/Optional levels. "appeal" is added last and is the
                // only key specific to registering.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("play_style", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("talk_type", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("block_id", AbstractRequest.Requirement.Optional);
                this._parameterKeys.Add("appeal", AbstractRequest.Requirement.Required);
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

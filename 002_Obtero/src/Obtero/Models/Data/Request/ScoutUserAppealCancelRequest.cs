/*
 * Declares a POST call to "scout/appeal_board/cancel" that needs only a Required "session" key and
 * no signature. The key table is created once and then returned unchanged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト用ユーザアピール掲示 取消APIリクエストを表すクラス.
    /// </summary>
    public class ScoutUserAppealCancelRequest : AbstractRequest
    {
        /// <summary>
        /// Lazily built key table, cached per instance.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/appeal_board/cancel";
            }
        }

        /// <summary>
        /// POST, while the appeal board scout list uses GET.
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
                // Once the table exists, this returns it without rebuilding.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // The session is the only key, so no board id is declared for the cancel.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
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

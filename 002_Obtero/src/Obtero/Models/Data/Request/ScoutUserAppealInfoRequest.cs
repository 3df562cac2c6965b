/*
 * Declares a call to "scout/appeal_board/appeal_info" that needs only a Required "session" key and
 * no signature. It uses POST even though the path reads as a status fetch.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト用ユーザアピール掲示 状態取得APIリクエストを表すクラス.
    /// </summary>
    public class ScoutUserAppealInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys first builds the table.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/appeal_board/appeal_info";
            }
        }

        /// <summary>
        /// POST is returned here, not GET.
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
                // Later reads return the same dictionary built on the first read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // The session is the single declared key for this call.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Always false, so no signature is marked as required.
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

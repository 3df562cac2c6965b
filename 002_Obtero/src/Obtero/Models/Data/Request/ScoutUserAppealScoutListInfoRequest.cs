/*
 * Declares a GET call to "scout/appeal_board/scout_list_info" with four keys. "session",
 * "sort_order" and "sort_column" are Required, and "page" is Optional. No signature is needed, and
 * the key table is built once and reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// スカウト用ユーザアピール掲示スカウト中リスト表示情報取得APIリクエストを表すクラス.
    /// </summary>
    public class ScoutUserAppealScoutListInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Null before the first read of parameterKeys, then the cached table.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "scout/appeal_board/scout_list_info";
            }
        }

        /// <summary>
        /// GET for this list fetch.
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
                // Hands back the table from the first build without adding the keys again.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // "page" is the only Optional key, while both sort keys below it are Required, so
                // sorting must be given even when paging is not.
                this._parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
                this._parameterKeys.Add("sort_order", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("sort_column", AbstractRequest.Requirement.Required);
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

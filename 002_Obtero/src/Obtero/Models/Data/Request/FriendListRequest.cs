/*
 * Describes the friend list call. It is a GET to a fixed path with nine parameter names and no
 * signature. Only session, sort_order and sort_column are Required. The paging, filter and
 * league/block keys are Optional. parameterKeys builds this table once and caches it in
 * _parameterKeys.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>フレンド・一覧のリクエスト</summary>
    public class FriendListRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendListRequest"/> class.</summary>
        public FriendListRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A fixed path, separate from the received and sent request lists.
            get { return "friend/list"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // GET, like the other friend listing requests.
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // After the first call the cached table is returned, so the nine Add calls run
                // once per instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // A new dictionary is stored in the field and then filled. A repeated key would
                // make Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // page is Optional here, as in the received and sent request lists.
                _parameterKeys.Add("page", Requirement.Optional);
                _parameterKeys.Add("position_filter", Requirement.Optional);
                // This filter's key name matches the path segment of the
                // pair-training-and-collection status update.
                _parameterKeys.Add("pair_training_and_collection_filter", Requirement.Optional);
                _parameterKeys.Add("favorite_filter", Requirement.Optional);
                // league_id is Optional here but Required in both farm search requests.
                _parameterKeys.Add("league_id", Requirement.Optional);
                _parameterKeys.Add("block_id", Requirement.Optional);
                // The two sort keys are Required even though every filter before them is Optional.
                _parameterKeys.Add("sort_order", Requirement.Required);
                _parameterKeys.Add("sort_column", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // No signature.
            get { return false; }
        }
    }
}

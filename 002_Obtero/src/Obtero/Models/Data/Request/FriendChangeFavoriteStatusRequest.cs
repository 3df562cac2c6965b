/*
 * Describes the friend favorite-status update call. It is a POST to a fixed path with session,
 * target_id and status, all Required, and no signature. The parameter table is created once inside
 * parameterKeys and cached in _parameterKeys. Its keys match
 * FriendChangePairTrainingAndCollectionStatusRequest exactly, and only the path differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>フレンド・お気に入りステータス更新のリクエスト</summary>
    public class FriendChangeFavoriteStatusRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendChangeFavoriteStatusRequest"/> class.</summary>
        public FriendChangeFavoriteStatusRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // The path is the only value that tells this request apart from the
            // pair-training-and-collection status update.
            get { return "friend/change_favorite_status"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // POST, like the other friend calls that change state.
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The cached table is returned on every read after the first.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // Adding a repeated key here would throw, so each of the three names appears once.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("target_id", Requirement.Required);
                // status is Required. The table gives no type or range for it.
                _parameterKeys.Add("status", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Not signed.
            get { return false; }
        }
    }
}

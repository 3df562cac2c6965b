/*
 * Describes the call that lists received friend requests. It is a GET to a fixed path with
 * session, sort_order and sort_column Required and page Optional, and it is not signed. The table
 * is built once by parameterKeys and kept in _parameterKeys. Its key set matches
 * FriendSendRequestListRequest, and the path differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>フレンド申請受理一覧のリクエスト</summary>
    public class FriendReceivedRequestListRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendReceivedRequestListRequest"/> class.</summary>
        public FriendReceivedRequestListRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // The path is what separates this from the sent-request list, since both use the same
            // four keys.
            get { return "friend/received_request_list"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // GET.
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The cached dictionary is handed back, and changes made by callers persist.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // Each of the four names is added exactly once. Dictionary.Add rejects duplicates.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // page is Optional, as in FriendListRequest.
                _parameterKeys.Add("page", Requirement.Optional);
                // Both sort keys are Required, the same as in the other friend list requests.
                _parameterKeys.Add("sort_order", Requirement.Required);
                _parameterKeys.Add("sort_column", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Signing is turned off.
            get { return false; }
        }
    }
}

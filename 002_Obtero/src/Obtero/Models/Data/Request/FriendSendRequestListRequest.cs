/*
 * Describes the call that lists sent friend requests. It is a GET to a fixed path with four
 * parameter names and signing turned off. page is Optional and the other three are Required.
 * parameterKeys creates the table on its first read and returns the cached _parameterKeys
 * afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>フレンド申請送信一覧のリクエスト</summary>
    public class FriendSendRequestListRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendSendRequestListRequest"/> class.</summary>
        public FriendSendRequestListRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // The only value that differs from FriendReceivedRequestListRequest.
            get { return "friend/send_request_list"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // GET, the same as the other friend listing requests.
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The cache check means the Add calls below run only once for each instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // The field is assigned before it is filled, and a repeated key would throw from
                // Dictionary.Add.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // The single Optional key.
                _parameterKeys.Add("page", Requirement.Optional);
                // sort_order and sort_column are Required, as in the received list and the friend
                // list.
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

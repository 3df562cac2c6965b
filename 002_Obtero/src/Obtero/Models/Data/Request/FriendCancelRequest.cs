using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>フレンド・キャンセルのリクエスト</summary>
    public class FriendCancelRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendCancelRequest"/> class.</summary>
        public FriendCancelRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Has the same key table as the other friend target requests. Only this path differs.
            get { return "friend/cancel"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built lazily once, then shared across calls.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Required. A duplicate Add of this key would throw ArgumentException.
                _parameterKeys.Add("target_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Always false, so this request goes out unsigned.
            get { return false; }
        }
    }
}

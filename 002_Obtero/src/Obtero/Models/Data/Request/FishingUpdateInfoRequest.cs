using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// 釣り・更新のリクエスト
    /// </summary>
    public class FishingUpdateInfoRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingUpdateInfoRequest"/> class.</summary>
        public FishingUpdateInfoRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // The class name says UpdateInfo, but the path is "fishing/update" and the method is
            // GET.
            get { return "fishing/update"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built once and then reused. Every call shares this dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // last_user_fishing_id is Optional here, as it is in the start and challenge
                // requests.
                _parameterKeys.Add("last_user_fishing_id", Requirement.Optional);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Always false, so this request is sent without a signature.
            get { return false; }
        }
    }
}

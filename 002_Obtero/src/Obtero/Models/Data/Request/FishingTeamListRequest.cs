using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・チーム一覧取得のリクエスト</summary>
    public class FishingTeamListRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingTeamListRequest"/> class.</summary>
        public FishingTeamListRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Team list path, nested under fishing and sent with GET.
            get { return "fishing/team/list"; }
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
                // Cached after the first build, so the same dictionary is returned on every later
                // call.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // team_id is Optional, and event_id below is Required, as in the fishing list
                // request.
                _parameterKeys.Add("team_id", Requirement.Optional);
                _parameterKeys.Add("event_id", Requirement.Required);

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

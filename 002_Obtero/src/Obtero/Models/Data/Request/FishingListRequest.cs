/*
 * Describes the fishing list call. It is a GET to a fixed path with four parameter names: session
 * and event_id are Required, and team_id and phase are Optional. No signature is used. The table
 * is built once by parameterKeys and cached in _parameterKeys.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・一覧取得のリクエスト</summary>
    public class FishingListRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingListRequest"/> class.</summary>
        public FishingListRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A fixed path, distinct from the fishing/team/list path used by
            // FishingTeamListRequest.
            get { return "fishing/list"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // GET, unlike the POST used by the enter, start, prepare-start and challenge requests.
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The cached dictionary is returned as is, so changes made by callers persist
                // across reads.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // This table is FishingTeamListRequest's set of keys plus phase.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // The Requirement value marks each key, not the order of the Add calls. Here
                // team_id and phase are Optional while event_id between them is Required.
                _parameterKeys.Add("team_id", Requirement.Optional);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("phase", Requirement.Optional);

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

using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>ファーム・リーグ利用状況のリクエスト</summary>
    public class FarmLeagueAvailableRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FarmLeagueAvailableRequest"/> class.</summary>
        public FarmLeagueAvailableRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Relative endpoint path for this request. Keep it in step with the server route,
            // because nothing in this class checks it.
            get { return "farm/league_available"; }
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
                // The key table is built on the first read and then cached. Every later call
                // returns the same dictionary instance, so a caller that edits it changes it for
                // all later reads.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Dictionary.Add throws ArgumentException on a duplicate key, so each name may
                // appear only once in this table.
                _parameterKeys.Add("farm_league_id", Requirement.Required);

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

/*
 * Describes the fishing challenge call. It is a POST to a fixed path with six parameter names and
 * signing turned off. Five names are Required and last_user_fishing_id is Optional. The table is
 * created lazily inside parameterKeys and cached in _parameterKeys, so repeated reads share one
 * dictionary.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・チャレンジ情報</summary>
    public class FishingChallengeRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingChallengeRequest"/> class.</summary>
        public FishingChallengeRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            get { return "fishing/challenge"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // POST. FishingListRequest, FishingTeamListRequest and FishingUpdateInfoRequest use
            // GET instead.
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Only the first read gets past this return to the Add calls below.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // Each key is added once, and a repeated name would make Dictionary.Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("user_fishing_id", Requirement.Required);
                // The one Optional key in this table. FishingStartRequest and
                // FishingUpdateInfoRequest also mark it Optional.
                _parameterKeys.Add("last_user_fishing_id", Requirement.Optional);
                // is_tap_decide_button is found only in this request among those shown, and it is
                // Required.
                _parameterKeys.Add("is_tap_decide_button", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // is_use_amulet is also Required in FishingPrepareStartRequest and
                // FishingStartRequest.
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}

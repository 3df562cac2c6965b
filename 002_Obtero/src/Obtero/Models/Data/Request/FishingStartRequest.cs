/*
 * Describes the fishing start call. It is a POST to a fixed path with five parameter names and
 * signing turned off. last_user_fishing_id is Optional and the rest are Required. The key table is
 * built lazily by parameterKeys and cached in _parameterKeys.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・ゲーム開始</summary>
    public class FishingStartRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingStartRequest"/> class.</summary>
        public FishingStartRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A constant path, separate from fishing/prepare_start and fishing/challenge.
            get { return "fishing/start"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // POST.
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The first read fills the field, and later reads return it here without
                // rebuilding.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // This key set is the challenge request's set without is_tap_decide_button.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // The only Optional key. The Add order differs from FishingChallengeRequest, but
                // each name still maps to its own Requirement.
                _parameterKeys.Add("last_user_fishing_id", Requirement.Optional);
                _parameterKeys.Add("user_fishing_id", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // Required.
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Signing is disabled.
            get { return false; }
        }
    }
}

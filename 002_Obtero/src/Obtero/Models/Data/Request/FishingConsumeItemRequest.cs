/*
 * Describes the fishing consume-item call. It is a POST to a fixed path with three Required keys
 * (session, event_id, item_id) and one Optional key, and it is not signed. parameterKeys builds
 * its dictionary on first access and keeps it in _parameterKeys for later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・アイテム使用のリクエスト</summary>
    public class FishingConsumeItemRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingConsumeItemRequest"/> class.</summary>
        public FishingConsumeItemRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A constant endpoint path under the same fishing prefix as the other fishing
            // requests.
            get { return "fishing/consume_item"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            // POST, like the enter, start and challenge calls.
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // This returns the stored table, so the Add calls below run only on the first read
                // of this instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // The field is set to a new dictionary before it is filled, and the filled table
                // is then returned and cached.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("item_id", Requirement.Required);
                // team_event_cheer_expired_at is the only Optional key here, unlike the three
                // Required keys above it.
                _parameterKeys.Add("team_event_cheer_expired_at", Requirement.Optional);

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

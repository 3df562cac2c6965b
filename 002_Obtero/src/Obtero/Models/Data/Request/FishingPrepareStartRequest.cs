/*
 * Describes the fishing prepare-start call. It is a POST to a fixed path with six parameter names
 * and signing turned off. selected_user_game_item_id is Optional and the other five are Required.
 * parameterKeys builds the table on first access and reuses it through _parameterKeys afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・ゲーム開始前情報</summary>
    public class FishingPrepareStartRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingPrepareStartRequest"/> class.</summary>
        public FishingPrepareStartRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A fixed path for this step, separate from fishing/start.
            get { return "fishing/prepare_start"; }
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
                // Lazy cache: after the first call this branch always returns the same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // Each name must be unique, because Dictionary.Add throws when a key is already
                // present.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // player_id and ability_type appear only in this request among the fishing
                // requests shown, and both are Required.
                _parameterKeys.Add("player_id", Requirement.Required);
                _parameterKeys.Add("ability_type", Requirement.Required);
                // The single Optional key in this table.
                _parameterKeys.Add("selected_user_game_item_id", Requirement.Optional);
                // Also Required in the start and challenge requests.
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

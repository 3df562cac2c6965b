/*
 * Defines an unsigned GET call to "practice/team_battle/detail". It needs a session, event_id,
 * minigame_type and practice_token, and all four are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeTeamBattleDetailRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/team_battle/detail"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the dictionary from an earlier read.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("minigame_type", Requirement.Required);
                // Has the same keys as the raid detail call except for is_use_amulet.
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>
        /// This call is unsigned, unlike practice/team_battle/attack.
        /// </summary>
        public override bool isSignatureRequired { get { return false; } }
    }
}

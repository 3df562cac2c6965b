/*
 * Defines a signed POST call to "practice/team_battle/attack" with seven required keys. Besides a
 * session and event_id, it carries minigame_type, damage_dealt, raw_damage_dealt,
 * is_apply_bonus_damage and practice_token.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeTeamBattleAttackRequest : AbstractRequest
    {
        /// <summary>
        /// This key table is built lazily.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/team_battle/attack"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return this same instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("minigame_type", Requirement.Required);
                _parameterKeys.Add("damage_dealt", Requirement.Required);
                _parameterKeys.Add("raw_damage_dealt", Requirement.Required);
                _parameterKeys.Add("is_apply_bonus_damage", Requirement.Required);
                // Unlike practice/raid/attack, this call has no success_count or is_use_amulet key
                // and is keyed by event_id rather than a raid id.
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return true; } }
    }
}

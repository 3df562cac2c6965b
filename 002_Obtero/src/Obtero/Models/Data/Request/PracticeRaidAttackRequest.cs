/*
 * Defines a signed POST call to "practice/raid/attack" with eight required keys and one optional
 * success_count. The required keys include user_raid_id, minigame_type, two damage values,
 * is_apply_bonus_damage, practice_token and is_use_amulet.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeRaidAttackRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/raid/attack"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return the same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // success_count is the only Optional key; it is added second but looked up by name
                // like every other key.
                _parameterKeys.Add("success_count", Requirement.Optional);
                // Takes a user_raid_id, while the raid detail call takes an event_id instead.
                _parameterKeys.Add("user_raid_id", Requirement.Required);
                _parameterKeys.Add("minigame_type", Requirement.Required);
                // damage_dealt and raw_damage_dealt are both required and are sent as separate
                // values.
                _parameterKeys.Add("damage_dealt", Requirement.Required);
                _parameterKeys.Add("raw_damage_dealt", Requirement.Required);
                _parameterKeys.Add("is_apply_bonus_damage", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return true; } }
    }
}

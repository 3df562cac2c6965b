/*
 * Defines an unsigned POST call to "player/skill/remove". It needs a session, a player id and a
 * player_skill_id, and all three are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerSkillRemoveRequest : AbstractRequest
    {
        /// <summary>
        /// This field stays null until parameterKeys is read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "player/skill/remove"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // After the first read the same dictionary is returned, so no key is ever added
                // twice.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);
                // Takes a player_skill_id instead of the two skill book ids used by the learn and
                // improve calls.
                _parameterKeys.Add("player_skill_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

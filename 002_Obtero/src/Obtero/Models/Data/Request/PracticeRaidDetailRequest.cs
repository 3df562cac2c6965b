/*
 * Defines an unsigned GET call to "practice/raid/detail". It needs a session, event_id,
 * minigame_type, practice_token and is_use_amulet, and all five are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeRaidDetailRequest : AbstractRequest
    {
        /// <summary>
        /// Lazy cache for the key table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/raid/detail"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the dictionary built earlier.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Keyed by event_id, not the user_raid_id that the raid attack call uses.
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("minigame_type", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>
        /// This call is unsigned, unlike practice/raid/attack.
        /// </summary>
        public override bool isSignatureRequired { get { return false; } }
    }
}

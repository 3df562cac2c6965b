/*
 * Defines an unsigned POST call to "player/skill/learn". It has the same four required keys as the
 * improve call, plus an optional overwrite_skill_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerSkillLearnRequest : AbstractRequest
    {
        /// <summary>
        /// This key table is filled lazily and shared by all reads on this instance.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "player/skill/learn"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached table, so the dictionary is built at most once per object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);
                _parameterKeys.Add("skill_book_id", Requirement.Required);
                _parameterKeys.Add("user_skill_book_id", Requirement.Required);
                // This is the only key here marked Optional, unlike the four required keys above
                // it.
                _parameterKeys.Add("overwrite_skill_id", Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

/*
 * Defines an unsigned POST call to "player/skill/improve". It takes a session, a player id and two
 * skill book ids, and each one is marked Required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerSkillImproveRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until the first read of parameterKeys fills it, and it is kept for
        /// the object's lifetime.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "player/skill/improve"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is built once, and every read after the first returns this same
                // instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);
                _parameterKeys.Add("skill_book_id", Requirement.Required);
                // skill_book_id and user_skill_book_id are separate keys, and both are required.
                _parameterKeys.Add("user_skill_book_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

/*
 * Defines an unsigned POST call to "practice/detail" keyed by a session, a practice_id and a
 * player_id, all required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeDetailRequest : AbstractRequest
    {
        /// <summary>
        /// This field is filled on first access.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/detail"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Repeat reads reuse this table.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Takes a practice_id rather than a practice_token; practice/prepare_start
                // requires the same practice_id and player_id pair.
                _parameterKeys.Add("practice_id", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

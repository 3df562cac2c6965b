/*
 * Defines an unsigned POST call to "practice/prepare_start". It needs a session, practice_id and
 * player_id, and takes optional user_facility_ids and pair_training_user_id keys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticePrepareStartRequest : AbstractRequest
    {
        /// <summary>
        /// This table is built on the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/prepare_start"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the table that was already built.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("practice_id", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);
                // The two keys from here on are Optional; the three above are required.
                _parameterKeys.Add("user_facility_ids", Requirement.Optional);
                _parameterKeys.Add("pair_training_user_id", Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

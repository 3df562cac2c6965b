/*
 * Defines a signed POST call to "practice/complete". It carries ten required keys (a session, a
 * practice_token, a coin value and seven gauge values) plus five optional keys.
 * isSignatureRequired is true here, unlike most requests in this folder.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeCompleteRequest : AbstractRequest
    {
        /// <summary>
        /// This key table is built once, on first access.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/complete"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached table, so the fifteen Add calls below run only once per
                // object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                _parameterKeys.Add("coin", Requirement.Required);
                // The next seven keys, from power_gauge through breaking_ball_gauge, are each
                // marked Required.
                _parameterKeys.Add("power_gauge", Requirement.Required);
                _parameterKeys.Add("meet_gauge", Requirement.Required);
                _parameterKeys.Add("fielding_gauge", Requirement.Required);
                _parameterKeys.Add("run_gauge", Requirement.Required);
                _parameterKeys.Add("velocity_gauge", Requirement.Required);
                _parameterKeys.Add("control_gauge", Requirement.Required);
                _parameterKeys.Add("breaking_ball_gauge", Requirement.Required);
                // Every key from here to the end of the table is marked Optional.
                _parameterKeys.Add("consumed_cards", Requirement.Optional);
                _parameterKeys.Add("collection_item_ids", Requirement.Optional);
                _parameterKeys.Add("facility_experiences", Requirement.Optional);
                _parameterKeys.Add("game_item_experiences", Requirement.Optional);
                _parameterKeys.Add("challenge_info", Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return true; } }
    }
}

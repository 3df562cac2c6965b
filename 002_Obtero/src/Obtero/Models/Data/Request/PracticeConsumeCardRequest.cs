/*
 * Defines an unsigned POST call to "practice/consume_card". It needs a session, item_id, amount
 * and practice_token, and it has two optional keys ending in expired_at.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeConsumeCardRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/consume_card"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Repeat reads return this dictionary, which this class never changes after
                // building it.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("item_id", Requirement.Required);
                _parameterKeys.Add("amount", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                // Both expired_at keys are Optional, so only the first four entries are mandatory.
                _parameterKeys.Add("team_event_cheer_expired_at", Requirement.Optional);
                _parameterKeys.Add("team_band_expired_at", Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

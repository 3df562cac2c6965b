/*
 * Defines a signed POST call to "practice/get_card". It needs a session, an item_id and a
 * practice_token, and all three are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeGetCardRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/get_card"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads reuse this dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("item_id", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>
        /// This call is signed, while practice/consume_card, which also takes item_id and
        /// practice_token, is not.
        /// </summary>
        public override bool isSignatureRequired { get { return true; } }
    }
}

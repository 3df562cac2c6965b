/*
 * Defines an unsigned POST call to "practice/derby/detail". It needs a session, event_id,
 * practice_token and is_use_amulet, and all four are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeDerbyDetailRequest : AbstractRequest
    {
        /// <summary>
        /// Lazily built key table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/derby/detail"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return the dictionary built on the first read.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                // is_use_amulet is required here too, matching the derby complete call, which also
                // shares this call's event_id and practice_token keys.
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>
        /// This call is unsigned, unlike practice/derby/complete.
        /// </summary>
        public override bool isSignatureRequired { get { return false; } }
    }
}

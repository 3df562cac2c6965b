/*
 * Defines a signed POST call to "practice/derby/complete" with seven required keys. Besides a
 * session, event_id and practice_token, it carries point, derby_sum_point,
 * current_derby_max_distance and is_use_amulet.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeDerbyCompleteRequest : AbstractRequest
    {
        /// <summary>
        /// This cache is null until the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/derby/complete"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is built only once per object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("point", Requirement.Required);
                // point and derby_sum_point are separate required keys, and both are sent in the
                // same request.
                _parameterKeys.Add("derby_sum_point", Requirement.Required);
                _parameterKeys.Add("current_derby_max_distance", Requirement.Required);
                _parameterKeys.Add("practice_token", Requirement.Required);
                _parameterKeys.Add("is_use_amulet", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>
        /// Signing is turned on here, as it is for practice/complete; the derby detail call leaves
        /// it off.
        /// </summary>
        public override bool isSignatureRequired { get { return true; } }
    }
}

/*
 * Defines an unsigned GET call to "event/point_incentive_level". It needs a session and an
 * event_id, and both are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PointIncentiveLevelRequest : AbstractRequest
    {
        /// <summary>
        /// The key table is built lazily on the first read of parameterKeys and then kept.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "event/point_incentive_level"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Every read after the first returns this same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // event_id is marked Required, so both entries in this table are mandatory.
                _parameterKeys.Add("event_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

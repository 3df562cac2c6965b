/*
 * Describes the backend call to team/member/cancel_request, sent with POST. Its key table holds
 * only session, marked Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberCancelRequestRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberCancelRequestRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member/cancel_request";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returning the cached table means later reads do not repeat Add("session"), which
                // Dictionary.Add would reject with an exception.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                // The accept and reject calls take a request_id, but this one does not.
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}

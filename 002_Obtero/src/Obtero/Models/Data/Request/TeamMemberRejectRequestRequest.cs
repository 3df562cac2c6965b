/*
 * Describes the backend call to team/member/reject_request, sent with POST. Its key table marks
 * session and request_id Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberRejectRequestRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberRejectRequestRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member/reject_request";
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
                // From the second read on, the cached table is returned. The Add calls run once
                // and never hit a duplicate key, which would throw.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // This table matches the one for team/member/accept_request key for key.
                _parameterKeys.Add("request_id", AbstractRequest.Requirement.Required);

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

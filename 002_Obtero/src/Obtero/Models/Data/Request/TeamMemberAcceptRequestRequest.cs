/*
 * Describes the backend call to team/member/accept_request, sent with POST. Its key table marks
 * session and request_id Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberAcceptRequestRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberAcceptRequestRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member/accept_request";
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
                // After the first read this getter returns the cached dictionary without
                // rebuilding it, so a caller that edits it affects later reads.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // The reject call on team/member/reject_request uses these same two keys.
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

/*
 * Describes the backend call to team/member/change_admin_user, sent with POST. Its key table marks
 * session and target_user_id Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberChangeAdminUserRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the table once it is built; null before the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberChangeAdminUserRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member/change_admin_user";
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
                // Each read after the first returns the very same dictionary, so the two entries
                // are added exactly once per instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // target_user_id is the only key besides session, and both are Required.
                _parameterKeys.Add("target_user_id", AbstractRequest.Requirement.Required);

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

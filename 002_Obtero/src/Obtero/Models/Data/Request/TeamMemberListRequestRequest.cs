/*
 * Describes the backend call to team/member/list_request, sent with GET, and it reports that no
 * signature is needed. Its key table has five keys. page is Optional, and session, position_type,
 * sort_order and sort_column are Required.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberListRequestRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberListRequestRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member/list_request";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // The table is built once and then reused, so the five Add calls never meet a key
                // that is already present.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // page is Optional, but the position and sort keys that follow it are Required.
                _parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("position_type", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("sort_order", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("sort_column", AbstractRequest.Requirement.Required);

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

/*
 * Describes the backend call to team/search_for_join, sent with POST. Its key table marks session
 * and prefecture Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamSearchForJoinRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamSearchForJoinRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/search_for_join";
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
                // Later reads skip the Add calls and return the cached dictionary, because
                // Dictionary.Add throws on a key it already holds.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // prefecture is Required here but Optional in the team/search_team call.
                _parameterKeys.Add("prefecture", AbstractRequest.Requirement.Required);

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

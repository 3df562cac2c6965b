/*
 * Describes the backend call to team/kickout/accept, sent with POST. Its key table marks session
 * and team_kickout_nomination_id Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamKickoutAcceptRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys builds the table.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamKickoutAcceptRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/kickout/accept";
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
                // Reads after the first skip the Add calls and return the cached dictionary,
                // because adding the same key twice would make Dictionary.Add throw.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // The cancel call on team/kickout/cancel uses these same two keys; only the path
                // differs.
                _parameterKeys.Add("team_kickout_nomination_id", AbstractRequest.Requirement.Required);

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

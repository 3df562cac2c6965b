/*
 * Describes the backend call to team/kickout/cancel, sent with POST, and it reports that no
 * signature is needed. Its key table marks session and team_kickout_nomination_id Required.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamKickoutCancelRequest : AbstractRequest
    {
        /// <summary>
        /// Holds the built key table; null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamKickoutCancelRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/kickout/cancel";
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
                // Every read after the first returns the dictionary from the first read, so a
                // change a caller makes to it persists for this instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // This table matches the one for team/kickout/accept key for key.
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

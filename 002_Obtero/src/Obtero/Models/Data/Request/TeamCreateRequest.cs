/*
 * Describes the backend call to team/create, sent with POST, and it reports that no signature is
 * needed. Its key table lists six keys, and only session and block_id are Required. team_id,
 * team_name_id, team_name_num and syllable are Optional.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamCreateRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read; after that it keeps the six-entry table.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamCreateRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/create";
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
                // Once built, the same dictionary is handed back on every read. Any change a
                // caller makes to it is seen by later reads on this instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("team_id", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("team_name_id", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("team_name_num", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("syllable", AbstractRequest.Requirement.Optional);
                // block_id comes last but is Required, while the four keys before it are Optional.
                _parameterKeys.Add("block_id", AbstractRequest.Requirement.Required);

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

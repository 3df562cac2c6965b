/*
 * Describes the backend call to team/pickup_board/list_info, sent with GET, and it reports that no
 * signature is needed. Its key table marks session and ignore_team_ids Required and is_private
 * Optional.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamPickupBoardRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamPickupBoardRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/pickup_board/list_info";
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
                // Because the cached table is returned after the first read, the three entries are
                // added only once per instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("is_private", AbstractRequest.Requirement.Optional);
                // ignore_team_ids is Required even though is_private, listed before it, is
                // Optional.
                _parameterKeys.Add("ignore_team_ids", AbstractRequest.Requirement.Required);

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

/*
 * Describes the backend call to team/member_ranking/list, sent with GET. Its key table marks
 * session, team_id and position_type Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamMemberRankingListRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamMemberRankingListRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/member_ranking/list";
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
                // Later reads return the dictionary built on the first read. A change a caller
                // makes to it is seen by every later read on this instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("team_id", AbstractRequest.Requirement.Required);
                // All three keys are Required, so the table has no Optional entry.
                _parameterKeys.Add("position_type", AbstractRequest.Requirement.Required);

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

/*
 * Describes the backend call to team/search_team, sent with GET, and it reports that no signature
 * is needed. Its key table has nine keys. session, sort_column and sort_type are Required, while
 * page, kana, prefecture, league_id, block_id and is_transferable are Optional.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamSearchTeamNameRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read; after that it keeps the nine-entry table.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamSearchTeamNameRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/search_team";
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
                // The table is built once and returned on each later read. The nine Add calls run
                // once per instance, and a change a caller makes to the dictionary persists.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("kana", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("prefecture", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("league_id", AbstractRequest.Requirement.Optional);
                _parameterKeys.Add("block_id", AbstractRequest.Requirement.Optional);
                // The two sort keys are Required, even though every filter key listed above them
                // is Optional.
                _parameterKeys.Add("sort_column", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("sort_type", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("is_transferable", AbstractRequest.Requirement.Optional);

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

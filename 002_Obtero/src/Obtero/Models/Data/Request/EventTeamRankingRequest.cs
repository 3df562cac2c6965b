/*
 * Describes the "event/team_ranking" GET. It has the same keys as EventRankingRequest except
 * "raid_type": "page" is Optional and the other four are Required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Team ranking
    /// </summary>
    public class EventTeamRankingRequest : AbstractRequest
    {
        public EventTeamRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/team_ranking";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // The dictionary is allocated on the first read only, and later reads return the
                // stored instance.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "page", AbstractRequest.Requirement.Optional} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "term_number", AbstractRequest.Requirement.Required} ,
                    { "is_no_rankings", AbstractRequest.Requirement.Required} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// False, matching every ranking request in this group.
        /// </summary>
        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}

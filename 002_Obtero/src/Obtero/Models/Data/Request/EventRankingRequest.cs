/*
 * Describes the "event/ranking" GET with six keys, the most of the ranking requests here. "page"
 * and "raid_type" are Optional; "term_number" and "is_no_rankings" are Required with the session
 * and event id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Personal - Ranking
    /// </summary>
    public class EventRankingRequest : AbstractRequest
    {
        public EventRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/ranking";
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
                // Created once on first access and then returned unchanged; any change a caller
                // makes to the returned dictionary persists for later reads.
                if(_parameterKeys != null) return _parameterKeys;
                // "is_no_rankings" is marked Required here, as in EventTeamRankingRequest.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "page", AbstractRequest.Requirement.Optional} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "term_number", AbstractRequest.Requirement.Required} ,
                    { "raid_type", AbstractRequest.Requirement.Optional} ,
                    { "is_no_rankings", AbstractRequest.Requirement.Required} ,
                };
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

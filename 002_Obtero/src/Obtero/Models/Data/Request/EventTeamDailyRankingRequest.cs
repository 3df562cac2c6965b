/*
 * Describes the "event/team_daily_ranking" GET with Required "session" and "event_id" and an
 * Optional "event_team_daily_ranking_phase". No signature is flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Event daily team point ranking
    /// </summary>
    public class EventTeamDailyRankingRequest : AbstractRequest
    {
        public EventTeamDailyRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/team_daily_ranking";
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
                // Builds the table on first read and caches it, so repeated reads share one
                // instance.
                if(_parameterKeys != null) return _parameterKeys;
                // The phase key is spelled out in full here, while the size-based daily rankings
                // use a bare "phase" key.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "event_team_daily_ranking_phase", AbstractRequest.Requirement.Optional} ,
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

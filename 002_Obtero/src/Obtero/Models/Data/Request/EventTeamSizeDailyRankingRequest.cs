/*
 * Describes the "event/team_size_daily_ranking" GET with four keys. "page" and "phase" are
 * Optional; "session" and "event_id" are Required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Team Size ranking
    /// </summary>
    public class EventTeamSizeDailyRankingRequest : AbstractRequest
    {
        public EventTeamSizeDailyRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/team_size_daily_ranking";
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
                // First access creates and stores the table, and every later access returns that
                // same object.
                if(_parameterKeys != null) return _parameterKeys;
                // Its key set matches EventUserSizeDailyRankingRequest exactly, so a change to one
                // table does not carry over to the other.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "page", AbstractRequest.Requirement.Optional} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "phase", AbstractRequest.Requirement.Optional} ,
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

/*
 * Describes the "event/user_size_daily_ranking" GET. Its four keys match the team-size variant,
 * with "page" and "phase" Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// User Size ranking
    /// </summary>
    public class EventUserSizeDailyRankingRequest : AbstractRequest
    {
        public EventUserSizeDailyRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/user_size_daily_ranking";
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
                // Cached after the first read, so repeated reads return one dictionary; a
                // duplicate key in the initializer would throw on that first read.
                if(_parameterKeys != null) return _parameterKeys;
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

        /// <summary>
        /// Returns false; only two dungeon requests in this group return true.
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

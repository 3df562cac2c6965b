/*
 * Describes the "event/cutie/ranking" GET with five keys. "page" is Optional, and the event, term
 * and cutie ids are Required along with "session".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Cutie - Ranking
    /// </summary>
    public class EventCutieRankingRequest : AbstractRequest
    {
        public EventCutieRankingRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/cutie/ranking";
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
                // The table is created on first use and cached; every later read returns that
                // instance.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "page", AbstractRequest.Requirement.Optional} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "term_number", AbstractRequest.Requirement.Required} ,
                    { "cutie_id", AbstractRequest.Requirement.Required} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// Returns false, like every GET request in this group.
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

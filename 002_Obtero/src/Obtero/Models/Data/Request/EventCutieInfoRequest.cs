/*
 * Describes the "event/cutie/info" GET, a path with two separators, and three Required keys
 * including "term_number". No signature is flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Event cutie info
    /// </summary>
    public class EventCutieInfoRequest : AbstractRequest
    {
        public EventCutieInfoRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/cutie/info";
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
                // First access allocates and caches the dictionary, and later accesses return the
                // same one, so any change made to it persists.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "term_number", AbstractRequest.Requirement.Required} ,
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

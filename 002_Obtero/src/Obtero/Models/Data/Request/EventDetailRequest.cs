/*
 * Describes the "event/detail" GET with only "session" and "event_id", both Required, and no
 * signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Event detail
    /// </summary>
    public class EventDetailRequest : AbstractRequest
    {
        public EventDetailRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "event/detail";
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
                // Created on the first read and then reused; a repeated key in the initializer
                // would throw ArgumentException at that first read.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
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

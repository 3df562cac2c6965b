/*
 * Describes the "dungeon/complete" call as a POST that needs "session", "event_id" and "token". It
 * is one of only two requests in this set whose signature flag is true.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Dungeon complete
    /// </summary>
    public class DungeonCompleteRequest : AbstractRequest
    {
        public DungeonCompleteRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/complete";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Lazy cache: the table is created once and the same instance is returned from
                // then on.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "token", AbstractRequest.Requirement.Required} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// Returns true, unlike DungeonReviveRequest and DungeonStartRequest, which declare the
        /// same three Required keys but return false here.
        /// </summary>
        public override bool isSignatureRequired
        {
            get
            {
                return true;
            }
        }
    }
}

/*
 * Describes the "dungeon/revive" POST with Required "session", "event_id" and "token".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class DungeonReviveRequest : AbstractRequest
    {
        public DungeonReviveRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/revive";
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
                // Cached after the first read, so the same dictionary instance comes back each
                // time.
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
        /// False here, although DungeonCompleteRequest, with identical keys, returns true; the key
        /// table alone does not decide this flag.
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

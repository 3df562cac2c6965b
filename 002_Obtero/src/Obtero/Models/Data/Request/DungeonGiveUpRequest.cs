/*
 * Describes the "dungeon/give_up" POST, which carries only the two keys common to the dungeon
 * calls: "session" and "event_id", both Required. No signature is flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class DungeonGiveUpRequest : AbstractRequest
    {
        public DungeonGiveUpRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/give_up";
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
                // Built once on demand and then returned as the same instance on every read.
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

/*
 * Describes the "dungeon/prepare_revive" POST. Its key table matches DungeonGiveUpRequest exactly:
 * "session" and "event_id", both Required, with no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class DungeonPrepareReviveRequest : AbstractRequest
    {
        public DungeonPrepareReviveRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/prepare_revive";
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
                // The dictionary is created on first access and cached, so later reads skip the
                // allocation and share that object.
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

/*
 * Describes the "dungeon/consume_item" POST, which needs a session, an event and an item id.
 * "team_event_cheer_expired_at" is the one Optional key.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Consume item
    /// </summary>
    public class DungeonConsumeItemRequest : AbstractRequest
    {
        public DungeonConsumeItemRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/consume_item";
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
                // Reuses the cached table after the first read, so all reads on one object share a
                // single dictionary.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "item_id", AbstractRequest.Requirement.Required} ,
                    { "team_event_cheer_expired_at", AbstractRequest.Requirement.Optional} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// True, shared only with DungeonCompleteRequest in this group; the rest return false.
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

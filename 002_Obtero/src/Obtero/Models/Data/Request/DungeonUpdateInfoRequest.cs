/*
 * Describes the "dungeon/update_info" GET, the dungeon counterpart of DuelUpdateInfoRequest. Its
 * optional key is "last_user_dungeon_action_id" instead of the duel action id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Dungeon update
    /// </summary>
    public class DungeonUpdateInfoRequest : AbstractRequest
    {
        public DungeonUpdateInfoRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/update_info";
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
                // Builds the table on first read and returns that cached instance on every read
                // after.
                if(_parameterKeys != null) return _parameterKeys;
                // Only the last-action key is Optional; "session" and "event_id" are Required.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "last_user_dungeon_action_id", AbstractRequest.Requirement.Optional} ,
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

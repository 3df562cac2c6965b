/*
 * Describes the "dungeon/enter" POST with three Required keys and no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Dungeon enter
    /// </summary>
    public class DungeonEnterRequest : AbstractRequest
    {
        public DungeonEnterRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/enter";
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
                // The first read creates the table and later reads return that cached instance; a
                // duplicate key added to the initializer would make that first read throw.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "player_id", AbstractRequest.Requirement.Required} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// Returns false, so this call is not flagged for signing, unlike the complete and
        /// consume-item requests.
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

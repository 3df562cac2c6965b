/*
 * Describes the "dungeon/prepare_start" POST, which has the largest key table among the dungeon
 * requests: seven entries. Six are Required; "selected_user_game_item_id" is the only Optional
 * one. No signature is flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class DungeonPrepareStartRequest : AbstractRequest
    {
        public DungeonPrepareStartRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "dungeon/prepare_start";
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
                // The first read builds and stores the table, and every later read returns that
                // stored instance.
                if(_parameterKeys != null) return _parameterKeys;
                // Adding, removing or re-marking a key here changes the Required/Optional contract
                // this request reports; a repeated key would throw ArgumentException on first
                // read.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "player_id", AbstractRequest.Requirement.Required} ,
                    { "ability_type", AbstractRequest.Requirement.Required} ,
                    { "selected_user_game_item_id", AbstractRequest.Requirement.Optional} ,
                    { "selected_floor_num", AbstractRequest.Requirement.Required} ,
                    { "is_brave_mode", AbstractRequest.Requirement.Required} ,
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

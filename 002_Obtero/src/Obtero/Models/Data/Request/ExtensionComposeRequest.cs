/*
 * Describes the "extension/compose" POST, which needs two item ids: "user_game_item_id" and
 * "convert_user_game_item_id". Both are Required along with "session", and no signature is
 * flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class ExtensionComposeRequest : AbstractRequest
    {
        public ExtensionComposeRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "extension/compose";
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
                // Created once on first read and cached for later reads, which all return the same
                // dictionary.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "user_game_item_id", AbstractRequest.Requirement.Required} ,
                    { "convert_user_game_item_id", AbstractRequest.Requirement.Required} ,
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

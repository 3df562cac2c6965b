/*
 * Describes the "extension/convert" POST, which needs just a session and one "user_game_item_id".
 * No signature is flagged.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class ExtensionConvertRequest : AbstractRequest
    {
        public ExtensionConvertRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "extension/convert";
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
                // Lazily created and cached, so every read after the first returns the same
                // dictionary; a repeated key would throw ArgumentException at creation.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "user_game_item_id", AbstractRequest.Requirement.Required} ,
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

/*
 * Describes the "extension/attach" POST. It needs a session, a "user_game_item_id" and a
 * "user_extension_id", all Required, with no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class ExtensionAttachRequest : AbstractRequest
    {
        public ExtensionAttachRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "extension/attach";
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
                // The table is built lazily and reused, so every read after the first gets the
                // same instance.
                if(_parameterKeys != null) return _parameterKeys;
                // Unlike ExtensionConvertAndAttachRequest, this call marks the extension id
                // Required.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "user_game_item_id", AbstractRequest.Requirement.Required} ,
                    { "user_extension_id", AbstractRequest.Requirement.Required} ,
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

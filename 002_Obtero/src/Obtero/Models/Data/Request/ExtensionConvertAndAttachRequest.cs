/*
 * Describes the "extension/convertandattach" POST; note the path has no separator between the two
 * verbs. Only "session" and "user_game_item_id" are Required, and the convert item id and
 * extension id are both Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    public class ExtensionConvertAndAttachRequest : AbstractRequest
    {
        public ExtensionConvertAndAttachRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "extension/convertandattach";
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
                // The first read allocates the table and stores it in the field; later reads
                // return that instance.
                if(_parameterKeys != null) return _parameterKeys;
                // Both ids that the compose and attach requests mark Required are Optional here.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "user_game_item_id", AbstractRequest.Requirement.Required} ,
                    { "convert_user_game_item_id", AbstractRequest.Requirement.Optional} ,
                    { "user_extension_id", AbstractRequest.Requirement.Optional} ,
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

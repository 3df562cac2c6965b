/*
 * Describes one backend call as fixed data: the relative path "duel/update_info", the GET method,
 * a table of parameter names each marked Required or Optional, and a flag that no signature is
 * needed. Nothing here sends anything; each override just hands a constant to whatever reads an
 * AbstractRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Duel update info
    /// </summary>
    public class DuelUpdateInfoRequest : AbstractRequest
    {
        public DuelUpdateInfoRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "duel/update_info";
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
                // Built on the first read and kept in the field, so later reads return the same
                // dictionary instance and any change a caller makes to it persists.
                if(_parameterKeys != null) return _parameterKeys;
                // "last_user_duel_action_id" is the one key marked Optional; a repeated key in
                // this initializer would throw ArgumentException on first read.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "event_id", AbstractRequest.Requirement.Required} ,
                    { "last_user_duel_action_id", AbstractRequest.Requirement.Optional} ,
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

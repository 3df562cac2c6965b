/*
 * Describes the "facebook/request_users" POST with Required "session" and "fb_ids". The plural key
 * is the only difference from the bind request's table.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Invite user
    /// </summary>
    public class FBRequestUsersRequest : AbstractRequest
    {
        public FBRequestUsersRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "facebook/request_users";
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
                // Created once on first access and then returned as the same object on every read.
                if(_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "fb_ids", AbstractRequest.Requirement.Required} ,
                };
                return _parameterKeys;
            }
        }

        /// <summary>
        /// False, so this call is not flagged for signing.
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

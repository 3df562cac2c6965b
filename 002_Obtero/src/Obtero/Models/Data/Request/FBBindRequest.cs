/*
 * Describes the "facebook/bind" POST, which sends a session and a single Required "fb_id", with no
 * signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Bind FB
    /// </summary>
    public class FBBindRequest : AbstractRequest
    {
        public FBBindRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "facebook/bind";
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
                // The first read builds and caches the table, and later reads share that instance.
                if(_parameterKeys != null) return _parameterKeys;
                // The key is singular here, while FBRequestUsersRequest uses the plural "fb_ids".
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "fb_id", AbstractRequest.Requirement.Required} ,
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

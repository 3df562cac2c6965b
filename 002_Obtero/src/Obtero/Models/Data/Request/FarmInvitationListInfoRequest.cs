/*
 * Describes the "farm/invitation_list_info" call as a POST even though it reads a paged list.
 * "page" is Optional, while "sort_order" and "sort_column" are Required with the session.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Friend list2
    /// </summary>
    public class FarmInvitationListInfoRequest : AbstractRequest
    {
        public FarmInvitationListInfoRequest() : base()
        {}

        public override string path
        {
            get
            {
                return "farm/invitation_list_info";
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
                // Builds the table on first read and caches it; every later read returns that
                // stored dictionary.
                if(_parameterKeys != null) return _parameterKeys;
                // Both sort keys are Required, so the request reports itself incomplete unless an
                // order and a column are given.
                _parameterKeys = new Dictionary<string, AbstractRequest.Requirement>()
                {
                    { "session", AbstractRequest.Requirement.Required} ,
                    { "page", AbstractRequest.Requirement.Optional} ,
                    { "sort_order", AbstractRequest.Requirement.Required} ,
                    { "sort_column", AbstractRequest.Requirement.Required} ,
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

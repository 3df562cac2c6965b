/*
 * Defines an unsigned GET call to "position_wish/list" whose only key is the required session.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PositionWishListRequest : AbstractRequest
    {
        /// <summary>
        /// This field is null until the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "position_wish/list"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the dictionary from an earlier read, so the table is created once per
                // object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                // Session is the only entry; this call declares no filter or paging keys.
                _parameterKeys.Add("session", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

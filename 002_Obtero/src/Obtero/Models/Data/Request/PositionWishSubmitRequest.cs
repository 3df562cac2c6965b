/*
 * Defines an unsigned POST call to "position_wish/submit". It takes a required session and an
 * optional positions key.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PositionWishSubmitRequest : AbstractRequest
    {
        /// <summary>
        /// Lazy cache of the key table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "position_wish/submit"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the existing table on repeat reads.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // positions is marked Optional, so the session is the only required key for this
                // submit.
                _parameterKeys.Add("positions", Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

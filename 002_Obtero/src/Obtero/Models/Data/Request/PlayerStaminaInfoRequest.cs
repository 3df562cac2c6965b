/*
 * Defines an unsigned GET call to "player/stamina_info" whose only parameter key is the required
 * session.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerStaminaInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Caches the one-entry key table, which is built on first access.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "player/stamina_info"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the table built by an earlier read instead of building a new one.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

/*
 * Defines an unsigned POST call to "player/remove" through the AbstractRequest overrides. It has
 * four keys, and each one is marked Required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerRemoveRequest : AbstractRequest
    {
        /// <summary>
        /// This key table stays null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "player/remove"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return the same dictionary instance, so any change a caller makes to
                // it stays for every later read on this object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("player_id", Requirement.Required);
                _parameterKeys.Add("raw_verification_code", Requirement.Required);
                // Dictionary.Add throws on a duplicate key, so every key added here must be unique
                // or the first read fails.
                _parameterKeys.Add("verification_code", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

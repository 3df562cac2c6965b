/*
 * Defines an unsigned GET call to "practice/card_list". It needs a session and a practice_token,
 * and both are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeCardListRequest : AbstractRequest
    {
        /// <summary>
        /// This field is filled on the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/card_list"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads get this same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // practice_token is required here, as it is in practice/start, practice/continue
                // and practice/gameover.
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

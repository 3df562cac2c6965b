/*
 * Defines an unsigned POST call to "practice/continue". It needs a session and a practice_token,
 * and both are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeContinueRequest : AbstractRequest
    {
        /// <summary>
        /// This key table is built lazily.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/continue"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the table from the first read.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Has the same two keys as practice/gameover and practice/resume_info; these calls
                // differ only in their path, and resume_info also differs in its method.
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

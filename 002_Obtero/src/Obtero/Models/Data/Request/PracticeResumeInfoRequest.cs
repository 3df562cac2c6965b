/*
 * Defines an unsigned GET call to "practice/resume_info". It needs a session and a practice_token,
 * and both are required.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeResumeInfoRequest : AbstractRequest
    {
        /// <summary>
        /// This table is filled on the first read and then kept.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/resume_info"; } }

        /// <summary>
        /// Uses GET, while continue and gameover, which have identical keys, use POST.
        /// </summary>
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
                _parameterKeys.Add("practice_token", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}

/*
 * Defines an unsigned POST call to "practice/list" whose only key is the required session.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PracticeListRequest : AbstractRequest
    {
        /// <summary>
        /// Cache for the key table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "practice/list"; } }

        /// <summary>
        /// Uses POST even though it carries only a session, while the other list calls here use
        /// GET.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Reuses the table on repeat reads.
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

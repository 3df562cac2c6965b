/*
 * Describes the backend call to team/recommend, sent with POST. Its key table marks session and
 * position_type Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamRecommendRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamRecommendRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/recommend";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                // This call uses POST. The member list and ranking list calls also take
                // position_type, but they use GET.
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // After the first read the same dictionary comes back, so a change a caller makes
                // to it is seen by later reads on this instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("position_type", AbstractRequest.Requirement.Required);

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

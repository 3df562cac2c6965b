/*
 * Describes one backend call to team/appeal_board/cancel, sent with POST. Its key table holds only
 * session, marked Required, and it reports that no signature is needed. Every other member returns
 * a constant.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamAppealBoardCancelRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read; from then on it holds the table built there for
        /// the life of this instance.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamAppealBoardCancelRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/appeal_board/cancel";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Every read after the first returns the cached table as is, so a caller that
                // changes it changes it for later reads too.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);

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

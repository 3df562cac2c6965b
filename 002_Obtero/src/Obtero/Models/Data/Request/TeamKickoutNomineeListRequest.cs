/*
 * Describes the backend call to team/kickout/nominee_list, sent with GET. Its key table holds only
 * session, marked Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamKickoutNomineeListRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamKickoutNomineeListRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/kickout/nominee_list";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                // The kickout accept and cancel calls use POST, but this one uses GET.
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Because the table is reused after the first read, the single session entry is
                // added once per instance, not once per read.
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

/*
 * Describes the backend call to team/appeal_board/list_info, sent with GET. Its key table names
 * four parameters, three Required and one Optional, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamAppealBoardListInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Stays null until the first read of parameterKeys fills it.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamAppealBoardListInfoRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/appeal_board/list_info";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returning the cached table keeps the Add calls below from running twice on one
                // dictionary. Dictionary.Add throws ArgumentException on a key it already holds.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("play_style", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("talk_type", AbstractRequest.Requirement.Required);
                // block_id is the only Optional entry here; session, play_style and talk_type are
                // all Required.
                _parameterKeys.Add("block_id", AbstractRequest.Requirement.Optional);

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

/*
 * Describes the backend call to team/strategy_board/create, sent with POST. Its key table holds
 * only session, marked Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamStrategyBoardCreateRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamStrategyBoardCreateRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/strategy_board/create";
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
                // Because the table is reused after the first read, the session entry is added
                // once per instance, not on every read.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                // The delete call on team/strategy_board/delete takes a board id, but this table
                // lists none.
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

/*
 * Describes the backend call to team/strategy_board/delete, sent with POST. Its key table marks
 * session and team_strategy_board_id Required, and it reports that no signature is needed.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamStrategyBoardDeleteRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamStrategyBoardDeleteRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/strategy_board/delete";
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
                // Each read after the first returns the same dictionary, so a change a caller
                // makes to it persists for this instance.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // team_strategy_board_id sets this call apart from team/strategy_board/create,
                // which takes only session.
                _parameterKeys.Add("team_strategy_board_id", AbstractRequest.Requirement.Required);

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

/*
 * Defines a POST that updates a team strategy board. The getter marks session and
 * team_strategy_board_id Required and marks title and body Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamStrategyBoardUpdateRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team/strategy_board/update";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
		{
			get
			{
				if (this._parameterKeys != null)
				{
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("team_strategy_board_id", AbstractRequest.Requirement.Required);
				// title and body are both Optional, so an update can carry either, both or neither
				// of them alongside the two Required keys.
				this._parameterKeys.Add("title", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("body", AbstractRequest.Requirement.Optional);
				return this._parameterKeys;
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

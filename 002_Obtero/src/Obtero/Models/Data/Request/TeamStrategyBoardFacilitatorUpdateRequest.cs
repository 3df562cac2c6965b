/*
 * Sets up a POST to the facilitator update path of the team strategy board. session is Required,
 * for_delete may be left out, and no signature is asked for.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamStrategyBoardFacilitatorUpdateRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team/strategy_board/facilitator/update";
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
				// for_delete is the one Optional key here, so the request is complete with session
				// alone.
				this._parameterKeys.Add("for_delete", AbstractRequest.Requirement.Optional);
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

using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// Describes the POST call that puts the user's team on the farm appeal board of a league, with its questionnaire answers and appeal text.
	/// </summary>
	public class TeamFarmAppealRegisterRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "farm/appeal_board/register";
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
				this._parameterKeys.Add("league_id", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("answer_ids", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("appeal", AbstractRequest.Requirement.Required);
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

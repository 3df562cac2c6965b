/*
 * Describes one backend call for the request runner: a GET on the relative path that must carry
 * both session and league_id, with no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// Describes the GET call for the farm appeal board of a league.
	/// </summary>
	public class TeamFarmAppealListInfoRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "farm/appeal_board/list_info";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.GET;
			}
		}
		/// <summary>
		/// Created lazily on the first read. Both keys are added in order, and the same dictionary
		/// is handed back on every later read.
		/// </summary>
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

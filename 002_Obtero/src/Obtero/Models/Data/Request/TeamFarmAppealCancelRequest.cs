/*
 * Describes one backend call for the request runner: the relative path, POST, the parameter keys
 * the call must carry, and that no signature is added. Only the session key is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// Describes the POST call that takes the team's farm appeal off the board.
	/// </summary>
	public class TeamFarmAppealCancelRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "farm/appeal_board/cancel";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}
		/// <summary>
		/// Built on the first read of parameterKeys and reused after that, so every read on one
		/// instance returns the same dictionary.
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

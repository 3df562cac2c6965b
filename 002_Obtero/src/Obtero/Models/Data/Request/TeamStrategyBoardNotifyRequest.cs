/*
 * Declares a POST that sends a notification on the team strategy board. session and message are
 * both Required, and the request is sent unsigned.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamStrategyBoardNotifyRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team/strategy_board/notify";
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
		/// <summary>
		/// Built lazily: the first read fills a new dictionary with the two keys and stores it, and
		/// later reads return the stored one.
		/// </summary>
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
				this._parameterKeys.Add("message", AbstractRequest.Requirement.Required);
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

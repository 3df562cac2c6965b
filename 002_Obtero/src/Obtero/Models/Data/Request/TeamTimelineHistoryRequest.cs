/*
 * Declares a GET that fetches team timeline history. It requires session and since_seq_number and
 * needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamTimelineHistoryRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team/timeline/history";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.GET;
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
				// since_seq_number is Required, so every history request must carry this value
				// alongside the session.
				this._parameterKeys.Add("since_seq_number", AbstractRequest.Requirement.Required);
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

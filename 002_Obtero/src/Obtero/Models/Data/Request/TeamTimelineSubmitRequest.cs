/*
 * Sets up a POST that submits a team timeline post. session, post_type and seq_number are
 * Required, post_id and message are Optional, and no signature is needed.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamTimelineSubmitRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team/timeline/submit";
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
				this._parameterKeys.Add("post_type", AbstractRequest.Requirement.Required);
				// The two Optional keys sit between Required ones. Each key's requirement comes
				// from the enum value given here, not from its place in the table.
				this._parameterKeys.Add("post_id", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("message", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("seq_number", AbstractRequest.Requirement.Required);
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

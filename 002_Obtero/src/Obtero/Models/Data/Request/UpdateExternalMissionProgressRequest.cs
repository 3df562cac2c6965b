/*
 * Sets up a POST that updates external mission progress under a campaign path. It takes session
 * and event_id, both Required, with no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class UpdateExternalMissionProgressRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "cropro_collabo_campaign/update_external_mission_progress";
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
				// No progress value is among the keys; the table holds only session and event_id.
				this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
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

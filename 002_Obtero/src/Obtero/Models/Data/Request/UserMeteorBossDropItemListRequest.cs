/*
 * Declares a POST that lists meteor boss drop items. It requires session, meteor_result,
 * meteor_token, remain_life and event_id, leaves page Optional, and asks for a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class UserMeteorBossDropItemListRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "meteor/boss/drop_item_list";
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
				this._parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("meteor_result", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("meteor_token", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("remain_life", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
				return this._parameterKeys;
			}
		}
		public override bool isSignatureRequired
		{
			get
			{
				// Returns true, so this request is marked as needing a signature. The plain meteor
				// drop item request does the same, and every other request shown returns false.
				return true;
			}
		}
	}
}

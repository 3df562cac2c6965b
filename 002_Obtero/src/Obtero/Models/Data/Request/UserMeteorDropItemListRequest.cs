/*
 * Sets up a POST that lists meteor drop items. session, meteor_result and event_id are Required,
 * page is Optional, and a signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class UserMeteorDropItemListRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "meteor/drop_item_list";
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
				// Compared with the boss variant, this table has no meteor_token or remain_life
				// key.
				this._parameterKeys.Add("meteor_result", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
				return this._parameterKeys;
			}
		}
		public override bool isSignatureRequired
		{
			get
			{
				// true here marks the request for signing, as with the boss drop item request.
				return true;
			}
		}
	}
}

/*
 * Defines a GET that lists corps drop items under raid/corps. session and event_id are Required,
 * while page and last_user_corps_drop_item_seq_number are Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class UserCorpsDropItemListRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "raid/corps/drop_item_list";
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
				this._parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
				// Both Optional keys may be left out, leaving the request complete with session
				// and event_id alone.
				this._parameterKeys.Add("last_user_corps_drop_item_seq_number", AbstractRequest.Requirement.Optional);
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

/*
 * Identifies a user's charge point record for an event by its id, event id, type and user id.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEventChargePointLargeData : AbstractEntity, IdentifiableLongEntity
	{

		public enum Type
		{
			/// <summary>
			/// This is the only defined type; the JSON value is mapped to the enum by number.
			/// </summary>
			KillingBlow = 1,
		}

		private long _id;

		[JsonProperty("id")]
		public virtual long id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		[JsonProperty("event_id")]
		public int eventId;
		[JsonProperty("type")]
		public Type type;
		[JsonProperty("user_id")]
		public long userId;
	}
}

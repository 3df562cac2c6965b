/*
 * Event point info reply: a list of per-user event point detail entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventPointInfoResponse : AbstractEntity
	{
		[JsonProperty("points")]
		public List<UserEventPointDetailData> points;
	}
}

/*
 * Groups a named list of a user's event point records under one point type, as read from JSON.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEventPointDetailData : AbstractEntity
	{
		[JsonProperty("name")]
		public string name;
		[JsonProperty("point_type")]
		public Const.EventPointType pointType;
		[JsonProperty("user_event_points")]
		public List<UserEventPointLargeData> userEventPoints;

		public UserEventPointDetailData() { }
	}
}

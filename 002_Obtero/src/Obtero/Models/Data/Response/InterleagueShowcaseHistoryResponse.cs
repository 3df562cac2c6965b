/*
 * Holds showcase histories as a list of GameData, plus a start_date read by DateTimeConverter into
 * a DateTime that defaults to DateTime.MinValue when absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Newtonsoft.Json.Converters;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class InterleagueShowcaseHistoryResponse : AbstractEntity {
		
		[JsonProperty("showcase_histories")]
		public List<GameData> showcaseHistories;
		
		[JsonProperty("start_date"), JsonConverter(typeof(DateTimeConverter))]
		public DateTime startDate;
		
	}
}

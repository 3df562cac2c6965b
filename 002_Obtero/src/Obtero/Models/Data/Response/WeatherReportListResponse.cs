/*
 * Holds a start time, a season list and a weather report list, each bound to its own JSON key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class WeatherReportListResponse : AbstractEntity
	{
		#region WeatherReportListResponse_1

		/// <summary>
		/// Parsed through DateTimeConverter, and left at DateTime.MinValue when the key is missing.
		/// </summary>
		[JsonProperty("start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime startAt = default(DateTime);
		#endregion

		#region WeatherReportListResponse_2

		[JsonProperty("season_list")]
		
		public List<SeasonLargeData> seasonList = default(List<SeasonLargeData>);
		#endregion

		#region WeatherReportListResponse_3

		[JsonProperty("weather_report_list")]
		
		public List<WeatherReportData> weatherReportList = default(List<WeatherReportData>);
		#endregion
	}
}

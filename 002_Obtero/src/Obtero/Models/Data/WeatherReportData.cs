/*
 * Weather attribute reported for a season, read from JSON; id and weatherAttribute are virtual
 * properties over private fields, matching IdentifiableLongEntity and WeatherAttributeEntity.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class WeatherReportData : AbstractEntity, IdentifiableLongEntity, WeatherAttributeEntity {

		private long _id;
		private Const.WeatherAttribute _weatherAttribute;

		[JsonProperty("id")]
		public virtual long id { get { return this._id; } set {this._id = value;} }
		[JsonProperty("season_id")]
		public int seasonId;
		[JsonProperty("weather_attribute")]
		public virtual Const.WeatherAttribute weatherAttribute { get { return this._weatherAttribute; } set {this._weatherAttribute = value;} }
	}
}

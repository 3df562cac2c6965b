/*
 * One maintenance entry: an explanation plus start and end times parsed with the project's
 * DateTimeConverter. Id and times sit behind virtual properties over private fields, meeting
 * IdentifiableEntity and TermEntity, so code written against those interfaces can read the
 * maintenance period without knowing this type.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0021 メンテナンスマスタ/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.maintenances
	/// 対応Model名:Obtero.Models.MaintenanceLargeData</summary>
	[Serializable]
	public class MaintenanceLargeData : AbstractEntity
		, IdentifiableEntity
		, TermEntity
	{
		private int _id;

		private DateTime _startAt;

		private DateTime _endAt;
		
		/// <summary>
		/// 説明
		/// </summary>
		[JsonProperty("explanation")]
		public string explanation;
		
		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// データの開始時間
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("start_at")]
		public virtual DateTime startAt
		{
			get { return _startAt; }
			set { _startAt = value; }
		}

		/// <summary>
		/// データの失効時刻
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("end_at")]
		public virtual DateTime endAt
		{
			get { return _endAt; }
			set { _endAt = value; }
		}
	}
}

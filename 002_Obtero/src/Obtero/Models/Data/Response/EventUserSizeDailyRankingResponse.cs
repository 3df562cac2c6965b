/*
 * Paged user daily ranking reply. It holds the daily ranking list, the phase numbers, one separate
 * daily ranking entry, the phase with its end time, a row count and pager data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventUserSizeDailyRankingResponse : AbstractEntity, WithPageEntity
	{
		[JsonProperty("event_user_daily_rankings")]
		public List<EventUserDailyRankingDetailData> eventUserDailyRankings;

		[JsonProperty("event_daily_phases")]
		public List<int> eventDailyPhases;

		[JsonProperty("event_user_daily_ranking")]
		public EventUserDailyRankingLargeData eventUserDailyRanking;

		private PagerData _pager;

		[JsonProperty("phase")]
		public int phase;

		/// <summary>
		/// Non-nullable, so a missing end_at leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty("end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime endAt;

		[JsonProperty("rows")]
		public int? rows;

		[JsonProperty("pager")]
		virtual public PagerData pager
		{
			get
			{
				return this._pager;
			}
			set
			{
				this._pager = value;
			}
		}
	}
}

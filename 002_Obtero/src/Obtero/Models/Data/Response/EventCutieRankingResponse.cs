/*
 * Paged ranking reply for one cutie id: the ranking rows, a single EventCutieUserRankingLargeData
 * entry, and pager data stored behind a virtual property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventCutieRankingResponse : AbstractEntity, WithPageEntity
	{
		[JsonProperty("cutie_id")]
		public int cutieId;

		[JsonProperty("event_user_rankings")]
		public List<EventUserRankingDetailData> eventUserRankings;

		[JsonProperty("event_cutie_user_ranking")]
		public EventCutieUserRankingLargeData eventCutieUserRanking;

		private PagerData _pager;

		/// <summary>
		/// Nullable, so an absent rows key reads as null rather than 0.
		/// </summary>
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

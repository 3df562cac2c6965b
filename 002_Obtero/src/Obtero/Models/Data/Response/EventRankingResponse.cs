/*
 * Paged event user ranking reply: the ranking list, one separate ranking entry, an optional row
 * count and pager data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventRankingResponse : AbstractEntity, WithPageEntity
	{
		[JsonProperty("event_user_rankings")]
		public List<EventUserRankingDetailData> eventUserRankings;

		[JsonProperty("event_user_ranking")]
		public EventUserRankingLargeData eventUserRanking;

		/// <summary>
		/// Backing field; the pager key is declared on the property below.
		/// </summary>
		private PagerData _pager;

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

/*
 * Paged team ranking reply: the ranking list, one separate team ranking entry, an optional row
 * count and pager data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventTeamRankingResponse : AbstractEntity, WithPageEntity
	{
		[JsonProperty("event_team_rankings")]
		public List<EventTeamRankingDetailData> eventTeamRankings;

		[JsonProperty("event_team_ranking")]
		public EventTeamRankingLargeData eventTeamRanking;

		/// <summary>
		/// Backing field; the pager key is attached to the virtual property below.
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

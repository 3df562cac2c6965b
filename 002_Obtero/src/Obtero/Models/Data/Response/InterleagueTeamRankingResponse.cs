/*
 * Team counterpart of InterleagueBlockRankingResponse: a pager, the interleague team ranking
 * entry, the team ranking list, a nullable revision id and created and updated timestamps read by
 * DateTimeConverter. Unlike the block reply, it has no additional koshien spots list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Models.Data;
using Newtonsoft.Json.Converters;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class InterleagueTeamRankingResponse : AbstractEntity, WithPageEntity, DateModifiedAuditEntity {
		
		private PagerData _pager;
		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager;}
			set { _pager = value; }
		}
		
		[JsonProperty("interleague_team_ranking")]
		public TeamRankingNormalData interleagueTeamRanking;
		
		[JsonProperty("team_rankings")]
		public List<TeamRankingData> teamRankings;
		
		/// <summary>
		/// int? keeps a missing revision id apart from a revision of 0.
		/// </summary>
		[JsonProperty("interleague_ranking_revision_id")]
		public int? interleagueRankingRevisionId;
		
		private DateTime _createdAt;
		[JsonConverter(typeof(DateTimeConverter)), JsonProperty("created_at")]
		public virtual DateTime createdAt {
			get { return _createdAt;}
			set { _createdAt = value; }
		}
		
		/// <summary>
		/// As with createdAt, an absent key leaves DateTime.MinValue.
		/// </summary>
		private DateTime _updatedAt;
		[JsonConverter(typeof(DateTimeConverter)), JsonProperty("updated_at")]
		public virtual DateTime updatedAt {
			get { return _updatedAt;}
			set { _updatedAt = value; }
		}
		
	}
}

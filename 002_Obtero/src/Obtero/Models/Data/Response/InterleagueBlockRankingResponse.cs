/*
 * Holds a page of interleague block rankings: the pager, the interleague block's own ranking
 * entry, the list of block rankings, additional koshien spots, a revision id and created and
 * updated timestamps. pager, createdAt and updatedAt are virtual properties over private fields,
 * and both timestamps are read through DateTimeConverter.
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
	public class InterleagueBlockRankingResponse : AbstractEntity, WithPageEntity, DateModifiedAuditEntity {
		
		private PagerData _pager;
		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager;}
			set { _pager = value; }
		}
		
		[JsonProperty("interleague_block_ranking")]
		public BlockRankingNormalData interleagueBlockRanking;
		
		[JsonProperty("block_rankings")]
		public List<BlockRankingData> blockRankings;
		
		[JsonProperty("additional_koshien_spots")]
		public List<AdditionalKoshienSpotData> additionalKoshienSpots;
		
		/// <summary>
		/// Nullable, so a missing or null revision id stays null instead of becoming 0.
		/// </summary>
		[JsonProperty("interleague_ranking_revision_id")]
		public int? interleagueRankingRevisionId;
		
		/// <summary>
		/// DateTime is a value type, so an absent created_at leaves DateTime.MinValue rather than
		/// null.
		/// </summary>
		private DateTime _createdAt;
		[JsonConverter(typeof(DateTimeConverter)), JsonProperty("created_at")]
		public virtual DateTime createdAt {
			get { return _createdAt;}
			set { _createdAt = value; }
		}
		
		private DateTime _updatedAt;
		[JsonConverter(typeof(DateTimeConverter)), JsonProperty("updated_at")]
		public virtual DateTime updatedAt {
			get { return _updatedAt;}
			set { _updatedAt = value; }
		}
		
	}
}

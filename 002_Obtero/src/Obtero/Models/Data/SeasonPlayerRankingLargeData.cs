/*
 * Holds one player's entry in a season ranking as read from JSON. It carries block, ranking type,
 * a 64-bit rank, sort order and display score text, plus creation and update times that
 * DateTimeConverter parses.
 */
using Newtonsoft.Json;
using System;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class SeasonPlayerRankingLargeData: AbstractEntity, DateModifiedAuditEntity
	{
		
		public SeasonPlayerRankingLargeData() { }
		
		private System.DateTime _createdAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("created_at")]
		public virtual System.DateTime createdAt {
			get { return _createdAt; }
			set { _createdAt = value; }
		}
		private System.DateTime _updatedAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("updated_at")]
		public virtual System.DateTime updatedAt {
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}

		[JsonProperty("block_id")]
		public int blockId;
		[JsonProperty("type")]
		public int type;
		[JsonProperty("rank")]
		public long rank;
		[JsonProperty("sort_order")]
		public int sortOrder;
		/// <summary>
		/// The score arrives as preformatted text, so nothing here computes or compares it as a
		/// number.
		/// </summary>
		[JsonProperty("score_text")]
		public string scoreText;
	}
}

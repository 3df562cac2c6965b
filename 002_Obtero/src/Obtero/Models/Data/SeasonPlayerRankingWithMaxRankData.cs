/*
 * Carries the same season ranking entry fields as the plain player ranking record, each behind a
 * virtual property, and adds playerNum read from player_num. GetPlayerRankingType turns the stored
 * integer type into Const.PlayerRankingType so callers can switch on a named value.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class SeasonPlayerRankingWithMaxRankData: AbstractEntity, DateModifiedAuditEntity
	{
		
		public SeasonPlayerRankingWithMaxRankData() { }
		
		[JsonProperty("player_num")]
		public int playerNum;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("created_at")]
		public virtual System.DateTime createdAt {
			get { return _createdAt; }
			set { _createdAt = value; }
		}
		private System.DateTime _createdAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("updated_at")]
		public virtual System.DateTime updatedAt {
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}
		private System.DateTime _updatedAt;
		[JsonProperty("block_id")]
		public virtual int blockId {
			get { return _blockId; }
			set { _blockId = value; }
		}
		private int _blockId;
		[JsonProperty("type")]
		public virtual int type {
			get { return _type; }
			set { _type = value; }
		}
		private int _type;
		[JsonProperty("rank")]
		public virtual long rank {
			get { return _rank; }
			set { _rank = value; }
		}
		private long _rank;
		[JsonProperty("sort_order")]
		public virtual int sortOrder {
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
		private int _sortOrder;
		[JsonProperty("score_text")]
		public virtual string scoreText {
			get { return _scoreText; }
			set { _scoreText = value; }
		}
		private string _scoreText;
		
		
		
		
		#region methods
		
		/// <summary>
		/// A plain cast with no range check: a type of 2 yields the member whose value is 2. A
		/// number with no matching member still comes back as an unnamed enum value rather than
		/// failing.
		/// </summary>
		public Const.PlayerRankingType GetPlayerRankingType()
		{
			return (Const.PlayerRankingType) type;
		}

		
		#endregion
	}
}

/*
 * Describes one reward tier for a team's season ranking, keyed by league, block, season and rank.
 * The prize is given as product type, number, amount and parameters. The raw type integer is read
 * through GetTournamentType, which maps it onto the nested TournamentType enum.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class SeasonTeamRankingAwardLargeData: AbstractEntity, IdentifiableEntity, ProductEntity
	{
	
		public SeasonTeamRankingAwardLargeData() { }
		
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		private int _id;
		[JsonProperty("type")]
		public int type;
		[JsonProperty("league_id")]
		public int leagueId;
		[JsonProperty("block_id")]
		public int blockId;
		[JsonProperty("season_id")]
		public int seasonId;
		[JsonProperty("rank")]
		public int rank;
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType {
			get { return _productType; }
			set { _productType = value; }
		}
		private Const.ProductType _productType;
		[JsonProperty("product_number")]
		public virtual int productNumber {
			get { return _productNumber; }
			set { _productNumber = value; }
		}
		private int _productNumber;
		[JsonProperty("amount")]
		public virtual int amount {
			get { return _amount; }
			set { _amount = value; }
		}
		private int _amount;
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters {
			get { return _productParameters; }
			set { _productParameters = value; }
		}
		private ProductParameters _productParameters;
		[JsonProperty("explanation")]
		public string explanation;
		/// <summary>
		/// Values match the integers sent in type: 1, 2 and 3. They are listed in descending order
		/// but assigned explicitly, so reordering the lines changes nothing.
		/// </summary>
		public enum TournamentType
		{
			Interleague = 3,
			Elimination = 2,
			Koshien = 1
		}
		
		/// <summary>
		/// Casts type directly, so a type of 2 gives Elimination and an unlisted number passes
		/// through unchecked.
		/// </summary>
		public TournamentType GetTournamentType()
		{
			return (TournamentType) type;
		}

		
	}
}

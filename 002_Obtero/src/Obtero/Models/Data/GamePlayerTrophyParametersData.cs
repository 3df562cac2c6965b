using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GamePlayerTrophyParametersData : PlayerTrophyParametersBase
	{
		/// <summary>
		/// Looked up on every read, not cached; the result is not checked for null.
		/// </summary>
		[JsonIgnore]
		public LeagueMinimumData leagueData { get{return MasterDataManager.GetLeagueData(leagueId); } }

		/// <summary>
		/// 順位を取得・設定します。
		/// </summary>
		/// <value>順位</value>
		[JsonProperty("rank")]
		public int rank;
		/// <summary>
		/// シーズンIDを取得・設定します。
		/// </summary>
		/// <value>シーズンID</value>
		[JsonProperty("season_id")]
		public int seasonId;
		/// <summary>
		/// Gets or sets the league identifier.
		/// </summary>
		/// <value>The league identifier.</value>
		[JsonProperty("league_id")]
		public int leagueId;
		/// <summary>
		/// ブロックIDです。
		/// </summary>
		/// <value>ブロックID</value>
		[JsonProperty("block_id")]
		public int blockId;

		/// <summary>
		/// ブロック名を取得・設定する。
		/// </summary>
		/// <value>ブロック名</value>
		[JsonProperty("block_name")]
		public string blockName;

		[JsonIgnore]
		public string leagueName
		{
			get
			{
				// Throws when leagueId has no entry in the master data.
				return leagueData.name;
			}
		}

		#region コンストラクタ

		public GamePlayerTrophyParametersData() : base()
		{
		}

		#endregion

		/// <summary>
		/// Does nothing; none of the fields are copied.
		/// </summary>
		public virtual void Merge(PlayerTrophyParametersBase data)
		{
		}
	}
}

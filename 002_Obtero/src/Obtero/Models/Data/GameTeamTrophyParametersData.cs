/*
 * Team trophy parameters holding the rank, season, league and block read from JSON. leagueData and
 * leagueName look up the league in master data by leagueId on each read, so the result is not
 * cached.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GameTeamTrophyParametersData : TeamTrophyParametersBase
	{
		[JsonIgnore]
		public LeagueMinimumData leagueData { get{return MasterDataManager.GetLeagueData(leagueId); } }

		[JsonProperty("rank")]
		public long rank;
		[JsonProperty("season_id")]
		public int seasonId;
		[JsonProperty("league_id")]
		public int leagueId;
		[JsonProperty("block_id")]
		public int blockId;
		[JsonProperty("block_name")]
		public string blockName;

		[JsonIgnore]
		public string leagueName
		{
			get
			{
				return leagueData.name;
			}
		}

		#region コンストラクタ

		public GameTeamTrophyParametersData() : base()
		{
		}

		#endregion

		public virtual void Merge(TeamTrophyParametersBase data)
		{
		}
	}
}

using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 1306 甲子園出場校の契ったエピソード/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.koshien_winning_team_friendship_episodes
	/// 対応Model名:Obtero.Models.KoshienWinningTeamFriendshipEpisodeData</summary>
	[Serializable]
	public class KoshienWinningTeamFriendshipEpisodeData : AbstractEntity
		, IdentifiableEntity
		, SortPriorityEntity
	{
		private int _id;

		/// <summary>
		/// Nullable sort priority; a missing sort_priority stays null rather than becoming 0.
		/// </summary>
		private int? _sortPriority;
	
		/// <summary>
		/// エピソードタイトル
		/// </summary>
		[JsonProperty("title")]
		public string title;
		/// <summary>
		/// season id
		/// </summary>
		[JsonProperty("season_id")]
		public int seasonId;
		/// <summary>
		/// 甲子園を制覇したリーグへの参照
		/// </summary>
		[JsonProperty("league_id")]
		public int? leagueId;
		/// <summary>
		/// 契ったチーム名
		/// </summary>
		[JsonProperty("team_name")]
		public string teamName;
		/// <summary>
		/// エピソード提供者名
		/// </summary>
		[JsonProperty("contributor_name")]
		public string contributorName;

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// ソート優先度
		/// </summary>
		[JsonProperty("sort_priority")]
		public virtual int? sortPriority
		{
			get { return _sortPriority; }
			set { _sortPriority = value; }
		}

		/// <summary>
		/// 次の契ったエピソードを取得する. 無ければ null
		/// </summary>
		/// <returns></returns>
		public KoshienWinningTeamFriendshipEpisodeData GetNextFriendshipEpisode()
		{
			return GetOffsetFriendshipEpisode(1);
		}

		/// <summary>
		/// 前の契ったエピソードを取得する. 無ければ null
		/// </summary>
		/// <returns></returns>
		public KoshienWinningTeamFriendshipEpisodeData GetPrevFriendshipEpisode()
		{
			return GetOffsetFriendshipEpisode(-1);
		}

		/// <summary>
		/// Steps from this episode by offset through the master list; a result equal to this
		/// episode counts as no neighbour, so the first or last entry yields null rather than
		/// itself.
		/// </summary>
		private KoshienWinningTeamFriendshipEpisodeData GetOffsetFriendshipEpisode(int offset)
		{
			var episodes = MasterDataManager.koshienWinningTeamFriendshipEpisodes;
			// The false flag passes a Find option as it stands; the order of episodes is whatever
			// order the master list holds.
			var match = DataUtil.Find(this, offset, episodes, false);
			// Returns null both when Find gives nothing and when it lands back on this same
			// instance.
			return match != null && match != this ? match : null;
		}
	}
}

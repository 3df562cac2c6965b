/*
 * Describes a player's skill as read from JSON, with its experience, the current experience cap
 * and the skill book series it belongs to. GetSeriesData looks the series up in master data
 * through MasterDataManager on every call. personalityId is derived from that lookup, so it caches
 * nothing, and its JsonIgnore keeps it out of serialization.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;

	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// プレイヤースキルデータ一覧
	/// </summary>
	[Serializable]
	public partial class PlayerSkillData : AbstractEntity
			, IdentifiableLongEntity
	{
		private long _id;

		/// <summary>
		/// プレイヤーID
		/// </summary>
		[JsonProperty("player_id")]
		public long playerId;

		/// <summary>
		/// スキルID
		/// </summary>
		[JsonProperty("skill_id")]
		public int skillId;

		/// <summary>
		/// 経験値
		/// </summary>
		[JsonProperty("experience_point")]
		public int experiencePoint;

		/// <summary>
		/// 現在の経験値上限
		/// </summary>
		[JsonProperty("max_experience_point")]
		public int maxExperiencePoint;

		/// <summary>
		/// スキルブックシリーズID
		/// </summary>
		[JsonProperty("skill_book_series_id")]
		public int skillBookSeriesId;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// スキルブックシリーズデータ
		/// </summary>
		public SkillBookSeriesData GetSeriesData()
		{
			// Looks the series up by skillBookSeriesId each time, so there is no stored copy to
			// keep in step with that ID.
			return MasterDataManager.GetSkillBookSeries(skillBookSeriesId);
		}

		/// <summary>
		/// 性格ID
		/// </summary>
		[JsonIgnore]
		public int personalityId
		{
			get
			{
				var skillBookSeries = GetSeriesData();
				// When no series matches, personalityId returns 0 instead of throwing.
				if (skillBookSeries != null)
				{
					return skillBookSeries.personalityId;
				}
				return 0;
			}
		}
	}
}

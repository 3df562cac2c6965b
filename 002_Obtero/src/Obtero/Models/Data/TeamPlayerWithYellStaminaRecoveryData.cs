/*
 * A team player's JSON model that adds two counters to the minimum player fields: the remaining
 * stamina recoveries and the remaining yells. Merge fills the inherited fields from an existing
 * minimum-data object.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamPlayerWithYellStaminaRecoveryData : TeamPlayerMinimumData
	{

		/// <summary>
		/// 残りスタミナ回復可能数
		/// </summary>
		[JsonProperty("remain_stamina_recovery_count")]
		public int remainStaminaRecoveryCount;

		/// <summary>
		/// 残り気合い可能数
		/// </summary>
		[JsonProperty("remain_yell_count")]
		public int remainYellCount;

		/// <summary>
		/// Assigns the listed inherited fields from data, one by one, and leaves
		/// remainStaminaRecoveryCount and remainYellCount unchanged. A null data throws
		/// NullReferenceException at the first read.
		/// </summary>
		public virtual void Merge(TeamPlayerMinimumData data)
		{
			equippedItem = data.equippedItem;
			id = data.id;
			weatherAttribute = data.weatherAttribute;
			userId = data.userId;
			avatarId = data.avatarId;
			syllable = data.syllable;
			name = data.name;
			maxStamina = data.maxStamina;
			stamina = data.stamina;
			maxScale = data.maxScale;
			rank = data.rank;
			positionType = data.positionType;
			growthLockLeagueId = data.growthLockLeagueId;
			seasonBattingScore = data.seasonBattingScore;
			seasonPitchingScore = data.seasonPitchingScore;
			lastAccessedAt = data.lastAccessedAt;
			farmLeagueId = data.farmLeagueId;
		}

	}
}

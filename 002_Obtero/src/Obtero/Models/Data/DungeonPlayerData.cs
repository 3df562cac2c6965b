/*
 * The player's state inside a dungeon: level, current and maximum hit points, attack, and
 * experience toward the next level.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DungeonPlayerData : AbstractEntity
	{	
		/// <summary>
		/// プレイヤーレベル
		/// </summary>
		[JsonProperty("level")]
		public int level;

		/// <summary>
		/// 現在のhp
		/// </summary>
		[JsonProperty("hit_point")]
		public int hitPoint;

		/// <summary>
		/// 最大hp
		/// </summary>
		[JsonProperty("max_hit_point")]
		public int maxHitPoint;

		/// <summary>
		/// 攻撃力
		/// </summary>
		[JsonProperty("attack_point")]
		public int attackPoint;

		/// <summary>
		/// 現在の経験値
		/// </summary>
		[JsonProperty("current_exp")]
		public int currentExp;

		/// <summary>
		/// 次のレベルまでの必要な経験値
		/// </summary>
		[JsonProperty("total_exp_to_next_level")]
		public int totalExpToNextLevel;

		public DungeonPlayerData () : base()
		{
		}

		public DungeonPlayerData Clone ()
		{
			// Copies only these six fields into a new instance; all are ints, so the copy can
			// change without affecting the original.
			return new DungeonPlayerData () {
				level = this.level,
				hitPoint = this.hitPoint,
				maxHitPoint = this.maxHitPoint,
				attackPoint = this.attackPoint,
				currentExp = this.currentExp,
				totalExpToNextLevel = this.totalExpToNextLevel,
			};
		}
	}
}

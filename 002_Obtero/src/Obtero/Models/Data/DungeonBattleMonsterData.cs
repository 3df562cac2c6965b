using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obtero.Models.Data
{
	/// <summary>
	/// モンスター情報
	/// </summary>
	[Serializable]
	public class DungeonBattleMonsterData : AbstractEntity
	{
		/// <summary>
		/// Monster id
		/// </summary>
		[JsonProperty("monster_id")]
		public int monsterId;

		/// <summary>
		/// Monster type id
		/// </summary>
		[JsonProperty("monster_type")]
		public int monsterType;

		/// <summary>
		/// Hit point
		/// </summary>
		[JsonProperty("hit_point")]
		public int hitPoint;

		/// <summary>
		/// Max hit point
		/// </summary>
		[JsonProperty("max_hit_point")]
		public int maxHitPoint;

		/// <summary>
		/// 攻撃力
		/// </summary>
		[JsonProperty("attack_point")]
		public int attackPoint;

		/// <summary>
		/// The JSON fields below have no comment; they take their names from the server keys.
		/// </summary>
		[JsonProperty("battle_point")]
		public int battlePoint;

		/// <summary>
		/// 獲得経験値
		/// </summary>
		[JsonProperty("experience_point")]
		public int experiencePoint;
		
		[JsonProperty("ability_exp")]
		public int abilityExp;
		
		[JsonProperty("game_item_exp")]
		public int gameItemExp;
		
		/// <summary>
		/// ドロップアイテム
		/// </summary>
		[JsonProperty("drop_item")]
		public DungeonDropItemData dropItem;

		public DungeonBattleMonsterData () : base()
		{

		}
	}
}

using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0801 ボス流星ステージマスタ/KEY/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.meteor_bosses
	/// 対応Model名:Obtero.Models.MeteorBossData</summary>
	[Serializable]
	public class MeteorBossData : AbstractEntity
		, IdentifiableLongEntity
	{
		private long _id;
		
		/// <summary>
		/// イベントID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;
		/// <summary>
		/// 流星グループへの参照
		/// </summary>
		[JsonProperty("meteor_group_id")]
		public int meteorGroupId;
		/// <summary>
		/// ボスタイプ
		/// </summary>
		[JsonProperty("boss_type")]
		public BossType bossType;
		/// <summary>
		/// ボス流星トーク用のボス名称
		/// </summary>
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// ボス流星トーク用の一言コメント
		/// </summary>
		[JsonProperty("title")]
		public string title;
		/// <summary>
		/// 最低ダメージ
		/// </summary>
		[JsonProperty("min_damage")]
		public int minDamage;
		/// <summary>
		/// 最大ダメージ
		/// </summary>
		[JsonProperty("max_damage")]
		public int maxDamage;
		/// <summary>
		/// 弱点攻撃時最低ダメージ
		/// </summary>
		[JsonProperty("min_weakness_damage")]
		public int minWeaknessDamage;
		/// <summary>
		/// 弱点攻撃時最大ダメージ
		/// </summary>
		[JsonProperty("max_weakness_damage")]
		public int maxWeaknessDamage;
		/// <summary>
		/// アイテムドロップ用ダメージ
		/// </summary>
		[JsonProperty("item_drop_damage")]
		public int itemDropDamage;
		/// <summary>
		/// 弱点攻撃可能回数
		/// </summary>
		[JsonProperty("weakness_attackable_count")]
		public int weaknessAttackableCount;
		/// <summary>
		/// フィーバーポイント
		/// </summary>
		[JsonProperty("fever_point")]
		public int feverPoint;
		/// <summary>
		/// 弱点攻撃時フィーバーポイント
		/// </summary>
		[JsonProperty("weakness_fever_point")]
		public int weaknessFeverPoint;
		/// <summary>
		/// 敵HPから減る値を基本値の何倍にするか指定
		/// </summary>
		[JsonProperty("critical_damage_ratio")]
		public float criticalDamageRatio;
		/// <summary>
		/// ドロップデータ
		/// </summary>
		[JsonProperty("drop_odds_data")]
		public MeteorDropOddsData dropOddsData;
		/// <summary>
		/// フィーバードロップデータ
		/// </summary>
		[JsonProperty("fever_drop_odds_data")]
		public MeteorDropOddsData feverDropOddsData;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// ボスタイプ
		/// </summary>
		public enum BossType
		{
			/// <summary>
			/// Zero is kept so that a missing or unset boss_type reads as None.
			/// </summary>
			None = 0,
			Normal = 1,//ノーマル
			Special = 2,//スペシャル
		}
	}
}

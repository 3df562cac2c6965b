/*
 * A dungeon monster record: id, name, display scale and an animation type kept as a raw int.
 * AnimationType lists the values 1 to 9, but nothing here converts or checks the stored number.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DungeonMonsterData : AbstractEntity, IdentifiableEntity
	{
		public enum AnimationType
		{
			Zako = 1,
			BossA = 2,
			BossB = 3,
			BossC = 4,
			BossD = 5,
			BossE = 6,
			Knight = 7,
			Sniper = 8,
			Wizard = 9,
		};

		private int _id;
		[JsonProperty("id")]
		public virtual int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		/// <summary>
		/// モンスター名
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
		/// アニメーションタイプ
		/// </summary>
		[JsonProperty("animation_type")]
		public int animationType;
		
		/// <summary>
		/// スケールサイズ
		/// </summary>
		[JsonProperty("scale")]
		public float scale;

		public DungeonMonsterData () : base()
		{
		}
	}
}

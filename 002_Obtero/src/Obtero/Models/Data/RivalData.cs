using System;
using Newtonsoft.Json;

using static Obtero.Const;

namespace Obtero.Models.Data {

	/// <summary>
	/// ライバルデータ
	/// </summary>
	[Serializable]
	public class RivalData :
		AbstractEntity,
		IdentifiableEntity
	{
		/// <summary>
		/// Numbered from 1, so a default zero value is neither Alive nor Destroyed.
		/// </summary>
		public enum Status
		{
			/// <summary>
			/// 健在
			/// </summary>
			Alive = 1,

			/// <summary>
			/// 撃破済み
			/// </summary>
			Destroyed = 2,
		};

		/// <summary>
		/// ライバルの種類
		/// </summary>
		public enum Type
		{
			/// <summary>
			///  通常
			/// </summary>
			Normal = 1,
			/// <summary>
			/// ボーナス
			/// </summary>
			Bonus = 2,
			
		};

		/// <summary>
		/// ID
		/// </summary>
		private int _id;
		/// <summary>
		/// Identified together with eventId; master lookups pass both values.
		/// </summary>
		[JsonProperty("id")]
		public virtual int id {
			get { return _id;	}
			set { _id = value;	}
		}

		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// ライバルの種類
		/// </summary>
		[JsonProperty("type")]
		public RivalData.Type type;

		/// <summary>
		/// キャラクター種別
		/// </summary>
		[JsonProperty("character_type")]
		public CharacterType characterType;
		
		/// <summary>
		/// キャラクターID
		/// </summary>
		[JsonProperty("character_id")]
		public int characterId;
		
		/// <summary>
		/// ミニゲーム種別
		/// </summary>
		[JsonProperty("minigame_type")]
		public MinigameType minigameType;

		/// <summary>
		/// ライバルの名前
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
		/// ライバルの背景
		/// </summary>
		[JsonProperty("background")]
		public int background;

		

		public RivalData() {}

	}


}

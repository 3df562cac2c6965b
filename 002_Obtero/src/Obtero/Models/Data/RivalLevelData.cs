using System.Collections.Generic;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// ライバルレベルデータ
	/// </summary>
	[Serializable]
	public class RivalLevelData :
		AbstractEntity,
		IdentifiableEntity
	{
		/// <summary>
		/// ID
		/// </summary>
		private int _id;
		/// <summary>
		/// Stats of one rival at one level within an event.
		/// </summary>
		[JsonProperty("id")]
		public virtual int id {
			get { return _id;	}
			set { _id = value;	}
		}

		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// ライバルのマスタID
		/// </summary>
		[JsonProperty("rival_id")]
		public int rivalId;

		/// <summary>
		/// ライバルのレベル
		/// </summary>
		[JsonProperty("level")]
		public int level;

		/// <summary>
		/// ライバルの難易度
		/// </summary>
		[JsonProperty("difficulty")]
		public int difficulty;

		/// <summary>
		/// 体力
		/// </summary>
		[JsonProperty("life")]
		public int life;

		/// <summary>
		/// 倒す時のボーナスポイント
		/// </summary>
		[JsonProperty("destroy_bonus_point")]
		public int destroyBonusPoint;


		/// <summary>
		/// ダメージ
		/// </summary>
		[JsonProperty("damages")]
		public List<int> damages;

		public RivalLevelData() {}

	}


}

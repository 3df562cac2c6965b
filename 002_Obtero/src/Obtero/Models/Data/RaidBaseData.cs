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
	/// レイドイベント情報
	/// </summary>
	[Serializable]
	public partial class RaidBaseData : AbstractEntity
			, IdentifiableEntity
	{
		private int _id;

		/// <summary>
		/// 親イベント内ID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// レイド対象キャラ
		/// </summary>
		[JsonProperty("boss")]
		public int boss;

		/// <summary>
		/// イベント名称
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
		/// レヴェル
		/// </summary>
		[JsonProperty("level")]
		public int level;

		/// <summary>
		/// キャラクターライフ
		/// </summary>
		[JsonProperty("life")]
		public int life;

		/// <summary>
		/// 獲得イベントポイントタイプ
		/// </summary>
		[JsonProperty("point_type")]
		public Const.EventPointType pointType;

		/// <summary>
		/// 獲得イベントポイント数
		/// </summary>
		[JsonProperty("point")]
		public long point;

		/// <summary>
		/// 難易度
		/// </summary>
		[JsonProperty("difficulty")]
		public int difficulty;

		/// <summary>
		/// 背景
		/// </summary>
		[JsonProperty("background")]
		public int background;

		/// <summary>
		/// 絆アビリティ
		/// </summary>
		[JsonProperty("stage_effect")]
		public int stageEffect;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Enum values are the integers sent in stage_effect; stageEffect itself is kept as a plain
		/// int.
		/// </summary>
		public enum StageEffect
		{
			Captain = 1, //キャプテン
		}
	}
}

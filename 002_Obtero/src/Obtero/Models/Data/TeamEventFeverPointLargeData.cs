/*
 * JSON-mapped record of a team's event point gauge: owning event and team, gauge kind, current
 * point and expiry, plus audit timestamps read through DateTimeConverter. id, createdAt and
 * updatedAt are virtual properties over private fields, while the other values are public fields.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamEventFeverPointLargeData: AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity {
		
		private long _id;
		[JsonProperty("id")]
		public virtual long id
		{
			get{ return this._id; }
			set{ this._id = value; }
		}
		
		[JsonProperty("event_id")]
		public int eventId;

		[JsonProperty("team_id")]
		public long teamId;
		
		[JsonProperty("type")]
		public PointType type;
		
		[JsonProperty("point")]
		public long point;
		
		/// <summary>
		/// Read by the detail subclass to decide expiry and remaining time.
		/// </summary>
		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;
		
		private DateTime _createdAt;
		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get{ return this._createdAt; }
			set{ this._createdAt = value; }
		}
		
		private DateTime _updatedAt;
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get{ return this._updatedAt; }
			set{ this._updatedAt = value; }
		}

		/// <summary>
		/// The numeric values are what the "type" JSON value must carry to select each kind.
		/// </summary>
		public enum PointType
		{
			RaidEncounterOdds = 1, ///レイドイベントの発見確率
			TeamworkBattlePoint = 2, ///共闘イベント
			CorpsBossGauge = 3, ///軍由来のボスゲージ
			BonusRivalGauge = 4, ///ボーナスレースのライバルゲージ
			MeteorBossFeverGauge = 5, ///メテオイベントのボスフィーバーゲージ
			DungeonBPBreakGauge = 6, ///ダンジョンのブレイクポイント
		}

	}

}

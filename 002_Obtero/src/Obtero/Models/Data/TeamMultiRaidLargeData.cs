/*
 * Combines a team's multi raid state from JSON with master data looked up by multiRaidId. The
 * multiRaid property loads that master record on first use and caches it, and GetFaceStatus and
 * GetRemainLifeRate both scale remainLife against its life. The remaining-time methods compare
 * expiredAt with DateTimeUtil.Now.
 */
using UnityEngine;
using System;
using Beltelio;
using Beltelio.Util;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamMultiRaidLargeData: AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity {
		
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
		public int teamId;
		
		[JsonProperty("multi_raid_id")]
		public int multiRaidId;
		
		[JsonProperty("status")]
		public Status status;
		
		[JsonProperty("remain_life")]
		public int remainLife;
		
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
		
		private MultiRaidLargeData _multiRaid;
		[JsonIgnore]
		public MultiRaidLargeData multiRaid
		{
			get
			{
				// Caches the first non-null lookup; a null result is looked up again on the next
				// read, and a later change to multiRaidId does not refresh the cache.
				if(_multiRaid == null){ _multiRaid = MasterDataManager.GetMultiRaid(multiRaidId); }
				return _multiRaid;
			}
		}
		
		public enum Status
		{
			Alive = 1,
			Dead = 2,
		}
		
		/// <summary>
		/// Needs multiRaid to be non-null. Example: life 1000 and lifeUnit 4 give 250 per stage;
		/// remainLife 600 gives 2.4, rounded up to 3, returning 4 - 3 = 1. Full life returns 0 and
		/// zero life returns lifeUnit.
		/// </summary>
		public int GetFaceStatus()
		{
			var lifeUnit = multiRaid.GetAttrsData().lifeUnit;
			var rate = (float)(multiRaid.life) / (float)lifeUnit;  //ライフ/ライフ単位する、この数で減らす算
			var nowStatus = remainLife / rate; 	// 今の顔の状態
			var nowFaceStatus = (int)Math.Ceiling(nowStatus);
			var faceStatus = lifeUnit - nowFaceStatus; 
			return faceStatus;
		}

		/// 有効期限が過ぎたかどうか
		public bool IsExpired ()
		{
			// Strict <, so exactly at expiredAt this still reports not expired, unlike the fever
			// point record's <=.
			return this.expiredAt < DateTimeUtil.Now;
		}

		public TimeSpan GetRemainTime()
		{
			// Negative after expiry; GetRemainTimeText clamps that to zero.
			return this.expiredAt - DateTimeUtil.Now;
		}
		public string GetRemainTimeText()
		{
			TimeSpan remain = this.GetRemainTime();
			TimeSpan minRemain = new TimeSpan(0, 0, 0);
			// Keeps the text from showing negative fields once expired.
			if(remain < minRemain){ remain = minRemain; }
			
			return remain.TotalMinutes >= 60 ? string.Format("{0:00}:{1:00}", (int)remain.TotalMinutes, remain.Seconds) : string.Format("{0:00}:{1:00}", remain.Minutes, remain.Seconds);
		}
		
		public float GetRemainLifeRate()
		{
			// No master data or untouched life both read as a full ratio of 1.
			if(this.multiRaid == null) return 1;
			if(this.remainLife == this.multiRaid.life) return 1;

			const float minRate = 0.001f;
			float rate = (float)this.remainLife / (float)this.multiRaid.life;
			// Floors the ratio, so remainLife 0 returns 0.001 rather than 0.
			if(rate < 0.001){ rate = minRate; }
			return rate;
		}

	}

}

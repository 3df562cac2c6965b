/*
 * Extends the fever point record with a maximum and derives a fill ratio, a five-step level and a
 * remaining-time display from it. percent feeds level through GetLevel, and both percent and
 * GetRemainTime compare expiredAt against DateTimeUtil.Now. Merge refreshes the base fields from
 * another record and leaves maxPoint as it was.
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
	public class TeamEventFeverPointDetailData: TeamEventFeverPointLargeData {

		
		[JsonProperty("max_point")]
		public long maxPoint;
		
		/// <summary>
		/// Copies every base field from data but not maxPoint, so a refresh that carries no maximum
		/// keeps the one already held.
		/// </summary>
		public virtual void Merge(TeamEventFeverPointLargeData data) {
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			
			this.eventId = data.eventId;
			this.teamId = data.teamId;
			this.type = data.type;
			this.point = data.point;
			this.expiredAt = data.expiredAt;
		}

		public float percent
		{
			get
			{
				// A zero or negative maximum yields 0 instead of dividing by it.
				if (this.maxPoint <= 0) return 0f;
				// A reached or exceeded maximum is held at 1, or 0 once expired; point 150 with
				// maxPoint 100 gives 1 before expiry.
				if (this.maxPoint <= this.point) {
					if(this.IsExpired()) return 0f;
					return 1f;
				}
				// Example: point 36, maxPoint 50 gives 0.72, which GetLevel maps to Level4.
				return (float)this.point / (float)this.maxPoint;
			}
		}
		
		public Level level
		{
			get { return this.GetLevel(this.percent); }
		}
		
		public enum Level
		{
			Level1 = 1,
			Level2 = 2,
			Level3 = 3,
			Level4 = 4,
			LevelMax = 5,
		}
		
		public Level GetLevel(float percent)
		{
			// Checked from the top down, so 0.5 gives Level3 and 0.27 gives Level1.
			if (percent >= 1) return Level.LevelMax;
			if (percent >= 0.72f) return Level.Level4;
			if (percent >= 0.5f) return Level.Level3;
			if (percent >= 0.28f) return Level.Level2;
			return Level.Level1;
		}
		
		public TimeSpan GetRemainTime()
		{
			TimeSpan remain = TimeSpan.Zero;
			DateTime now = DateTimeUtil.Now;
			// Returns zero rather than a negative span once expiredAt has passed.
			if (now < this.expiredAt)
			{
				remain = this.expiredAt - now;
			}
			return remain;
		}
		
		public string GetRemainTimeText()
		{
			TimeSpan remain = this.GetRemainTime();
			TimeSpan minRemain = new TimeSpan(0, 0, 0);
			if(remain < minRemain){ remain = minRemain; }

			// From 60 minutes up, the first field is total minutes, so 1h05m30s shows as "65:30".
			return remain.TotalMinutes >= 60 ? string.Format("{0:00}:{1:00}", (int)remain.TotalMinutes, remain.Seconds) : string.Format("{0:00}:{1:00}", remain.Minutes, remain.Seconds);
		}
		
		public bool IsExpired ()
		{
			// Uses <=, so the record counts as expired at the same instant GetRemainTime reaches
			// zero.
			return this.expiredAt <= DateTimeUtil.Now;
		}

	}

}

/*
 * Holds a user's fishing raid session from JSON: raid and progress status, life, token and expiry.
 * The raid master data is fetched on first access and then kept for the instance. Remaining time
 * and expiry are measured against DateTimeUtil.Now, and the text and life-rate helpers turn those
 * values into forms ready for display.
 */
using Obtero.Common;
using System;
using Beltelio;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
	/// <summary>
	/// プレイヤー釣りレイドデータ
	/// </summary>
	[Serializable]
	public class UserFishingRaidLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{
		public UserFishingRaidLargeData() { }

		public enum RaidStatus
		{
			Alive = 1,
			Dead = 2,
		}

		public enum ProgressStatus
		{
			Prepare = 1,
			Start = 2,
			Complete = 3,
		}

		private long _id;
		[JsonProperty("id")]
		public virtual long
			id {
			get { return _id; }
			set { _id = value; }
		}
								
		/// <summary>
		/// イベントID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// 釣り大会レイドID
		/// </summary>
		[JsonProperty("fishing_raid_id")]
		public int fishingRaidId;

		/// <summary>
		/// ユーザーID
		/// </summary>
		[JsonProperty("user_id")]
		public long userId;

		/// <summary>
		/// レイド状態
		/// </summary>
		[JsonProperty("raid_status")]
		public RaidStatus raidStatus;

		/// <summary>
		/// 進捗状態
		/// </summary>
		[JsonProperty("progress_status")]
		public ProgressStatus progressStatus;

		/// <summary>
		/// ライフマックス
		/// </summary>
		[JsonProperty("max_life")]
		public int maxLife;

		/// <summary>
		/// ライフ
		/// </summary>
		[JsonProperty("remain_life")]
		public int remainLife;

		/// <summary>
		/// トークン
		/// </summary>
		[JsonProperty("token")]
		public string token;

		/// <summary>
		/// 期限切れ日時
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("expired_at")]
		public DateTime expiredAt;

		private DateTime _createdAt;

		/// <summary>
		/// 作成日時
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("created_at")]
		public virtual DateTime
			createdAt {
			get { return _createdAt; }
			set { _createdAt = value; }
		}

		private DateTime _updatedAt;

		/// <summary>
		/// 更新日時
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("updated_at")]
		public virtual DateTime
			updatedAt {
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}

		private FishingRaidLargeData _fishingRaidData;

		/// <summary>
		/// レイド情報
		/// </summary>
		[JsonIgnore]
		public FishingRaidLargeData fishingRaidData
		{
			get
			{
				// Only a non-null result is cached, so a failed lookup is retried on the next
				// access. A later change to fishingRaidId does not refresh the cached value.
				if (_fishingRaidData == null)
				{
					_fishingRaidData = MasterDataManager.GetFishingRaid(this.fishingRaidId);
				}

				return _fishingRaidData;
			}
		}

		/// <summary>
		/// 期限切れか
		/// </summary>
		public bool IsExpired()
		{
			return this.expiredAt < Beltelio.Util.DateTimeUtil.Now;
		}

		/// <summary>
		/// 残り日時
		/// </summary>
		public TimeSpan GetRemainTime()
		{
			// The result is negative once expiredAt has passed; GetRemainTimeText clamps it to
			// zero.
			return this.expiredAt - Beltelio.Util.DateTimeUtil.Now;
		}

		/// <summary>
		/// 残り日時文字
		/// </summary>
		public string GetRemainTimeText()
		{
			var remainTime = this.GetRemainTime();

			var minimumTime = new TimeSpan(0, 0, 0);

			if (remainTime < minimumTime)
			{
				remainTime = minimumTime;
			}

			// Minutes show as total minutes once an hour or more remains, so 1 h 5 min 7 s prints
			// 65:07 and 4 min 7 s prints 04:07. Elapsed time prints 00:00.
			return string.Format("{0:00}:{1:00}", (remainTime.TotalMinutes >= 60 ? (int)(remainTime.TotalMinutes) : remainTime.Minutes), remainTime.Seconds);
		}

		/// <summary>
		/// 残りライフの割合
		/// </summary>
		public float GetRemainLifeRate()
		{
			// Without raid master data, the rate reads as full.
			if (this.fishingRaidData == null)
			{
				return 1;
			}

			// Full life returns exactly 1 without dividing.
			if (this.remainLife == this.maxLife)
			{
				return 1;
			}
							
			var rate = (float)this.remainLife / (float)this.maxLife;

			// The result is never below 0.001. For example, 0 of 5000 life gives 0.001 instead of
			// 0.
			if (rate < 0.001)
			{
				rate = 0.001f;
			}

			return rate;
		}
	}
}

/*
 * Holds one user's event fishing catch from JSON: the fish, its size, the server status and the
 * points. The fish master data is fetched lazily and fetched again when fishId changes.
 * playingStatus is client-only state that starts as NotPlayed and is not serialized.
 * IsExpiredForPlaying measures the play window from updatedAt.
 */
using Obtero.Common;
using Beltelio;
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
	/// <summary>
	/// イベント釣りデータ
	/// </summary>
	[Serializable]
	public class UserFishingLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{
		public UserFishingLargeData() {
			this.playingStatus = PlayingStatus.NotPlayed;
		}

		/// <summary>
		/// Client-side play progress, kept separate from the server's Status values 1 to 3.
		/// </summary>
		public enum PlayingStatus
		{
			NotPlayed,
			Playing,
			Played,
			Skipped,
		}

		public enum Status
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

		[JsonProperty("event_id")]
		public int eventId;

		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("fish_id")]
		public int fishId;

		[JsonProperty("size")]
		public float size;

		[JsonProperty("status")]
		public Status status;

		[JsonProperty("point")]
		public int point = 0;

		[JsonProperty("fever_point")]
		public int feverPoint = 0;
	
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

		/// <summary>
		/// Length of the play window. For example, a catch updated at 12:00 counts as expired at
		/// any DateTimeUtil.Now after 12:15.
		/// </summary>
		const int _playableMinutes = 15;

		FishLargeData _fishData;
		public FishLargeData fishData {
			get {
				// Cached after the first successful lookup; a null result, or one for another fishId
				// (Merge changes it), is looked up again on the next read.
				if (_fishData == null || _fishData.id != this.fishId) {
					_fishData = MasterDataManager.GetFish(this.fishId);
				}

				return _fishData;
			}
		}

		/// <summary>
		/// プレイの状態
		/// </summary>
		[JsonIgnore]
		public PlayingStatus playingStatus
		{
			get;
			set;
		}

		/// <summary>
		/// 時間ベースでプレイ不能かどうか
		/// </summary>
		public bool IsExpiredForPlaying()
		{
			// The comparison is strict, so at exactly 15 minutes the catch is still playable.
			return this.updatedAt.AddMinutes(_playableMinutes) < Beltelio.Util.DateTimeUtil.Now;
		}
	}
}

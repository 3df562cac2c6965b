/*
 * Tracks a growth item applied to a cutie: which item, its start and end period, and when a good
 * or bad condition takes effect. Every time-based member compares against DateTimeUtil.Now at the
 * moment it is called, so results change with the clock rather than being stored. master looks up
 * the item definition on each access, and GetTotalTime turns its waitSeconds into a duration.
 * GetCurrentCondition reports Fine until cutieConditionStartAt has passed, and IsProgress combines
 * that condition with the start and end window.
 */
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserCutieGrowthItemProgressData : AbstractEntity, IdentifiableLongEntity, NullableTermEntity
	{
		[JsonProperty("user_id")]
		public long userId;
		[JsonProperty("cutie_growth_item_id")]
		public int? cutieGrowthItemId;
		[JsonProperty("cutie_condition_type")]
		public Const.CutieConditionType cutieConditionType;
		[JsonProperty("cutie_condition_start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? cutieConditionStartAt;

		public UserCutieGrowthItemProgressData() { }

		#region Properties(@IdentifiableLongEntity @DateModifiedAuditEntity)

		private long _id;

		[JsonProperty("id")]
		public virtual long id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private DateTime? _startAt;

		[JsonProperty("start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime? startAt {
			get {
				return _startAt;
			}
			set {
				_startAt = value;
			}
		}

		private DateTime? _endAt;

		[JsonProperty("end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime? endAt {
			get {
				return _endAt;
			}
			set {
				_endAt = value;
			}
		}

		#endregion

		/// <summary>
		/// 育成アイテムマスター
		/// </summary>
		public CutieGrowthItemData master {
			get {
				// Not cached: each access queries MasterDataManager again, and a missing item id
				// gives null.
				if ( this.cutieGrowthItemId.HasValue ) {
					return MasterDataManager.GetCutieGrowthItemData( this.cutieGrowthItemId.Value );
				}
				return null;
			}
		}

		/// <summary>
		/// 育成アイテム効果時間
		/// </summary>
		public TimeSpan GetTotalTime() {
			CutieGrowthItemData _master = this.master;
			if ( _master != null ) {
				return new TimeSpan( 0, 0, _master.waitSeconds );
			}
			// Without an item definition the effect lasts zero seconds.
			return new TimeSpan( 0, 0, 0 );
		}

		/// <summary>
		/// 好調・不調に切り替わるまでの残り秒数
		/// </summary>
		public int conditionChangeTime {
			get {
				DateTime now = DateTimeUtil.Now;
				// If cutieConditionStartAt is null, this lifted comparison is false and the next
				// line yields a zero TimeSpan, so the result is also 0.
				if ( this.cutieConditionStartAt <= now ) {
					return 0;
				}
				TimeSpan timeSpan = (!this.cutieConditionStartAt.HasValue) ? default( TimeSpan ) : (this.cutieConditionStartAt.Value - now);
				// The cast truncates toward zero, so a start 90.7 seconds away reports 90.
				return (int)timeSpan.TotalSeconds;
			}
		}

		/// <summary>
		/// 育成終了するまでの残り秒数
		/// </summary>
		public int growthCompleteTime {
			get {
				DateTime now = DateTimeUtil.Now;
				// A null endAt makes this comparison false and then yields a zero TimeSpan, so the
				// result is 0 either way.
				if ( this.endAt <= now ) {
					return 0;
				}
				TimeSpan timeSpan = (!this.endAt.HasValue) ? default( TimeSpan ) : (this.endAt.Value - now);
				return (int)timeSpan.TotalSeconds;
			}
		}

		/// <summary>
		/// 現在の調子
		/// </summary>
		public Const.CutieConditionType GetCurrentCondition() {
			DateTime now = DateTimeUtil.Now;
			// A null start time makes this comparison false, so the condition stays Fine.
			if ( this.cutieConditionStartAt <= now ) {
				return this.cutieConditionType;
			}
			return Const.CutieConditionType.Fine;
		}


		/// <summary>
		/// 育成使用中かどうか
		/// </summary>
		public bool IsProgress() {
			if ( this.GetCurrentCondition() != Const.CutieConditionType.Fine ) {
				return true;
			}

			DateTime now = DateTimeUtil.Now;
			// DateTime.MinValue acts as an open bound on either side. A null startAt or endAt
			// matches neither test, so IsProgress is then false unless the condition is already
			// non-Fine.
			return (this.startAt == System.DateTime.MinValue || this.startAt <= now) &&
				(this.endAt == System.DateTime.MinValue || now <= this.endAt);
		}
	}
}

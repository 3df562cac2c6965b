/*
 * One meteor brick on the board, placed at x and y, keyed by mk and starting with 3 hit points.
 * Its master data is resolved on every read through MasterDataManager: meteorGroupId gives the
 * group, and the group gives the normal meteor or, through invertedMeteorId, the inverted one.
 * GetLotsData draws drop results once per mode and caches them in drawnLotsData or
 * invertedDrawnLotsData, with isFever choosing the inverted meteor when the group has one.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	[Serializable]
	public class MeteorBrickData : AbstractEntity
	{
		public MeteorBrickData() {
			// Static fields are initialized before any instance constructor runs, so every new
			// brick starts with hp 3.
			hp = maxHitPoint;
		}

		/// <summary>
		/// クライアントのテキストファイル上でIDとして機能する値。サーバー上のIDとは連動していない。
		/// </summary>
		[JsonProperty("mk")]
		public long mk;

		/// <summary>
		/// 流星グループへの参照
		/// </summary>
		[JsonProperty("meteor_group_id")]
		public int meteorGroupId;
		[JsonIgnore]
		public MeteorGroupData meteorGroupData {
			get {
				// Nothing is cached; each read performs a fresh lookup by meteorGroupId.
				return Obtero.Common.MasterDataManager.GetMeteorGroup(this.meteorGroupId);
			}
		}

		/// <summary>
		/// 流星のドロップ結果
		/// </summary>
		public MeteorDrawnLotsData drawnLotsData {get;set;}

		/// <summary>
		/// Cache for the fever draw, kept apart from drawnLotsData so each mode keeps its own
		/// result.
		/// </summary>
		public MeteorDrawnLotsData invertedDrawnLotsData {get;set;}

		/// <summary>
		/// ボス流星ボス戦トリガーフラグ
		/// マスターデータには含まれない
		/// </summary>
		[JsonProperty("boss_trigger_type")]
		public BossTriggerType bossTriggerType;

		/// <summary>
		/// ボス流星ボス戦トリガーフラグ
		/// マスターデータには含まれない
		/// </summary>
		public enum BossTriggerType
		{
			None = 0, //トリガーなし
			Trigger = 1, //破壊するとボス戦へのトリガーになる
		}

		/// <summary>
		/// 流星のHP
		/// </summary>
		public int hp {get;set;}
		/// <summary>
		/// Starting hp given to each brick by the constructor.
		/// </summary>
		private static readonly int maxHitPoint = 3;
		[JsonIgnore]
		public MeteorData meteorData {
			get {
				if ( this.meteorGroupData != null ) {
					return Obtero.Common.MasterDataManager.GetMeteor(this.meteorGroupData.meteorId);
				} else {
					return null;
				}
			}
		}
		/// <summary>
		/// 反転している流星
		/// </summary>
		[JsonIgnore]
		public MeteorData invertedMeteorData {
			get {
				// An invertedMeteorId of 0 or below means the group has no inverted meteor, giving
				// null.
				if ( this.meteorGroupData.invertedMeteorId > 0) {
					return Obtero.Common.MasterDataManager.GetMeteor(this.meteorGroupData.invertedMeteorId);
				} else {
					return null;
				}
			}
		}
		
		public MeteorData.MeteorSubType GetMeteorSubType(bool isFever = false)
		{
			// In fever, a group without an inverted meteor falls back to the normal meteor's
			// subtype; None is returned when neither meteor resolves.
			if (isFever && invertedMeteorData != null) {
				return invertedMeteorData.subType;
			} else {
				if (meteorData != null) {
					return meteorData.subType;
				} else {
					return MeteorData.MeteorSubType.None;
				}
			}
		}
		
		public MeteorDrawnLotsData GetLotsData(bool isFever = false)
		{
			// Fever with invertedMeteorId 5 draws from meteor 5 once and reuses that result; fever
			// with invertedMeteorId 0 takes the normal branch and returns drawnLotsData.
			if (isFever && this.meteorGroupData.invertedMeteorId > 0) {
				if (invertedDrawnLotsData == null && meteorGroupData != null && this.meteorGroupData.invertedMeteorId > 0 && invertedMeteorData != null) {
					invertedDrawnLotsData = new MeteorDrawnLotsData();
					// Drawn once; later calls return this same object, and if the meteor lookup
					// fails the cache stays null and null is returned.
					invertedDrawnLotsData.DrawLots(invertedMeteorData);
				}
				return invertedDrawnLotsData;
			} else {
				if (drawnLotsData == null && meteorGroupData != null && meteorData != null) {
					drawnLotsData = new MeteorDrawnLotsData();
					drawnLotsData.DrawLots(meteorData);
				}
				return drawnLotsData;
			}
		}
		/// <summary>
		/// x
		/// </summary>
		public int x;
		/// <summary>
		/// y
		/// </summary>
		public int y;
	}
}

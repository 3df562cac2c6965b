/*
 * Holds a user's cutie stats as sent by the server: four ability values, a cumulative gauge total
 * for each ability, a love rank and speciality ids. Upper limits and growth curves come from
 * master data, with CutieData used for vitality, intelligence and charm and the love rank used for
 * love. GetTotalScale turns an ability value into the cumulative gauge at which that value begins.
 * GetAbilityGauge and GetAbilityGaugeMaxScale subtract these thresholds from the stored total to
 * give progress within the current level, and GetAbilityGaugePercent divides the two. Clone copies
 * every field and gives the copy its own speciality list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserCutieLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{
		[JsonProperty("user_id")]
		public long userId;
		[JsonProperty("cutie_id")]
		public int cutieId;
		[JsonProperty("vitality")]
		public int vitality;
		[JsonProperty("intelligence")]
		public int intelligence;
		[JsonProperty("charm")]
		public int charm;
		[JsonProperty("love")]
		public int love;
		[JsonProperty("love_rank_id")]
		public int loveRankId;
		[JsonProperty("total_vitality_gauge")]
		public int totalVitalityGauge;
		[JsonProperty("total_intelligence_gauge")]
		public int totalIntelligenceGauge;
		[JsonProperty("total_charm_gauge")]
		public int totalCharmGauge;
		[JsonProperty("total_love_gauge")]
		public int totalLoveGauge;
		[JsonProperty("speciality_ids")]
		public List<int> specialityIds;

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

		private DateTime _createdAt;

		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt {
			get {
				return _createdAt;
			}
			set {
				_createdAt = value;
			}
		}

		private DateTime _updatedAt;

		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt {
			get {
				return _updatedAt;
			}
			set {
				_updatedAt = value;
			}
		}

		#endregion

		public int loveGrowthTypeId {
			get {
				return loveRank.growthTypeId;
			}
		}

		public int upperLove {
			get {
				return loveRank.upperLove;
			}
		}

		private CutieData _master;

		/// <summary>
		/// Cached after the first lookup; changing cutieId afterwards does not refresh it.
		/// </summary>
		public CutieData master {
			get {
				if ( _master == null ) {
					_master = MasterDataManager.GetCutie(this.cutieId);
				}
				return _master;
			}
		}

		/// <summary>
		/// Not cached: loveGrowthTypeId and upperLove each trigger a fresh lookup by loveRankId.
		/// </summary>
		public LoveRankData loveRank {
			get {
				return MasterDataManager.GetCutieLoveRank(loveRankId);
			}
		}

		public int GetAbilityValue( Const.CutieAbilityType abilityType ) {
			switch ( abilityType ) {
				case Const.CutieAbilityType.Vitality:
					return this.vitality;
				case Const.CutieAbilityType.Intelligence:
					return this.intelligence;
				case Const.CutieAbilityType.Charm:
					return this.charm;
				case Const.CutieAbilityType.Love:
					return this.love;
			}
			// Ability types not listed here give 0, and the same holds for the other per-ability
			// switches.
			return 0;
		}

		public int GetUpperAbility( Const.CutieAbilityType abilityType ) {
			switch ( abilityType ) {
				case Const.CutieAbilityType.Vitality:
					return this.master.upperVitality;
				case Const.CutieAbilityType.Intelligence:
					return this.master.upperIntelligence;
				case Const.CutieAbilityType.Charm:
					return this.master.upperCharm;
				case Const.CutieAbilityType.Love:
					return this.upperLove;
			}
			return 0;
		}

		public int GetTotalAbilityGauge( Const.CutieAbilityType abilityType ) {
			switch ( abilityType ) {
				case Const.CutieAbilityType.Vitality:
					return this.totalVitalityGauge;
				case Const.CutieAbilityType.Intelligence:
					return this.totalIntelligenceGauge;
				case Const.CutieAbilityType.Charm:
					return this.totalCharmGauge;
				case Const.CutieAbilityType.Love:
					return this.totalLoveGauge;
			}
			return 0;
		}

		public float GetAbilityGaugePercent( Const.CutieAbilityType abilityType ) {
			int gauge = GetAbilityGauge( abilityType );
			int max = GetAbilityGaugeMaxScale( abilityType );
			// max is 0 when the ability is at its upper limit or when two thresholds coincide, and
			// returning 0 here avoids dividing by zero.
			if ( max == 0 ) {
				return 0;
			} else {
				// The modulo keeps the ratio below 1. With gauge 30 and max 50 the result is 0.6,
				// with gauge 70 and max 50 it is 20/50 = 0.4, and a gauge exactly equal to max
				// shows 0.
				gauge %= max;
				return ( float )( gauge ) / ( float )( max );
			}
		}

		public int GetAbilityGauge( Const.CutieAbilityType abilityType ) {
			// 最大なら常に０
			if ( GetAbilityValue( abilityType ) == GetUpperAbility( abilityType ) ) {
				return 0;
			}
			int start = GetTotalScale( abilityType, GetAbilityValue( abilityType ) );
			// Gives progress past the current level's threshold. For example, a total gauge of 130
			// with a threshold of 100 for the current value gives 30.
			return GetTotalAbilityGauge( abilityType ) - start;
		}

		public int GetAbilityGaugeMaxScale( Const.CutieAbilityType abilityType ) {
			// 最大なら常に０
			if ( GetAbilityValue( abilityType ) == GetUpperAbility( abilityType ) ) {
				return 0;
			}
			int start = GetTotalScale( abilityType, GetAbilityValue( abilityType ) );
			// Subtracting the current value's threshold from the next value's threshold gives the
			// gauge width of the current level; GetTotalScale clamps value + 1 to the upper limit.
			int end = GetTotalScale( abilityType, GetAbilityValue( abilityType ) + 1 );
			return end - start;
		}

		public bool HasOpenSpeciality() {
			// Returns true at the first speciality whose master level is above zero; an empty list
			// gives false.
			foreach ( var specialityId in specialityIds ) {
				SpecialityData spec = MasterDataManager.GetCutieSpeciality( specialityId );
				if ( spec.level > 0 ) {
					return true;
				}
			}
			return false;
		}

		public string IdleAnimation( Const.CutieAbilityType abilityType, UserCutieGrowthItemProgressData progressData ) {
			string condition = string.Empty;
			if ( progressData != null && progressData.cutieGrowthItemId.HasValue ) {
				if ( progressData.GetCurrentCondition() != Const.CutieConditionType.Fine ) {
					condition = "Bad";
				} else {
					condition = "Good";
				}
				// Builds the name from the ability and the condition, so Vitality with a non-Fine
				// condition gives "VitalityBad".
				return abilityType.ToString() + condition;
			} else {
				// With no progress record or no item id on it, the standing animation name is
				// used.
				return CutieAvatarAnimation.AnimationName.Stand.ToString();
			}
		}

		public string JoyAnimation() {
			return master.JoyAnimation();
		}

		public int GetAbilityUpPercent( CutieGrowthItemData item, UserCutieLargeData prev ) {
			int rate = 100;
			if ( item != null && prev != null ) {
				Const.CutieAbilityType abilityType = item.GetAbilityType();
				float itemBaseValue = item.GetGaugeEffect( abilityType );
				// With base value 20 and the total gauge rising from 100 to 130, up is 30 and the
				// rate is 30 / 20 * 100 = 150. A null item, a null prev or a zero base value keeps
				// the rate at 100.
				if ( itemBaseValue != 0 ) {
					// ベース値で割って、パーセントに変換
					float up = GetTotalAbilityGauge( abilityType ) - prev.GetTotalAbilityGauge( abilityType );
					rate = UnityEngine.Mathf.RoundToInt( up / itemBaseValue * 100 );
				}
			}
			return rate;
		}

		#region プロパティをすべてコピー

		public UserCutieLargeData Clone() {
			UserCutieLargeData copy = new UserCutieLargeData();
			copy.id = this.id;
			copy.createdAt = this.createdAt;
			copy.updatedAt = this.updatedAt;
			copy.userId = this.userId;
			copy.cutieId = this.cutieId;
			copy.vitality = this.vitality;
			copy.intelligence = this.intelligence;
			copy.charm = this.charm;
			copy.love = this.love;
			copy.loveRankId = this.loveRankId;
			copy.totalVitalityGauge = this.totalVitalityGauge;
			copy.totalIntelligenceGauge = this.totalIntelligenceGauge;
			copy.totalCharmGauge = this.totalCharmGauge;
			copy.totalLoveGauge = this.totalLoveGauge;
			// The list is copied so that later edits to the copy leave the original alone, and a
			// null list becomes an empty one.
			if ( this.specialityIds != null ) {
				copy.specialityIds = new List<int>( this.specialityIds );
			} else {
				copy.specialityIds = new List<int>();
			}
			return copy;
		}

		#endregion

		#region 各種計算

		public int GetGrowthTypeId( Const.CutieAbilityType abilityType ) {
			switch ( abilityType ) {
				case Const.CutieAbilityType.Vitality:
					return this.master.vitalityGrowthTypeId;
				case Const.CutieAbilityType.Intelligence:
					return this.master.intelligenceGrowthTypeId;
				case Const.CutieAbilityType.Charm:
					return this.master.charmGrowthTypeId;
				case Const.CutieAbilityType.Love:
					return this.loveGrowthTypeId;
			}
			return 0;
		}

		public CutieGrowthTypeData GetGrowthTypeData( Const.CutieAbilityType abilityType ) {
			CutieGrowthTypeData gt = MasterDataManager.GetCutieGrowthType( GetGrowthTypeId( abilityType ) );
			return gt;
		}

		public int GetTotalScale( Const.CutieAbilityType abilityType, int abilityValue ) {
			CutieGrowthTypeData gt = GetGrowthTypeData( abilityType );
			// Without growth type data every threshold is 0.
			if ( gt == null ) {
				return 0;
			}
			// Clamps the value to the upper limit, so asking for the level above the maximum
			// returns the maximum's threshold.
			int v = Math.Min( abilityValue, GetUpperAbility( abilityType ) );
			return GetTotalScale( v, gt.initialValue, gt.baseValue );
		}

		public int GetTotalScale( int abilityValue, float initialValue, float baseValue ) {
			int ret = 0;
			// Values of 0 or 1 start at threshold 0. For larger values, baseValue 2.5, coefficient
			// 1.2, value 3 and initialValue 0.4 give floor(9 + 0.4) = 9.
			if ( abilityValue > 1 ) {
				CutieGrowthCoefficientData gc = MasterDataManager.GetCutieGrowthCoefficients( abilityValue );
				ret = ( int )Math.Floor( baseValue * gc.value * abilityValue + initialValue );
			}
			return ret;
		}

		#endregion
	}
}

/*
 * Describes one batting-order slot loaded from JSON, with an optional fielding position and
 * optional minimum power, meet and run values. GetAbilityConditions pairs each minimum that is set
 * with the matching value from a supplied AbilityEntity, and each returned entry is then checked
 * with IsConditionOk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class BattingNumberConditionData : AbstractEntity, IdentifiableEntity {
		int _id;
		[JsonProperty("batting_number")]
		public int battingNumber;
		[JsonProperty("explanation")]
		public string explanation;
		[JsonProperty("image_number")]
		public int imageNumber;
		[JsonProperty("league_id")]
		public int leagueId;
		[JsonProperty("position_type")]
		public int? positionType;
		[JsonProperty("min_power")]
		public int? minPower;
		[JsonProperty("min_meet")]
		public int? minMeet;
		[JsonProperty("min_run")]
		public int? minRun;

		public BattingNumberConditionData() {
		}

		/// <summary>
		/// The localized format string receives battingNumber as its first argument.
		/// </summary>
		public string GetBattingNumberName() {
			return string.Format (Localization.instance.Get ("order_wish_batting_number_name_format"), battingNumber);
		}

		/// <summary>
		/// A missing positionType is cast from 0, so callers get the enum value for 0 rather than
		/// null.
		/// </summary>
		public Obtero.Const.FieldingPositionType GetPositionType() {
			return (Obtero.Const.FieldingPositionType)(positionType.HasValue ? positionType.Value : 0);
		}

		/// <summary>
		/// Adds at most three entries, in the order power, meet, run. A minimum that is null, zero
		/// or negative adds nothing, so an empty list means there is no ability requirement. For
		/// example, minPower 50 with minRun null gives one Power entry with minValue 50 and
		/// targetValue ability.power.
		/// </summary>
		public List<AbilityConditionData> GetAbilityConditions(AbilityEntity ability) {
			var list = new List<AbilityConditionData> ();
			if (HasAbilityCondition (minPower)) {
				list.Add (new AbilityConditionData (){ abilityType = Obtero.Const.AbilityType.Power, targetValue = ability.power, minValue = minPower.Value });
			}
			if (HasAbilityCondition (minMeet)) {
				list.Add (new AbilityConditionData (){ abilityType = Obtero.Const.AbilityType.Meet, targetValue = ability.meet, minValue = minMeet.Value });
			}
			if (HasAbilityCondition (minRun)) {
				list.Add (new AbilityConditionData (){ abilityType = Obtero.Const.AbilityType.Run, targetValue = ability.run, minValue = minRun.Value });
			}
			return list;
		}

		private bool HasAbilityCondition(int? minValue) {
			return minValue.HasValue && 0 < minValue.Value;
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		public struct AbilityConditionData {
			public Obtero.Const.AbilityType abilityType;
			public int targetValue;
			public int minValue;

			/// <summary>
			/// The check passes when the target exactly reaches the minimum: targetValue 50 against
			/// minValue 50 is true.
			/// </summary>
			public bool IsConditionOk() {
				return minValue <= targetValue;
			}
		}
	}
}

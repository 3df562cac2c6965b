using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// The least ability a skill needs to work, per ability; an ability without a value sets no
	/// condition.
	/// </summary>
	[Serializable]
	public class SkillAbilityConditionData : AbstractEntity
	{
		[JsonProperty("power")]
		public int? power;

		[JsonProperty("meet")]
		public int? meet;

		[JsonProperty("fielding")]
		public int? fielding;

		[JsonProperty("run")]
		public int? run;

		[JsonProperty("velocity")]
		public int? velocity;

		[JsonProperty("control")]
		public int? control;

		[JsonProperty("breaking_ball")]
		public int? breakingBall;

		public int? GetAbility(Const.AbilityType abilityType)
		{
			switch (abilityType) {
			case Const.AbilityType.Power: return power;
			case Const.AbilityType.Meet: return meet;
			case Const.AbilityType.Fielding: return fielding;
			case Const.AbilityType.Run: return run;
			case Const.AbilityType.Velocity: return velocity;
			case Const.AbilityType.Control: return control;
			case Const.AbilityType.BreakingBall: return breakingBall;
			}
			return null;
		}

		/// <summary>Every condition is met by the given abilities.</summary>
		public bool CanUse(AbilityEntity ability)
		{
			foreach (Const.AbilityType type in Enum.GetValues(typeof(Const.AbilityType))) {
				int? need = GetAbility(type);
				if (need.HasValue && ability.GetAbilityValue(type) < need.Value) {
					return false;
				}
			}
			return true;
		}
	}
}

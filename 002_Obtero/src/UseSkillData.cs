/// <summary>
/// スキルの効果発動演出で使用する情報
/// </summary>
public class UseSkillData : Obtero.Models.Data.SkillData
{
	/// <summary>
	/// Each listed field is copied one by one from the source skill record, so any field not listed
	/// here keeps its default value in the new object. isBoosted comes from the caller, not from
	/// data.
	/// </summary>
	public UseSkillData(Obtero.Models.Data.SkillData data, bool isBoosted)
	{
		id = data.id;
		actionType = data.actionType;
		playerType = data.playerType;
		codeId = data.codeId;
		name = data.name;
		level = data.level;
		effectText = data.effectText;
		situationText = data.situationText;
		abilityCondition = data.abilityCondition;
		requiredStamina = data.requiredStamina;
		effectType = data.effectType;
		series = data.series;
		carryoverCost = data.carryoverCost;

		this.isBoosted = isBoosted;
	}

	/// <summary>
	/// Both skill-name effects pass this to UseSkillName.Play together with the skill's name.
	/// </summary>
	public bool isBoosted { get; set; }
}

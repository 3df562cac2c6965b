/*
 * Fills three labels with a skill's name, its current level and the next level. For example, level
 * 3 gives "Lv3" and "Lv4"; a null skill leaves the labels unchanged.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Models;
using Obtero.Models.Data;

public class LevelUpSkill : BaseScript
{
	[UnityEngine.SerializeField]
	private UILabel _skillName;

	[UnityEngine.SerializeField]
	private UILabel _currentLevel;

	[UnityEngine.SerializeField]
	private UILabel _afterLevel;

	public void SetUp(SkillData skillData)
	{
		if (skillData != null)
		{
			_skillName.text = skillData.name;
			_currentLevel.text = string.Format("Lv{0}", skillData.level);
			_afterLevel.text = string.Format("Lv{0}", skillData.level + 1);
		}
	}

}

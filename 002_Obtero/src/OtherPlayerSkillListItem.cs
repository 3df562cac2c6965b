/*
 * Shows one row of that list: a player's name beside the name of a skill they used.
 */
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class OtherPlayerSkillListItem : ListItemBase
{
	[SerializeField]
	private UILabel _playerName;

	[SerializeField]
	private UILabel _skillName;

	public void SetUp(string playerName, string skillName)
	{
		_playerName.text = playerName;
		_skillName.text = skillName;
	}
}

/*
 * Fills one ability row: both sprite names come from the ability type's snake-case string with the
 * status_icon_ and status_txt_ prefixes, and the two values are shown as plain text.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;

public class PracticeResultRankupAbilityInfo : MonoBehaviour
{
	[SerializeField]
	UISprite _abilityIcon;
	[SerializeField]
	UISprite _abilityName;
	[SerializeField]
	UILabel _value1;
	[SerializeField]
	UILabel _value2;
	
	public void Set(AbilityType abilityType, int value1, int value2)
	{
		var abilityString = abilityType.ToSnakeString();

		_abilityIcon.spriteName = "status_icon_" + abilityString;
		_abilityName.spriteName = "status_txt_" + abilityString;
		_value1.text = value1.ToString();
		_value2.text = value2.ToString();
	}
}

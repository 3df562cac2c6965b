/*
 * Fills one row of an ability table. The ability type picks both the icon and the name sprite,
 * each resized to its sprite's native size, and the value is drawn as digits.
 */
using UnityEngine;
using Beltelio.Scene;

using static Obtero.Const;

public class AbilityTableCell : BaseScript
{
	[SerializeField] UISprite			_abilityIcon;
	[SerializeField] UISprite			_abilityName;
	[SerializeField] protected NumberImage			_abilityValue;

	public void SetUp(AbilityType abilityType, int abilityValue)
	{
		string statusIcon = SpriteNameUtil.GetStatusIcon(abilityType);
		_abilityIcon.spriteName					= statusIcon;
		_abilityIcon.MakePixelPerfect();

		_abilityName.spriteName					= SpriteNameUtil.GetAbilityName(abilityType);
		_abilityName.MakePixelPerfect();

		_abilityValue.SetNumber(abilityValue);
	}
}

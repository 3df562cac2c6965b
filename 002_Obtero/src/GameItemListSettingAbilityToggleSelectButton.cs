/*
 * Sets a sort toggle button's icon and label for an ability sort type and stores that type, with
 * the label localized under a key made by converting the type's name from camel to snake case.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using static Obtero.Const;

public class GameItemListSettingAbilityToggleSelectButton : GameItemListSettingSortToggleSelectButton
{
	[SerializeField]
	UISprite _icon;

	[SerializeField]
	ShirinkWidthLabel _label;

	public override void SetSortType(SortType sortType)
	{
		_icon.spriteName = SpriteNameUtil.GetAbilityIcon(sortType);
		_icon.MakePixelPerfect();

		_label.text = ToLabelText(sortType);

		_sortType = sortType;
	}

	string ToLabelText( SortType sortType )
	{
        return Localization.instance.Get(StringUtil.CamelToSnake(sortType.ToString()));
	}
}

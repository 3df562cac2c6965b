/*
 * Fades a color object fully in when the tab is selected and fully out otherwise, over _duration
 * seconds.
 */
using UnityEngine;

/// <summary>
/// 選択状態のときにフェードインして選択されているのを目立たせるための機能
///
/// 親にはTabControllerがついていないとダメ
/// </summary>
public class TabItemFadeImage : TabItemBase
{
	[SerializeField]
	private ColorObject _colorObject;
	[SerializeField]
	private float _duration = 0.5f;

	public override void Select(bool isSelect)
	{
		base.Select(isSelect);

		float alpha = isSelect ? 1.0f : 0.0f;
		_colorObject.ChangeAlpha(alpha, _duration);
	}
}

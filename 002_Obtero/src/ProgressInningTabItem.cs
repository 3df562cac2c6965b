/*
 * Inning tab that shows its inning as a number image, reads that number back, recolors itself by
 * color name when selected and sets its background draw depth.
 */
using UnityEngine;

public class ProgressInningTabItem : TabItemBase
{
	[SerializeField] private NumberImage _inningNumber;
	[SerializeField] private ColorSelector _inningTabColor;
	[SerializeField] private UISprite _inningTabBg;
	[SerializeField] private string _enableColor = "btn_default";
	[SerializeField] private string _disableColor = "txt_14";



	public void SetNumber(int number)
	{
		_inningNumber.SetNumber(number);
	}

	public long GetInningNumber()
	{
		return _inningNumber.number;
	}

	/// <summary>
	/// イニングタブの色を変える
	/// </summary>
	public void ChangeTabColor(bool isSelect)
	{
		// Both values are color names looked up by ColorSelector, e.g. a selected tab gets
		// btn_default by default.
		_inningTabColor.ColorName = isSelect ? _enableColor : _disableColor;
	}

	public void SetTabDepth(int depth) 
	{
		_inningTabBg.depth = depth;
	}
}

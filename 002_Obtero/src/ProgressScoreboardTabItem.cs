/*
 * Tab item that, on top of the base selection, tints its widget with _activeColor when selected
 * and _deactiveColor otherwise (white and black by default).
 */
using UnityEngine;
using static Obtero.Const;

public class ProgressScoreboardTabItem : TabItemBase
{
	[SerializeField] private UIWidget _widget;
	[SerializeField] private Color _activeColor = Color.white;
	[SerializeField] private Color _deactiveColor = Color.black;

	public override void Select(bool isSelect)
	{
		base.Select(isSelect);
		_widget.color = isSelect ? _activeColor : _deactiveColor;
	}
}

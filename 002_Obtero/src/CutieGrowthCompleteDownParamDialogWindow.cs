using UnityEngine;

/// <summary>
/// The result of a cutie growth item that lowers abilities; the abilities it lowered show as
/// losses.
/// </summary>
public class CutieGrowthCompleteDownParamDialogWindow : CutieGrowthCompleteDialogWindow
{
	[SerializeField]
	private Color _downColor = Color.blue;

	protected override Color GetChangeColor(int change)
	{
		return change < 0 ? _downColor : base.GetChangeColor(change);
	}
}

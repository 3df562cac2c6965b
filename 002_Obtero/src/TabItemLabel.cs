using UnityEngine;

/// <summary>
/// Recolors a label and its effect color with the active or inactive pair when selection changes. A
/// tab without a label only records the state.
/// </summary>
public class TabItemLabel : TabItemBase
{
	public UILabel label;

	public Color activeLabelColor = Color.white;
	public Color activeLabelEffectColor = Color.black;
	public Color deactiveLabelColor = Color.black;
	public Color deactiveLabelEffectColor = Color.white;

	public override void Select(bool isSelect)
	{
		base.Select(isSelect);

		if (label != null)
		{
			if (isSelect)
			{
				label.color = activeLabelColor;
				label.effectColor = activeLabelEffectColor;
			}
			else
			{
				label.color = deactiveLabelColor;
				label.effectColor = deactiveLabelEffectColor;
			}
		}
	}
}

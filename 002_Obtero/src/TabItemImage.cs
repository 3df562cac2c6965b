using UnityEngine;

using Beltelio;

/// <summary>
/// Swaps sprite names and label colors slot by slot when the tab's selection changes.
/// </summary>
public class TabItemImage : TabItemBase
{
	[SerializeField]
	private UISprite[] willChangeImages = new UISprite[0];
	[SerializeField]
	private string[] activeNames = new string[0];
	[SerializeField]
	private string[] deactiveNames = new string[0];

	[SerializeField]
	private UILabel[] willChangeLabels = new UILabel[0];
	[SerializeField]
	private Color[] activeLabelColors = new Color[0];
	[SerializeField]
	private Color[] deactiveLabelColors = new Color[0];

	public override void Select(bool isSelect)
	{
		base.Select(isSelect);

		for (int i = 0; i < willChangeImages.Length; i++)
		{
			var targetNames = isSelect ? activeNames : deactiveNames;
			// Arrays pair by index, and a slot with no matching name is left untouched. For
			// example, three sprites and two active names leave the third sprite as it was.
			if (i < targetNames.Length)
			{
				var changeSprite = willChangeImages[i];
				if (!Beltelio.Scene.BaseScript.IsDestroiedObject(changeSprite))
				{
					changeSprite.spriteName = targetNames[i];
					changeSprite.MakePixelPerfect();
				}
				else
				{
					// A destroyed sprite has its slot cleared to null.
					willChangeImages[i] = null;
				}
			}
		}

		for (int i = 0; i < willChangeLabels.Length; i++)
		{
			var targetNames = isSelect ? activeLabelColors : deactiveLabelColors;
			if (i < targetNames.Length)
			{
				var changeLabel = willChangeLabels[i];
				if (!Beltelio.Scene.BaseScript.IsDestroiedObject(changeLabel))
				{
					willChangeLabels[i].color = targetNames[i];
				}
				else
				{
					// Likewise, a destroyed label has its slot cleared to null.
					willChangeLabels[i] = null;
				}
			}
		}
	}
}

using UnityEngine;

/// <summary>A list container entry that shows one line of text (a section heading).</summary>
public class ScrollViewListContainerTextItem : ScrollViewListContainerItem
{
	[SerializeField]
	private UILabel _label;

	public void SetUp(string text)
	{
		_label.text = text;
	}
}

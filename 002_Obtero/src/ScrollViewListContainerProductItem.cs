using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// A list container entry that shows a reward: its icon and its texts (name, explanation, ...),
/// one label each in order.
/// </summary>
public class ScrollViewListContainerProductItem : ScrollViewListContainerItem
{
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private UILabel[] _labels = new UILabel[0];

	private EventSectionProductBase _product;

	public EventSectionProductBase product { get { return _product; } }

	public void SetUp(EventSectionProductBase product, string[] texts)
	{
		_product = product;
		if (_itemIcon != null)
		{
			_itemIcon.SetData(product);
		}
		for (int i = 0; i < _labels.Length; ++i)
		{
			_labels[i].text = (texts != null && i < texts.Length) ? texts[i] : string.Empty;
		}
	}

	public override void OnPreDestroyListItem(bool toCache)
	{
		_product = null;
	}
}

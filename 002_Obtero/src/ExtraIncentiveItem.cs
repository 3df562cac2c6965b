/*
 * Provides a gift card that slides and shows one gift's icon and localized name. Setup assigns the
 * layer depths before filling in the card, and Shake gives a short jolt.
 */
using UnityEngine;
using Obtero;

public class ExtraIncentiveItem : SlideObject
{
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private ShirinkWidthLabel _giftName;
	[SerializeField]
	private UIWidget[] _widgets;
	[SerializeField]
	private MotionObject _motion;

	[SerializeField]
	private int _depth = 40;

	public void Setup(Obtero.Models.Data.UserGiftDetailData giftData)
	{
		UpdateDepth();
		_itemIcon.SetData(giftData);
		_giftName.text = System.String.Format(Localization.instance.Get("extra_incentive_item_name"), Obtero.ProductExt.GetProductName(giftData));
	}

	/// <summary>
	/// Each widget gets _depth plus its index, and the icon goes above them all; a depth of 40 with
	/// three widgets gives 40, 41 and 42, with the icon at 43.
	/// </summary>
	private void UpdateDepth()
	{
		for(int i = 0; i < _widgets.Length; i++)
		{
			UIWidget widget = _widgets[i];
			widget.depth = _depth + i;
		}
		_itemIcon.depth = _depth + _widgets.Length;
	}

	public void Shake()
	{
		_motion.Shake(20f, null, 0.1f);
	}
}

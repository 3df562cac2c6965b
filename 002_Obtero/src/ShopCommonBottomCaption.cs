using UnityEngine;

/// <summary>
/// The captions over the three columns at the foot of the shop window (amount, possession,
/// price, total); a column with Caption.None shows none.
/// </summary>
public class ShopCommonBottomCaption : MonoBehaviour
{
	public enum Caption
	{
		None,
		BuyAmount,
		SellAmount,
		Possession,
		Price,
		Total,
	}

	[SerializeField]
	private UILabel _leftLabel;

	[SerializeField]
	private UILabel _centerLabel;

	[SerializeField]
	private UILabel _rightLabel;

	public void Setup(Caption left, Caption center, Caption right)
	{
		SetCaption(_leftLabel, left);
		SetCaption(_centerLabel, center);
		SetCaption(_rightLabel, right);
	}

	private static void SetCaption(UILabel label, Caption caption)
	{
		label.gameObject.SetActive(caption != Caption.None);
		if (caption != Caption.None)
		{
			label.text = Localization.instance.Get(GetKey(caption));
		}
	}

	private static string GetKey(Caption caption)
	{
		switch (caption)
		{
			case Caption.BuyAmount: return "shop_common_caption_buy_amount";
			case Caption.SellAmount: return "shop_common_caption_sell_amount";
			case Caption.Possession: return "shop_common_caption_possession";
			case Caption.Price: return "shop_common_caption_price";
			case Caption.Total: return "shop_common_caption_total";
		}
		return string.Empty;
	}
}

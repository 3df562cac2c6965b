using UnityEngine;

/// <summary>The price to pay, in gold or coins, at the foot of the shop window.</summary>
public class ShopCommonBottomPrice : MonoBehaviour
{
	[SerializeField]
	private UISprite _moneyIcon;

	[SerializeField]
	private NumberImage _priceNumber;

	public static string GetMoneySpriteName(bool isGold)
	{
		return isGold ? "icon_gold" : "icon_coin";
	}

	public void Setup(bool isGold, long price)
	{
		_moneyIcon.spriteName = GetMoneySpriteName(isGold);
		_priceNumber.SetNumber(price);
	}
}

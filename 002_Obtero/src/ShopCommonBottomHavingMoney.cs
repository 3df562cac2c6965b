using UnityEngine;

/// <summary>
/// The money the player holds, in gold or coins, at the foot of the shop window; after a purchase
/// it shows the money before and after.
/// </summary>
public class ShopCommonBottomHavingMoney : MonoBehaviour
{
	[SerializeField]
	private UISprite _moneyIcon;

	[SerializeField]
	private NumberImage _havingNumber;

	[SerializeField]
	private GameObject _resultRoot;

	[SerializeField]
	private NumberImage _resultNumber;

	public void Setup(bool isGold, long having)
	{
		_moneyIcon.spriteName = ShopCommonBottomPrice.GetMoneySpriteName(isGold);
		_havingNumber.SetNumber(having);
		// as the prefab did: the result number sat under its root, hidden with it until a result is shown
		_resultNumber.transform.parent = _resultRoot.transform;
		_resultRoot.SetActive(false);
	}

	public void SetupWithResult(bool isGold, long having, long result)
	{
		Setup(isGold, having);
		_resultRoot.SetActive(true);
		_resultNumber.SetNumber(result);
	}
}

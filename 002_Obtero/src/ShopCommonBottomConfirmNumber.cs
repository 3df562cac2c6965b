using UnityEngine;

/// <summary>The number of items to buy or sell, shown while the player confirms.</summary>
public class ShopCommonBottomConfirmNumber : MonoBehaviour
{
	[SerializeField]
	private NumberImage _amountNumber;

	public void Setup(long amount)
	{
		_amountNumber.SetNumber(amount);
	}
}

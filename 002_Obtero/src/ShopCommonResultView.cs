using UnityEngine;

/// <summary>
/// The shop window's result: how many of the item the player held before and holds now; several
/// items at once show no count.
/// </summary>
public class ShopCommonResultView : MonoBehaviour
{
	[SerializeField]
	private GameObject _amountRoot;

	[SerializeField]
	private NumberImage _havingNumber;

	[SerializeField]
	private NumberImage _resultNumber;

	public void Setup(bool isMultiItem, long having, long result)
	{
		_amountRoot.SetActive(!isMultiItem);
		if (!isMultiItem)
		{
			_havingNumber.SetNumber(having);
			_resultNumber.SetNumber(result);
		}
	}
}

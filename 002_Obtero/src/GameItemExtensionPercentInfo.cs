/*
 * Shows an item's extension percent as a number image, and hides its root entirely when the item's
 * maximum experience is zero.
 */
using Obtero.Models.Data;
using UnityEngine;

public class GameItemExtensionPercentInfo : MonoBehaviour
{
	[SerializeField]
	private NumberImage _value;
	[SerializeField]
	private GameObject _root;

	public void Setup(GameItemData gameItemData)
	{
		if (gameItemData.maxExperiencePoint == 0)
		{
			this._root.SetActive(false);
			return;
		}

		this._root.SetActive(true);
		this._value.SetNumber(gameItemData.extensionPercent);
	}
}

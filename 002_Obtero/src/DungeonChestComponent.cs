/*
 * Shows a chest count on a label. Setup sets an absolute value (default 0) and UpdateChest adds a
 * delta, so Setup(2) then UpdateChest(3) shows 5.
 */
using UnityEngine;

public class DungeonChestComponent : MonoBehaviour
{
	[SerializeField]
	private UILabel _chestNumberLabel;

	private int _chestNumber;

	public void Setup(int number = 0)
	{
		_chestNumber = number;
		_chestNumberLabel.text = _chestNumber.ToString();
	}

	public void UpdateChest(int number)
	{
		_chestNumber += number;
		_chestNumberLabel.text = _chestNumber.ToString();
	}
}

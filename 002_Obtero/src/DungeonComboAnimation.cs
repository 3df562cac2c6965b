/*
 * Shows a combo count and plays its clip only for positive values. Zero or negative values leave
 * the current display as it is.
 */
using UnityEngine;

public class DungeonComboAnimation : MonoBehaviour
{
	[SerializeField]
	private NumberImage _number;

	[SerializeField]
	private Animation _comboAnimation;

	public void SetValue(int number)
	{
		if (number > 0)
		{
			_number.SetNumber((long)number);
			_comboAnimation.Play("DungeonCombo");
		}
	}

	public void PlayHideAnimation()
	{
		_comboAnimation.Play("DungeonComboHide");
	}
}

/*
 * Shows current and max experience in a three-digit layout when the max is under 1000, and in a
 * four-digit layout otherwise. Only the chosen layout's root is active.
 */
using UnityEngine;

public class PracticeGameItemExpNumber : MonoBehaviour
{
	[SerializeField]
	private GameObject _threeNumberRoot;
	[SerializeField]
	private NumberImage _threeCurrentExp;
	[SerializeField]
	private NumberImage _threeMaxExp;
	[SerializeField]
	private GameObject _fourNumberRoot;
	[SerializeField]
	private NumberImage _fourCurrentExp;
	[SerializeField]
	private NumberImage _fourMaxExp;


	public void SetExp(int currentExp, int maxExp)
	{
		// 999以下の場合、 3桁数字を使う
		var isThreeDigit = maxExp < 1000;

		_threeNumberRoot.SetActive(isThreeDigit);
		_fourNumberRoot.SetActive(!isThreeDigit);

		// For a max of 1000 the four-digit pair is used, even when the current value is 5.
		if (isThreeDigit)
		{
			_threeCurrentExp.SetNumber(currentExp);
			_threeMaxExp.SetNumber(maxExp);
		}
		else
		{
			_fourCurrentExp.SetNumber(currentExp);
			_fourMaxExp.SetNumber(maxExp);
		}
	}
}

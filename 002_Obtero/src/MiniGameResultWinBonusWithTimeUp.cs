using UnityEngine;

/// <summary>A win bonus that can also say the time ran out.</summary>
public class MiniGameResultWinBonusWithTimeUp : MiniGameResultWinBonus
{
	[SerializeField]
	private GameObject _txtTimeUp;

	public void ShowTxtTimeUp(bool isShow)
	{
		_txtTimeUp.SetActive(isShow);
	}
}

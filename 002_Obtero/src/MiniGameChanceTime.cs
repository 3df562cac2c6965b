using UnityEngine;

/// <summary>
/// The chance time banner of a mini-game, with the chance amulet the player uses and how many are
/// left; the sub text shows only where the event wants it.
/// </summary>
public class MiniGameChanceTime : MonoBehaviour
{
	[SerializeField]
	private ItemIcon _amuletIcon;

	[SerializeField]
	private UILabel _amountLabel;

	[SerializeField]
	private GameObject _subTxt;

	[SerializeField]
	private PopObject _pop;

	public void Setup(int itemId, int amount)
	{
		_amuletIcon.SetItemData(itemId);
		_amountLabel.text = amount.ToString("#,0");
	}

	public void SetShowSubTxt(bool isShow)
	{
		_subTxt.SetActive(isShow);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_pop.changeActive = false;
		_pop.PopUp();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

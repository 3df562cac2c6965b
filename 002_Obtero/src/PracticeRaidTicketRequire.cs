using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The raid tickets a team raid takes: the ticket, how many the player has and how many it takes
/// (in red when they are not enough); hidden where no ticket is used.
/// </summary>
public class PracticeRaidTicketRequire : MonoBehaviour
{
	[SerializeField]
	private ItemIcon _ticketIcon;

	[SerializeField]
	private UILabel _havingLabel;

	[SerializeField]
	private UILabel _requireLabel;

	private bool _isEnough;

	public bool isEnough
	{
		get { return _isEnough; }
	}

	public void Setup(ItemData ticket, int having, int require)
	{
		gameObject.SetActive(true);
		_ticketIcon.SetItemData(ticket);
		_isEnough = having >= require;
		_havingLabel.text = having.ToString("#,0");
		_havingLabel.color = _isEnough ? Color.white : Color.red;
		_requireLabel.text = require.ToString("#,0");
	}

	public void NotUse()
	{
		_isEnough = true;
		gameObject.SetActive(false);
	}
}

/*
 * Builds a bonus balloon from the meteor state. Three possible bonuses each switch their own
 * sub-object on or off, and each one shown adds one to a count: a team cheer, an event item and a
 * number of chances. With none present the whole object is hidden. Otherwise the bonus table is
 * laid out again and the balloon root moves to the preset offset for that count, so one bonus uses
 * _positions[0], two use _positions[1], and so on. Setup and UpdateBalloon do the same work, and
 * UpdateBalloon can be called again whenever the state changes.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;

public class MeteorBonusBalloon : BaseScript	
{
	/// <summary>
	/// Balloon offsets indexed by bonus count minus one; a count larger than the array falls back
	/// to the origin.
	/// </summary>
	[SerializeField] private Vector3[] _positions;
	[SerializeField] private GameObject _balloonRoot;
	[SerializeField] private UITable _bonusesTable;

	[SerializeField] private GameObject _teamEventCheer;
	[SerializeField] private NumberImage _teamEventCheerRatio;
	[SerializeField] private ShirinkWidthLabel _teamEventCheerOwner;
	[SerializeField] private ShirinkWidthLabel _teamEventCheerRemainText;
	
	[SerializeField] private GameObject _eventGameItem;
	[SerializeField] private Transform _eventGameIteIconRoot;
	/// <summary>
	/// Created on the first update that has an event item and kept afterwards, so later updates
	/// only change the item it shows.
	/// </summary>
	private ItemIcon _eventGameItemIcon;
	[SerializeField] private NumberImage _eventGameItemRatio;
	[SerializeField] private NumberImage _eventGameItemCriticalRatio;

	[SerializeField] private GameObject _chanceBall;
	[SerializeField] private NumberImage _chanceRemain;
	
	public void Setup()
	{
		UpdateBalloon();
	}

	public void UpdateBalloon()
	{
		bool isActive = false;
		int count = 0;

		var meteorState = MeteorLogic.GetState();
		var info = meteorState.meteorInfo;

		// チーム応援
		var teamEventCheer = meteorState.teamEventCheer;
		if (teamEventCheer != null)
		{
			isActive = true;
			_teamEventCheer.SetActive(true);
			// The cheer ratio is shown as its plain ToString text.
			_teamEventCheerRatio.SetNumberFormat(teamEventCheer.ratio.ToString());
			if (teamEventCheer.player != null)
			{
				// A cheer with no player clears the owner label, so a name from an earlier update
				// is not left behind.
				_teamEventCheerOwner.text = teamEventCheer.player.name;
			}
			else
			{
				_teamEventCheerOwner.text = string.Empty;
			}
			_teamEventCheerRemainText.text = teamEventCheer.GetRemainTimeText();
			count++;
		}
		else
		{
			_teamEventCheer.SetActive(false);
		}

		// イベントアイテム
		if (info.eventItemData != null) {
			isActive = true;
			var eventItemData = info.eventItemData;
			_eventGameItem.SetActive(true);
			_eventGameItemRatio.SetNumberFormat(info.itemRatio.ToString());
			if (_eventGameItemIcon == null)
			{
				_eventGameItemIcon = ItemIcon.CreateItemIcon(_eventGameIteIconRoot);
			}
			_eventGameItemIcon.SetGameItemData(eventItemData.gameItemId);
			// The critical ratio is scaled by 100 for display, so 0.25 becomes 25.
			_eventGameItemCriticalRatio.SetNumberFormat((eventItemData.criticalRatio * 100).ToString());
			count++;
		}
		else
		{
			_eventGameItem.SetActive(false);
		}

		// チャンス
		if (info.chanceCount > 0)
		{
			isActive = true;
			_chanceBall.SetActive(true);
			_chanceRemain.SetNumber(info.chanceCount);
			count++;
		}
		else
		{
			_chanceBall.SetActive(false);
		}
		
		// Hiding the whole object when no section is active also hides the table and balloon root,
		// so they need no separate handling.
		gameObject.SetActive(isActive);

		if (isActive)
		{
			_bonusesTable.Reposition();
			// Guards the index: with three positions, a count of 2 uses _positions[1], while a
			// count of 4 uses Vector3.zero.
			if (0 < count && count <= _positions.Length)
			{
				_balloonRoot.transform.localPosition = _positions[count - 1];
			}
			else
			{
				_balloonRoot.transform.localPosition = Vector3.zero;
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

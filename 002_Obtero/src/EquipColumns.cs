using System;
using Obtero.Models.Data;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// One equipment set's bat, glove and spike, one column each with the item's icon and name (or an
/// empty slot). A set still locked shows its lock instead. Tapping a column, or its detail button,
/// is passed on through the On* actions.
/// </summary>
public class EquipColumns : MonoBehaviour
{
	[Serializable]
	public class Column
	{
		public ItemIcon icon;
		public UILabel nameLabel;
		public GameObject emptyRoot;
	}

	[SerializeField]
	private Column _batColumn = new Column();

	[SerializeField]
	private Column _gloveColumn = new Column();

	[SerializeField]
	private Column _spikeColumn = new Column();

	[SerializeField]
	private GameObject _lockedRoot;

	public Action OnBat;
	public Action OnGlove;
	public Action OnSpike;
	public Action OnBatDetail;
	public Action OnGloveDetail;
	public Action OnSpikeDetail;

	private UserGameItemLargeData _bat;
	private UserGameItemLargeData _glove;
	private UserGameItemLargeData _spike;

	private void Awake()
	{
		// The scene file wired each column's icon to its tap, and its long tap to its detail.
		Column[] columns = { _batColumn, _gloveColumn, _spikeColumn };
		string[] taps = { "OnTapBat", "OnTapGlove", "OnTapSpike" }, details = { "OnTapBatDetail", "OnTapGloveDetail", "OnTapSpikeDetail" };
		for (int i = 0; i < 3; i++) {
			UIButtonMessage m = columns[i].icon.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = taps[i];
			UIPressButtonMessage p = columns[i].icon.gameObject.AddComponent<UIPressButtonMessage>(); p.target = gameObject; p.functionName = details[i];
		}
	}

	public void ShowEquipment(bool isLocked, long userId, UserEquippedItemsData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
	{
		ShowEquipment(isLocked, data != null ? data.bat : null, data != null ? data.glove : null, data != null ? data.spike : null);
	}

	public void ShowEquipment(bool isLocked, long userId, EquippedUserGameItemData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
	{
		ShowEquipment(isLocked, data != null ? data.bat : null, data != null ? data.glove : null, data != null ? data.spike : null);
	}

	private void ShowEquipment(bool isLocked, UserGameItemLargeData bat, UserGameItemLargeData glove, UserGameItemLargeData spike)
	{
		_bat = bat;
		_glove = glove;
		_spike = spike;
		_lockedRoot.SetActive(isLocked);
		ShowColumn(_batColumn, isLocked ? null : bat, !isLocked);
		ShowColumn(_gloveColumn, isLocked ? null : glove, !isLocked);
		ShowColumn(_spikeColumn, isLocked ? null : spike, !isLocked);
	}

	private static void ShowColumn(Column column, UserGameItemLargeData item, bool isShown)
	{
		column.icon.gameObject.SetActive(isShown && item != null);
		column.emptyRoot.SetActive(isShown && item == null);
		column.nameLabel.text = (item != null && item.gameItem != null) ? item.gameItem.name : string.Empty;
		if (item != null)
		{
			column.icon.SetGameItemData(item);
			column.icon.isLocked = item.isLocked;
		}
	}

	/// <summary>Shows the lock state of the given item in the column that holds it.</summary>
	public void UpdateLockSprite(UserGameItemLargeData item)
	{
		if (item == null)
		{
			return;
		}
		if (_bat != null && _bat.id == item.id)
		{
			_batColumn.icon.isLocked = item.isLocked;
		}
		if (_glove != null && _glove.id == item.id)
		{
			_gloveColumn.icon.isLocked = item.isLocked;
		}
		if (_spike != null && _spike.id == item.id)
		{
			_spikeColumn.icon.isLocked = item.isLocked;
		}
	}

	private void OnTapBat() { Invoke(OnBat); }
	private void OnTapGlove() { Invoke(OnGlove); }
	private void OnTapSpike() { Invoke(OnSpike); }
	private void OnTapBatDetail() { Invoke(OnBatDetail); }
	private void OnTapGloveDetail() { Invoke(OnGloveDetail); }
	private void OnTapSpikeDetail() { Invoke(OnSpikeDetail); }

	private static void Invoke(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
}

/*
 * Shows the equipment columns for three equipment sets behind tabs and passes on taps from the set
 * in view. Awake builds one column set and one tab per set under a slide object, and choosing a
 * tab springs that object sideways to bring that set into view. Init points every column's bat,
 * glove and spike callbacks at this view, which raises them again with the current tab's priority;
 * Format clears those callbacks. Data reaches a column by priority through GetColumns.
 */
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class EquipView : BaseScript
{
	public delegate void EquipmentDelegate(int index);

	public EquipmentDelegate OnBat;

	public EquipmentDelegate OnGlove;

	public EquipmentDelegate OnSpike;

	public EquipmentDelegate OnBatDetail;

	public EquipmentDelegate OnGloveDetail;

	public EquipmentDelegate OnSpikeDetail;

	[SerializeField]
	private Button _recommendedButton;

	[SerializeField]
	private Button _resetButton;

	[SerializeField]
	private TabController _tabController;

	[SerializeField]
	private GameObject _slideObject;

	[SerializeField]
	private List<EquipColumns> _equipColumns;

	/// <summary>
	/// Each tab index moves the slide object by this much on x, so tab 2 targets x = -1600.
	/// </summary>
	private readonly float _slideDistance = -800f;

	public EquipColumns GetCurrentColumns()
	{
		if (_tabController != null && GetTabIndex() < _equipColumns.Count)
		{
			return _equipColumns[GetTabIndex()];
		}
		return null;
	}

	/// <summary>
	/// priority - 1 is the list index: priority 2 returns the second column, and a priority past
	/// the end of the list returns null.
	/// </summary>
	public EquipColumns GetColumns(int priority)
	{
		int columnIndex = priority - 1;
		if (columnIndex < _equipColumns.Count)
		{
			return _equipColumns[columnIndex];
		}
		return null;
	}

	public int GetTabIndex()
	{
		if (_tabController != null)
		{
			return _tabController.CurrentTab;
		}
		return 0;
	}

	/// <summary>
	/// Tab 0 gives mainEquipItemPriority, and each later tab gives one more.
	/// </summary>
	public int GetPriority()
	{
		if (_tabController != null)
		{
			return _tabController.CurrentTab + UserGameItemLargeData.mainEquipItemPriority;
		}
		return UserGameItemLargeData.mainEquipItemPriority;
	}

	public override void Awake()
	{
		base.Awake();
		// The scene file held a column set and a tab for each equipment set (main, sub 1, sub 2).
		for (int i = 0; i < 3; i++)
		{
			GameObject c = (GameObject)Instantiate(Resources.Load<GameObject>("EquipColumns"), _slideObject.transform); c.name = "_equipColumns" + i; _equipColumns.Add(c.GetComponent<EquipColumns>());
			_tabController.AddLabelTabs("_tab" + i);
		}
		if (_tabController != null)
		{
			// Tab changes call OnSelectTab by name on this object, and tab 0 is selected at the
			// start.
			_tabController.SetReceiver(base.gameObject, "OnSelectTab");
			_tabController.ChangeTabView(0, true);
		}
	}

	private void OnSelectTab(int index)
	{
		Vector3 value = new Vector3((float)index * _slideDistance, 0f, 0f);
		SpringPosition.Begin(_slideObject, value, 10f);
	}

	public override void Init()
	{
		base.Init();
		foreach (EquipColumns equipColumn in _equipColumns)
		{
			if (equipColumn != null)
			{
				equipColumn.OnBat = OnTapBat;
				equipColumn.OnGlove = OnTapGlove;
				equipColumn.OnSpike = OnTapSpike;
				equipColumn.OnBatDetail = OnTapBatDetail;
				equipColumn.OnGloveDetail = OnTapGloveDetail;
				equipColumn.OnSpikeDetail = OnTapSpikeDetail;
			}
		}
	}

	public override void Format()
	{
		foreach (EquipColumns equipColumn in _equipColumns)
		{
			if (equipColumn != null)
			{
				equipColumn.OnBat = null;
				equipColumn.OnGlove = null;
				equipColumn.OnSpike = null;
				equipColumn.OnBatDetail = null;
				equipColumn.OnGloveDetail = null;
				equipColumn.OnSpikeDetail = null;
			}
		}
		base.Format();
	}

	public void ShowEquipment(bool isLocked, int priority, long userId, UserEquippedItemsData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
	{
		EquipColumns columns = GetColumns(priority);
		if (columns != null)
		{
			columns.ShowEquipment(isLocked, userId, data, positionType, stamina, abilityData);
		}
	}

	public void ShowEquipment(bool isLocked, int priority, long userId, EquippedUserGameItemData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
	{
		EquipColumns columns = GetColumns(priority);
		if (columns != null)
		{
			columns.ShowEquipment(isLocked, userId, data, positionType, stamina, abilityData);
		}
	}

	/// <summary>
	/// Each handler passes on the tap with the priority of the tab in view at tap time, and does
	/// nothing when no listener is set.
	/// </summary>
	private void OnTapBat()
	{
		if (OnBat != null)
		{
			OnBat(GetPriority());
		}
	}

	private void OnTapGlove()
	{
		if (OnGlove != null)
		{
			OnGlove(GetPriority());
		}
	}

	private void OnTapSpike()
	{
		if (OnSpike != null)
		{
			OnSpike(GetPriority());
		}
	}

	private void OnTapBatDetail()
	{
		if (OnBatDetail != null)
		{
			OnBatDetail(GetPriority());
		}
	}

	private void OnTapGloveDetail()
	{
		if (OnGloveDetail != null)
		{
			OnGloveDetail(GetPriority());
		}
	}

	private void OnTapSpikeDetail()
	{
		if (OnSpikeDetail != null)
		{
			OnSpikeDetail(GetPriority());
		}
	}
}

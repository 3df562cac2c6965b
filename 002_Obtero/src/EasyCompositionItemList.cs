/*
 * Shows a scrolling list of composition candidates built from a filter. RefreshList wraps each
 * data set in a row param whose tap and long press are routed through this class to its events,
 * then rebuilds the rows one frame later in a coroutine. Init starts a repeating timer that flips
 * isDisplayBase, and Format cancels the timer before the base cleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public class EasyCompositionItemList : LoopListContainer
{
	public bool isDisplayBase
	{
		get
		{
			return this._isDisplayBase;
		}
	}

	public event EasyCompositionItemList.OnSelectGameItem onSelectGameItem;

	public event EasyCompositionItemList.OnSelectGameItem onLongSelectGameItem;

	public void RefreshList(EasyCompositionFilter filter)
	{
		List<ListItemParam> list = new List<ListItemParam>();
		List<TrainingRoomGameItemDataSet> easyCompositionList = filter.GetEasyCompositionList();
		foreach (TrainingRoomGameItemDataSet trainingRoomGameItem in easyCompositionList)
		{
			EasyCompositionItemListItem.Param item = new EasyCompositionItemListItem.Param(trainingRoomGameItem, new Action<object>(this.OnSelectItem), new Action<object>(this.OnLongSelectItem));
			list.Add(item);
		}
		base.StartCoroutine(this.CoRefreshList(list));
	}

	private IEnumerator CoRefreshList(List<ListItemParam> paramList)
	{
		this.Clear();
		// Rows are set up only after a one-frame wait following Clear.
		yield return 0;
		this.table.hideInactive = false;
		this.ItemListSetUp(paramList);
		// The "select an item" label root is shown only when there is at least one row.
		this._selectItemLabelRoot.SetActive(paramList != null && paramList.Count > 0);
		this.StartSlide(24, false);
		yield break;
	}

	private void ItemListSetUp(List<ListItemParam> paramList)
	{
		base.Set<EasyCompositionItemListItem>(paramList, false);
		this.StartSlide(10, false);
	}

	private void OnSelectItem(object obj)
	{
		if (this.onSelectGameItem != null)
		{
			// A non-TrainingRoomGameItemDataSet object reaches subscribers as null.
			this.onSelectGameItem(obj as TrainingRoomGameItemDataSet);
		}
	}

	private void OnLongSelectItem(object obj)
	{
		if (this.onLongSelectGameItem != null)
		{
			this.onLongSelectGameItem(obj as TrainingRoomGameItemDataSet);
		}
	}

	public override void Init()
	{
		base.Init();
		// The timer first fires after 2.5 seconds and then repeats every 2.5 seconds.
		base.InvokeRepeating("RepeatingUpdate", EasyCompositionItemList._itemRepeatingRate, EasyCompositionItemList._itemRepeatingRate);
	}

	public void RepeatingUpdate()
	{
		// While the scene is changing, after destruction or while inactive the flag stays frozen
		// instead of toggling.
		if (SceneManager.Instance.isChanging || this.isDestroiedObject || !base.gameObject.activeInHierarchy)
		{
			return;
		}
		this._isDisplayBase = !this._isDisplayBase;
	}

	public override void Format()
	{
		// The timer is cancelled first so that RepeatingUpdate does not keep firing on a formatted
		// list.
		base.CancelInvoke("RepeatingUpdate");
		this.onSelectGameItem = null;
		base.Format();
	}

	private static readonly float _itemRepeatingRate = 2.5f;

	[SerializeField]
	private GameObject _selectItemLabelRoot;

	private bool _isDisplayBase = true;

	public delegate void OnSelectGameItem(TrainingRoomGameItemDataSet dataSet);
}

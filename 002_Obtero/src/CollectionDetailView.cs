/*
 * Shows one collection's items and its task list. Setup picks the data: during the first tutorial,
 * a single item and task from the tutorial state; otherwise, the collection's lists, with tasks
 * sorted by amount and then id. Item cells are filled in order and the extra cells are hidden. The
 * task list is rebuilt in a coroutine; it slides in after Setup and is repositioned in place after
 * Refresh. Tapping a task's incentive passes the task to the delegate given to Setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero;

public class CollectionDetailView : Beltelio.Scene.BaseScript
{
	#region delegate

	public delegate void TaskDelegate(Obtero.Models.Data.CollectionTaskData collectionTask);
	private TaskDelegate _onIncentiveDetail;

	#endregion

	#region members

	[SerializeField]
	private UITable _itemTable = null;

	[SerializeField]
	private List<CollectionItemCell> _itemCellList = null;

	[SerializeField]
	private ListContainer _taskListContainer = null;

	[SerializeField]
	private SlideInOutObject _detailObject = null;

	private Obtero.Models.Data.CollectionData _collection = null;
	private List<Obtero.Models.Data.CollectionItemData> _collectionItemDatas = null;
	private List<Obtero.Models.Data.CollectionTaskData> _collectionItemTasks = null;

	private string _iconDisableColorName = "gray2";

	#endregion

	#region properties

	public ListContainer taskListContainer
	{
		get
		{
			return _taskListContainer;
		}
	}

	#endregion

	//---------------------------------------------------

	public override void Awake()
	{
		base.Awake();
		// The scene file gave the task list its item prefab and held a cell for each of the collection's three items.
		_taskListContainer.SetListItemPrefab(Resources.Load<CollectionTaskListItem>("CollectionTaskListItem"));
		CollectionItemCell.Fill(_itemCellList, _itemTable);
	}

	#region SETUP

	public void Setup(Obtero.Models.Data.CollectionData collection, TaskDelegate onIncentiveDetail)
	{
		_collection = collection;
		_onIncentiveDetail = onIncentiveDetail;

		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
		{
			Obtero.Models.State.FirstTutorialState tutorialState = Obtero.Service.TutorialServiceGenerated.New().GetFirstTutorialState();
			_collectionItemDatas = new List<Obtero.Models.Data.CollectionItemData> {tutorialState.collectionItem};
			_collectionItemTasks = new List<Obtero.Models.Data.CollectionTaskData> {tutorialState.collectionTask};
		}
		else
		{
			_collectionItemDatas = _collection.GetCollectionItemList();
			_collectionItemTasks = _collection.GetCollectionTaskList();
			_collectionItemTasks.Sort(CollectionTaskSort);
		}

		//Detail
		_detailObject.SlideIn(false);

		SetCollectionItemCell();

		_taskListContainer.Clear();
		StartCoroutine(CoSetTaskList(true));
	}

	/// <summary>
	/// Sorts ascending by amount, with ties broken by id: tasks (amount 5, id 3), (5, 1) and (2, 7)
	/// sort as ids 7, 1, 3.
	/// </summary>
	private int CollectionTaskSort(Obtero.Models.Data.CollectionTaskData a, Obtero.Models.Data.CollectionTaskData b)
	{
		if (a.amount != b.amount)
		{
			return a.amount.CompareTo(b.amount);
		}

		return a.id.CompareTo(b.id);
	}

	#endregion

	#region REFRESH

	public void RefreshItemHavingAmount()
	{
		foreach (CollectionItemCell cell in _itemCellList)
		{
			cell.RefreshItemHavingAmount();
		}
	}

	/// <summary>
	/// Rebuilds the cells and tasks from the lists stored by the last Setup; it does not fetch
	/// fresh lists.
	/// </summary>
	public void Refresh()
	{
		SetCollectionItemCell();
		StartCoroutine(CoSetTaskList(false));
	}

	#endregion


	#region private functions

	private void SetCollectionItemCell()
	{
		// Fills only as many cells as both lists allow: with three cells and one tutorial item,
		// cell 0 is set up and cells 1 and 2 are hidden.
		int collectionItemCount = Mathf.Min(_itemCellList.Count, _collectionItemDatas.Count);

		for (int i = 0; i < collectionItemCount; i++)
		{
			CollectionItemCell cell = _itemCellList[i];
			cell.SetIconDisableColorName(_iconDisableColorName);
			cell.Setup(_collectionItemDatas[i]);
			cell.gameObject.SetActive(true);

		}

		for (int i = collectionItemCount; i < _itemCellList.Count; i++)
		{
			_itemCellList[i].gameObject.SetActive(false);
		}

		_itemTable.Reposition();
	}

	/// <summary>
	/// Waits for the end of a frame before building the item params, and again before handing them
	/// to the container. During the first tutorial, each task gets the tutorial state's incentive
	/// instead of its own.
	/// </summary>
	private IEnumerator CoSetTaskList(bool isReset)
	{
		yield return new WaitForEndOfFrame();

		//MAKE PARAM LIST
		List<ListItemParam> paramList = new List<ListItemParam>();

		for (int i = 0; i < _collectionItemTasks.Count; i++)
		{
			Obtero.Models.Data.CollectionTaskData task = _collectionItemTasks[i];
			Obtero.Models.Data.CollectionTaskIncentiveData incentive = null;

			if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
			{
				incentive = Obtero.Service.TutorialServiceGenerated.New().GetFirstTutorialState().collectionTaskIncentive;
			}
			else
			{
				incentive = task.GetIncentive();
			}

			CollectionTaskListItem.Param param = new CollectionTaskListItem.Param(task, incentive, new System.Action<object>(OnShowIncentive));
			paramList.Add(param);
		}

		yield return new WaitForEndOfFrame();

		//SET PARAM LIST
		_taskListContainer.Set<CollectionTaskListItem>(paramList, false);

		// isReset is true when called from Setup, which cleared the list, so the items slide in
		// from the left; Refresh only repositions the existing items.
		if (isReset)
		{
			_taskListContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);
		}
		else
		{
			_taskListContainer.RepositionCustom(true, false);
		}

	}

	/// <summary>
	/// The value from the list item is cast to a task and throws if it is another type; a null
	/// value or a missing delegate does nothing.
	/// </summary>
	private void OnShowIncentive(object val)
	{
		Obtero.Models.Data.CollectionTaskData task = (Obtero.Models.Data.CollectionTaskData)val;

		if (task != null && _onIncentiveDetail != null)
		{
			_onIncentiveDetail(task);
		}
	}


	#endregion

}

/*
 * Fills a looping list with the user's skill books, filtered and sorted, and marks for each book
 * whether it is selected and why it is disabled for the currently selected player. Both
 * RefreshList overloads copy the books, sort them with a comparison on disable reason and start
 * CoRefreshList. That coroutine clears the list, hooks a one-shot completion handler and builds
 * the item params a frame later. When the base list reports the set finished, items are completed,
 * repositioned and their positions recorded, and, if requested, they slide in one per frame once
 * the frame rate recovers. Item taps are forwarded to onSelectItem.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using System.Collections.Generic;
using Obtero.Models.State;
using Obtero.Service;

public class TrainingSkillNoteList : LoopListContainer
{
	public delegate bool ListFilterFunc(UserSkillBookData skillBook);
	public delegate void OnSelectItem(UserSkillBookData skillBook);

	[SerializeField]
	protected int _targetFPS = 25;
	[SerializeField]
	protected int _maxWaitingFrames = 60;

	/// <summary>
	/// Set by each RefreshList call and read once the list has been set, to decide whether to slide
	/// items in.
	/// </summary>
	private bool isAutoSlideIn = true;

	/// <summary>
	/// リストのセレクトに設定しているコールバック
	/// </summary>
	public event OnSelectItem onSelectItem;

    //2015/09/09 Update
	/// <summary>
	/// リストの更新
	/// </summary>
	public void RefreshList(SkillNoteListSettingInfo info, SortUtil.SortInfo defaultSort, UserSkillBookData selectedSkillbook, bool slideIn = true)
	{
		isAutoSlideIn = slideIn;

		PlayerSkillState state = PlayerSkillServiceGenerated.New().GetState();
		// Copies the user's book list so the filter and sort do not reorder MyUserData.
		List<UserSkillBookData> list = new List<UserSkillBookData>(MyUserData.Instance.skillBooks);

		//フィルター処理
		list = info.filterInfo.GetList (list);

		PlayerLargeData selectedPlayer = state.selectedPlayer;

		//ソート処理
		SortUtil.ExecuteSort(list, info.sortInfo, defaultSort, (UserSkillBookData a, UserSkillBookData b) =>
		{
			// With no selected player every pair compares equal here; otherwise the enum
			// difference puts lower DisableReason values first.
			if (selectedPlayer == null)
			{
				return 0;
			}

			UserSkillBookData.DisableReason reasonA = a.GetDisableReason(selectedPlayer);
			UserSkillBookData.DisableReason reasonB = b.GetDisableReason(selectedPlayer);

			return reasonA - reasonB;
		});

		StartCoroutine(CoRefreshList(list, selectedSkillbook));
	}

    //2015/09/09 Update
	/// <summary>
	/// カレント状態のフィルター、ソートでリストの更新
	/// 取得画面、強化の技書リストを想定しています
	/// </summary>
	public void RefreshList(SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort, UserSkillBookData selectedSkillbook, bool slideIn = true)
	{
		// Same as the overload above but without the filter step.
		isAutoSlideIn = slideIn;

		PlayerSkillState state = PlayerSkillServiceGenerated.New().GetState();
		List<UserSkillBookData> list = new List<UserSkillBookData>(MyUserData.Instance.skillBooks);
		PlayerLargeData selectedPlayer = state.selectedPlayer;

		//ソート処理
		SortUtil.ExecuteSort(list, currentSort, defaultSort, (UserSkillBookData a, UserSkillBookData b) =>
		{
			if (selectedPlayer == null)
			{
				return 0;
			}

			UserSkillBookData.DisableReason reasonA = a.GetDisableReason(selectedPlayer);
			UserSkillBookData.DisableReason reasonB = b.GetDisableReason(selectedPlayer);

			return reasonA - reasonB;
		});
		
		StartCoroutine(CoRefreshList(list, selectedSkillbook));
	}

	private IEnumerator CoRefreshList(List<UserSkillBookData> skillbooks, UserSkillBookData selectedData)
	{
		Clear();

		// OnListSetComplete unsubscribes itself when it fires, so each subscription runs once.
		onSetComplete += OnListSetComplete;

		// Items are built one frame after Clear.
		yield return 0;

		ListSetUp(skillbooks, selectedData);
	}

	private void OnListSetComplete()
	{
		onSetComplete -= OnListSetComplete;

		StartCoroutine(CoListSetComplete());
	}

	private IEnumerator CoListSetComplete()
	{
		yield return StartCoroutine(CoInitItemPosition());

		if (isAutoSlideIn)
		{
			SlideIn();
		}
	}

	/// <summary>
	/// アイテムスライド初期化処理
	/// </summary>
	public IEnumerator CoInitItemPosition(int maxItemSlide = 10)
	{
		foreach (ListItemBase item in listItems)
		{
			item.Complete();
		}

		// おそらく、リストの作成に使われているフレームのはずなので廃棄
		if (itemContainerTable.enabled)
		{
			// NGUIの位置合わせが行われるまで待つ
			yield return 0;
		}

		Reposition(false, true);

		SlideObject.Ready();
		_numItemSlide = 0;
		_numItemSlideCompleted = 0;

		// Records the laid-out position of each active item after Reposition; inactive items are
		// skipped.
		for (int i = 0; i < listItems.Count; i++)
		{
			ListItemBase item = listItems[i];

			if (item.gameObject.activeSelf)
			{
				item.InitOriginalPosition();
			}
		}
	}

	public void SlideIn(int maxItemSlide = 10)
	{
		StartCoroutine(CoSlideIn(maxItemSlide));
	}

	private IEnumerator CoSlideIn(int maxItemSlide)
	{
		// FPSが下がるまで待つ
		for (int i = 0; i < _maxWaitingFrames; i++)
		{
			// With _targetFPS 25 the threshold is 0.04 s: a 0.05 s frame keeps waiting and a 0.03
			// s frame ends the wait; after _maxWaitingFrames (60) frames the slide starts anyway.
			if (Time.deltaTime < 1.0f / _targetFPS)
			{
				break;
			}

			yield return 0;
		}

		_numItemSlideCompleted = 0;
		for (int i = 0; i < listItems.Count; i++)
		{
			ListItemBase item = listItems[i];
			if (!item.gameObject.activeSelf)
			{
				continue;
			}

			// The index i also counts the skipped inactive items, and one item starts sliding per
			// frame.
			item.SetSlide(i, maxItemSlide, OnItemSlideComplete);
			_numItemSlide++;

			yield return 0;
		}
	}

	/// <summary>
	/// リストの初期化処理
	/// </summary>
	/// <param name="userSkillBookData">取得したデータ</param>
	private void ListSetUp(List<UserSkillBookData> userSkillBookData, UserSkillBookData selectedSkillBook)
	{
		var listItemParams = new List<ListItemParam>();

		var state = PlayerSkillServiceGenerated.New().GetState();
		var player = state.selectedPlayer;

		foreach (UserSkillBookData skillBook in userSkillBookData)
		{
			var disableReason = skillBook.GetDisableReason(player);

			// Marked selected when the ids match; a null selectedSkillBook marks no item.
			listItemParams.Add(new TrainingSkillNoteListItem.Param(skillBook, disableReason, (selectedSkillBook != null && selectedSkillBook.id == skillBook.id), OnSelectListItem));
		}

		// ListItemの引数の型指定をしないと呼び出しが出来なかった
		Set<TrainingSkillNoteListItem>(listItemParams);
	}

	public TrainingSkillNoteListItem GetListItem(UserSkillBookData skillBook)
	{
		// Null when no item matches.
		TrainingSkillNoteListItem listItem = items.Find(o => (o as TrainingSkillNoteListItem).EqualData(skillBook)) as TrainingSkillNoteListItem;
		return listItem;
	}

	public void StopSelect(UserSkillBookData skillbook)
	{
		if (skillbook != null)
		{
			// Clears the flag on the stored param found by id; a null book or no match changes
			// nothing.
			TrainingSkillNoteListItem.Param param = _allItemParams.Find(o => (o.val as UserSkillBookData).id == skillbook.id) as TrainingSkillNoteListItem.Param;
			if (param != null)
			{
				param.isSelected = false;
			}
		}
	}

	/// <summary>
	/// リストのセレクトイベント用コールバック
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnSelectListItem(object obj)
	{
		if (onSelectItem != null)
		{
			// Forwards the tapped object as UserSkillBookData; with no subscribers nothing
			// happens.
			onSelectItem(obj as UserSkillBookData);
		}
	}
}

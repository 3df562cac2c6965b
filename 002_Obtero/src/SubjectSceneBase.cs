/*
 * Serves as the base for list-and-detail scenes of subject items. Subclasses fetch pages through
 * GetList or GetPickup and pass them to UpdateList, which merges them by seqId into _allList,
 * keeps it sorted newest first and rebuilds the list view in a coroutine. Tapping an item, or prev
 * or next, calls the subclass's ShowDetail, which runs CoCreateXmlPanel. Two detail panels
 * alternate: the new one slides in over the old and is then swapped to primary. _inLoading, set by
 * StartLoading and cleared by EndLoading, blocks taps and scroll-triggered fetches while work is
 * in flight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Logic;

public abstract class SubjectSceneBase : SceneRoot
{
	[SerializeField] private FilterableListContainer _listContainer;
	public FilterableListContainer listContainer => _listContainer;
	
	[SerializeField] protected NumberImage _unreadNum;
	[SerializeField] private NumberImage _maxNum;
	
	[SerializeField] private GameObject _listPanels;
	[SerializeField] private UIScrollBar _scrollBar;
	[SerializeField] private UISprite _filterButtonBG;
	
	[SerializeField] private SubjectItemDetail _primaryDetail;
	[SerializeField] private SubjectItemDetail _secondaryDetail;
	[SerializeField] private GameObject _detailFooter;
	[SerializeField] private Button _prevButton;
	[SerializeField] private Button _nextButton;
	[SerializeField] private GameObject _unreadNumObj;
	[SerializeField] private NumberImage _currentCountNum;
	[SerializeField] private NumberImage _maxCountNum;
	
	enum Mode
	{
		List,
		Detail
	}
	
	protected enum ListEffectType
	{
		Slide,
		NoEffect
	}
	
	private List<SubjectListItem.SubjectListItemParam> _allList = new List<SubjectListItem.SubjectListItemParam>();
	private bool _isCreatingPanel;
	private bool _canGetListOld = true; //これ以上一覧に古いメールがなかったらisShowOnlyUnreadの変更があるまで古いメールは取得しない
	private Mode _currentMode;
	
	/// <summary>
	/// True from StartLoading to EndLoading; taps, the filter toggle and scroll fetches all check
	/// it.
	/// </summary>
	private bool _inLoading = false;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired: the filter (unread only) button and the detail's previous and next buttons
		WireTaps(new GameObject[] { _filterButtonBG.gameObject, _prevButton.gameObject, _nextButton.gameObject }, new string[] { "OnLargeButtonClick", "OnPrevButtonClick", "OnNextButtonClick" });
	}

	protected Obtero.Models.Data.SubjectItemDataBase GetTailItemData() {
		// Returns the oldest loaded item, because _allList is kept sorted by descending seqId, or
		// null when nothing is loaded.
		return _allList.Count > 0 ? _allList[_allList.Count - 1].listItemData : null;
	}

	protected Obtero.Models.Data.SubjectItemDataBase GetCurrentDetailData(){
		// After each swap, the primary panel holds the detail currently on screen.
		return _primaryDetail.data;
	}
	
	protected virtual bool isShowOnlyUnread { get; set; }
	
	public override void Init()
	{
		base.Init();

		// Returns to an empty list view; the first fetch is left to InitAsync.
		ResetList();
		ShowList();
		_canGetListOld = true;
		_isCreatingPanel = false;
		isShowOnlyUnread = false;
		UpdateFilterButton();
	}
	
	public override void InitAsync(Action onComplete)
	{
		// The scene finishes initialising only when GetList calls back, which runs base.InitAsync
		// with onComplete.
		GetList(() =>
				{
					base.InitAsync(onComplete);
				}, ListEffectType.Slide, SlideObject.SlideDirection.Left);
	}


	protected void StartLoading() {
		_inLoading = true;
		LoadingManager.Instance.DisplayLoading();
	}

	protected void EndLoading() {
		LoadingManager.Instance.HideLoading();
		_inLoading = false;
	}

	protected System.Collections.IEnumerator CoWaitEndLoading(Action onComplete) {
		// Polls once per frame until EndLoading runs; if loading never ends, onComplete never
		// fires.
		while(_inLoading) {
			yield return 0;
		}
		onComplete.Invoke();
	}
	
	protected virtual void ResetList()
	{
		_allList.Clear();
		_listContainer.Clear();
		_listContainer.NoItemRootSetActive(false);
	}
	
	private void ShowList()
	{
		_currentMode = Mode.List;
		
		_primaryDetail.gameObject.SetActive(false);
		// Both detail panels are parked at their slide start positions, so the next detail slides
		// in from a known place.
		_primaryDetail.gameObject.transform.localPosition = _primaryDetail.slideObject.GetStartPosition();
		
		_secondaryDetail.gameObject.SetActive(false);
		_secondaryDetail.gameObject.transform.localPosition = _secondaryDetail.slideObject.GetStartPosition();
		
		_detailFooter.SetActive(false);
		_listPanels.SetActive(true);
		
		_listContainer.GetScrollView().UpdateScrollbars(true);
		_listContainer.GetScrollView().RestrictWithinBounds(true, false, true);

		_unreadNumObj.SetActive(true);
	}
	
	protected void SwitchUpdateList(ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
	{
		// Both fetchers receive a null onComplete, so nothing runs after this refresh.
		if(isShowOnlyUnread)
		{
			GetPickup(null, effect, slideDirection);
		}
		else
		{
			GetList(null, effect, slideDirection);
		}
	}
	
	protected abstract void GetList(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left);
	protected abstract void GetPickup(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left);
	
	protected virtual void AddList<T>(List<T> itemList) where T : Obtero.Models.Data.SubjectItemDataBase
	{
		// An empty or null page clears _canGetListOld, which turns off the scroll-bottom fetch;
		// any non-empty page turns it back on.
		if(itemList != null && itemList.Count > 0)
		{
			foreach(T item in itemList)
			{
				// A page item whose seqId is already loaded replaces that entry, so an overlapping
				// page adds no duplicate rows.
				int index = _allList.FindIndex((SubjectListItem.SubjectListItemParam m) => m.seqId == item.seqId);
				var param = new SubjectListItem.SubjectListItemParam(item, OnSelect);
				if(index >= 0)
				{
					_allList[index] = param;
				}
				else
				{
					_allList.Add(param);
				}
			}
			// Sorts by descending seqId, newest first; for example, 7, 3, 9 becomes 9, 7, 3.
			_allList.Sort((a, b) => b.seqId - a.seqId);
			
			_canGetListOld = true;
		}
		else
		{
			_canGetListOld = false;
		}
	}
	
	protected void UpdateList<T>(List<T> itemList, Action onComplete, SubjectSceneBase.ListEffectType effect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left) where T : Obtero.Models.Data.SubjectItemDataBase
	{
		AddList(itemList);

		// EndLoading and then onComplete run only after the view is rebuilt, so _inLoading stays
		// set through the rebuild.
		StartCoroutine(CoUpdateList(() =>
			{
				EndLoading();
				if(onComplete != null) {
					onComplete();
				}
			}, effect, slideDirection));
	}
	
	protected virtual void UpdateAllReadState()
	{
		// Every row must be a SubjectListItem, or the cast throws.
		foreach(ListItemBase itemBase in listContainer.items)
		{
			var item = (SubjectListItem)itemBase;
			item.ReloadParam();
		}
	}
	
	protected virtual void SetListHeaderParam(int allCount, int unreadCount)
	{
		_unreadNum.SetNumber(unreadCount);
		_maxNum.SetNumber(allCount);
	}
	
	private System.Collections.IEnumerator CoUpdateList(Action onComplete, ListEffectType effect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
	{		
		yield return new WaitForEndOfFrame();
		
		SetUpList(isShowOnlyUnread);

		// Slide sets all rows at once and animates up to 10 of them in from slideDirection.
		// NoEffect builds the rows asynchronously, repositions them without animation and waits
		// one more frame end before completing.
		if(effect == ListEffectType.Slide)
		{
			_listContainer.Set<SubjectListItem, SubjectListItem.SubjectListItemParam>(_allList, false);
			SlideObject.slideDirection = slideDirection;
			_listContainer.StartSlide(maxItemSlide: 10);
		}
		else
		{
			yield return _listContainer.SetAsync<SubjectListItem, SubjectListItem.SubjectListItemParam>(_allList, false);
			_listContainer.Reposition(true, false, 0);
			yield return new WaitForEndOfFrame();
		}

		onComplete();
	}

	protected abstract void SetUpList(bool showOnlyUnread);
	
	private void OnChangedScrollBarValue()
	{
		if(_scrollBar != null && _canGetListOld)
		{
			// Fetches the next page only when the bar sits exactly at the bottom (value 1) and no
			// load is running; SwitchUpdateList then picks pickup or list by the filter.
			if(_scrollBar.value == 1.0f && !_inLoading)
			{
				SwitchUpdateList();
			}
		}
	}
	
	private void OnSelect(object obj)
	{
		if(_inLoading) return; //早押し対策

		var param = obj as SubjectListItem.SubjectListItemParam;

		// Offset 0 shows the tapped item itself, while prev and next pass -1 and +1 relative to
		// the current detail.
		ShowDetail(0, param.listItemData, SlideObject.SlideDirection.Left, isShowOnlyUnread);
	}
	
	private void OnLargeButtonClick()
	{
		if(_currentMode == Mode.List)
		{
			if(_inLoading) return; //早押し防止

			// Toggling discards every loaded item and fetches afresh with a slide, so the list
			// never mixes the results of the two filters.
			isShowOnlyUnread = !isShowOnlyUnread;
			UpdateFilterButton();
			ResetList();
			SwitchUpdateList(ListEffectType.Slide);
		}
	}
	
	protected virtual string GetFilterOnButtonLabel()
	{
		return "btn_mail_filter_on";
	}
	
	protected virtual string GetFilterOffButtonLabel()
	{
		return "btn_mail_filter_off";
	}

	private void UpdateFilterButton()
	{
		string label = null;
		// While unread-only is on, the button takes the filter-off sprite; otherwise it takes the
		// filter-on sprite.
		if(isShowOnlyUnread)
		{
			label = GetFilterOffButtonLabel();
		}
		else
		{
			label = GetFilterOnButtonLabel();
		}
		_filterButtonBG.spriteName = label; 
		_filterButtonBG.MakePixelPerfect();
	}
	
	protected virtual void SetUpDetail(SubjectItemDataBase itemData, bool showOnlyUnread)
	{
		SetUpDetail(itemData, SubjectItemDetail.BodyHeight.Normal, SubjectItemDetail.HeaderType.Normal);
	}
	
	protected void SetUpDetail(SubjectItemDataBase itemData, SubjectItemDetail.BodyHeight bodyHeight, SubjectItemDetail.HeaderType headerType)
	{
		// Always fills the secondary panel, the one about to slide in.
		_secondaryDetail.SetUp(itemData, headerType, bodyHeight);
	}
	
	protected void SetDetailFooterParam(int detailCount, int index)
	{
		_currentCountNum.SetNumber(index);
		_maxCountNum.SetNumber(detailCount);
		// index is 1-based: at 1 of 5, prev is disabled, and at 5 of 5, next is disabled.
		_prevButton.IsEnabled = index > 1;
		_nextButton.IsEnabled = index < detailCount;
	}
	
	protected System.Collections.IEnumerator CoCreateXmlPanel(SubjectItemDataBase itemData, SlideObject.SlideDirection direction)
	{
		//ShowDetail中から実行されているので現在の状態は必ずDetail
		_currentMode = Mode.Detail;

		// Waits for any earlier panel build to finish, then one more frame, so two builds never
		// overlap on the secondary panel.
		while(_isCreatingPanel)
		{
			yield return 0;
		}
		yield return 0;
		
		SlideObject.Ready(direction);
		
		// Captured before the new panel is shown; it decides whether the old primary slides out
		// and is cleared after the swap.
		bool hasPrimary = _primaryDetail.gameObject.activeSelf;

		_secondaryDetail.gameObject.transform.localPosition = _secondaryDetail.slideObject.GetStartPosition();
		_secondaryDetail.gameObject.SetActive(true);
		
		_isCreatingPanel = true;
		
		yield return new WaitForEndOfFrame();
		
		// Hides the scrollbar while the panel is built.
		_secondaryDetail.scrollbar.alpha = 0f;

		SetUpDetail(itemData, isShowOnlyUnread);
		
		//遅れてXMLパネルを生成
		yield return _secondaryDetail.xmlTextPanel.CreateXmlPanel(
			itemData.text, 
			new XMLBody.OnClickedLinkItem(OpenLink),
			(isSuccess) =>
			{
				//XMLのパース失敗
				if(!isSuccess)
				{
					// On a parse failure, loading ends, the view goes back to the list (sliding
					// right if the list is already visible, left otherwise) and the build lock is
					// released.
					EndLoading();
					//ここに来ている時点でListItemは有効化されているのでそのまま戻る
					var slideDirection = _listPanels.activeSelf ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;
					Back(slideDirection);
					_isCreatingPanel = false;
					return;
				}

				_detailFooter.SetActive(true);
				
				_listPanels.SetActive(false);

				_unreadNumObj.SetActive(false);

				// A subclass may return a delay that both slide animations wait before they start.
				float startDelayTime = StartSlideInDetail(itemData);

				if(hasPrimary)
				{
					_primaryDetail.scrollbar.gameObject.SetActive(false);
					_primaryDetail.slideObject.SlideOut(null, startDelayTime);
				}
				
				_secondaryDetail.scrollbar.gameObject.SetActive(true);
				_secondaryDetail.slideObject.SlideIn(() =>
					{
						// Once the panel has slid in, the item is marked read. In unread-only mode
						// its row is also removed at the same index from both the view and
						// _allList, which keeps the two aligned.
						var index = _allList.FindIndex((SubjectListItem.SubjectListItemParam item)	=> item.seqId == itemData.seqId);
						if(index != -1) {
							_allList[index].listItemData.SetAlreadyRead();
							if(isShowOnlyUnread) {
								listContainer.RemoveItemAt(index, true, true);
								_allList.RemoveAt(index);
							}
						}

						EndSlideInDetail(itemData);

						EndLoading();
						_isCreatingPanel = false;
						
						// After the swap, the panel just shown is primary and GetCurrentDetailData
						// returns it. The old panel, now secondary, has its XML cleared if it had
						// been shown.
						SubjectItemDetail.Swap(ref _primaryDetail, ref _secondaryDetail);
						
						if(hasPrimary)
						{
							_secondaryDetail.xmlTextPanel.Clear();
						}
						
					}, startDelayTime);
		});
	}

	protected virtual float StartSlideInDetail(SubjectItemDataBase itemData) {
		return 0;
	}

	protected virtual void EndSlideInDetail(SubjectItemDataBase itemData) {
	}

	protected abstract void ShowDetail(
		int moveOffset,
		Obtero.Models.Data.SubjectItemDataBase itemData, 
		SlideObject.SlideDirection direction,
		bool showOnlyUnread);

	
	private void OnPrevButtonClick()
	{
		if(_inLoading) return; //早押し対策
		ShowDetail(-1, GetCurrentDetailData(), SlideObject.SlideDirection.Right, isShowOnlyUnread);
	}

	private void OnNextButtonClick()
	{
		if(_inLoading) return; //早押し対策
		ShowDetail(+1, GetCurrentDetailData(), SlideObject.SlideDirection.Left, isShowOnlyUnread);
	}
	
	public override void OnGlobalNaviBack()
	{
		Back(SlideObject.SlideDirection.Right);
	}

	private void Back(SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Right)
	{
		if(_currentMode == Mode.Detail)
		{
			// In unread-only mode, rows may have been removed while the detail was open, and the
			// scroll view is nudged one unit before the list is rebuilt.
			if(isShowOnlyUnread)
			{
				var scrollView = listContainer.GetScrollView();
				if(scrollView != null)
				{
					listContainer.GetScrollView().MoveRelative(new Vector3(0, -1, 0));
				}
			}
			ShowList();
			// Sets the list up again and reloads every row, so read marks made in the detail view
			// appear.
			SetUpList(isShowOnlyUnread);
			UpdateAllReadState();
		}
		else
		{
			// In list mode, back leaves the scene.
			SceneManager.Instance.BackScene();
		}
	}

	public List<SubjectListItem.SubjectListItemParam> GetSubjectListItemParams()
	{
		// Returns the live list, not a copy, so changes made by a caller alter the scene's own
		// state.
		return _allList;
	}
}

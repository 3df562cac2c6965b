/*
 * Builds a ranking reward list split into term tabs. InitAsync picks the term to show, creates a
 * tab controller when 2 to 4 terms are open, sizes the list clip area and asks the subclass for
 * the player's data. The subclass completes init through CallCompleteInitAsync, and StartScene
 * then fills the list through the CoSetReward coroutine. Picking a tab changes the selected term
 * and fetches the data again, this time with the list rebuilt afterwards. Rewards come from master
 * data as section title rows, each followed by its product rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Meta = Obtero.Models.Data.Metadata;

using Beltelio;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class EventRankingRewardSceneBase : EventRaidTypeSceneBase
{
	private const int _listPanelHeightWithFooter = 590;
	
	#region 変数
	[SerializeField]
	private TabController _tab2ControllerPrefab;
	[SerializeField]
	private TabController _tab3ControllerPrefab;
	[SerializeField]
	private TabController _tab4ControllerPrefab;
	[SerializeField]
	private Transform _footer;

	[SerializeField]
	private UIPanel _listPanel;
	[SerializeField]
	protected EventRewardListContainer _listContainer;
	/// <summary>
	/// The list is taller when the footer is hidden, and a little taller again on devices with a
	/// safe area.
	/// </summary>
	private readonly int _listPanelHeightWithoutFooter = CameraManager.hasSafeArea ? 756 : 694;
	
	[SerializeField]
	protected UIAtlas _buttonAtlas;

	protected TabController _tabController;
	private TabControllerLabelSupporter _tabControllerLabelSupporter;
	
	private int _currentTabIndex;
	
	/// <summary>
	/// Holds the InitAsync callback until the ranking data arrives; CallCompleteInitAsync uses it
	/// once and then clears it.
	/// </summary>
	private System.Action _onCompleteAtInitAsync;
	
	private List<ListItemParam> _list = new List<ListItemParam>();

	protected EventService _svc;
	protected EventTermLargeData _selectedTerm = null; /// <summary>
	/// 表示中期間
	/// </summary>
	#endregion // 変数
	
	#region プロパティ
	public UIPanel listPanel{ get{ return _listPanel; } }
	#endregion

	#region メソッド
	public override void InitAsync(System.Action onComplete)
	{
		// GetEventData must return event data here, since its open terms and current term are read
		// without checks.
		List<EventTermLargeData> openTermList = GetEventData().GetOpenTerms();

		_onCompleteAtInitAsync = onComplete;
		_svc = EventServiceGenerated.New();

		_selectedTerm = GetEventData().term;
		// When the event's current term isn't open, the last open term is shown instead; with no
		// open terms the current term is kept.
		if (openTermList.IndexOf(_selectedTerm) < 0 && openTermList.Count > 0)
		{
			_selectedTerm = openTermList[openTermList.Count - 1];
		}

		ClearList();

		// Only 2, 3 or 4 open terms get tabs; 0, 1 or more than 4 leave no tab controller and hide
		// the footer.
		switch (openTermList.Count)
		{
			case 2:
				_tabController = ObjectUtil.CloneGameObject(_tab2ControllerPrefab, _footer);
				break;
			case 3:
				_tabController = ObjectUtil.CloneGameObject(_tab3ControllerPrefab, _footer);
				break;
			case 4:
				_tabController = ObjectUtil.CloneGameObject(_tab4ControllerPrefab, _footer);
				break;
			default:
				_tabController = null;
				break;
		}
		
		bool hasFooter = _tabController != null;

		_footer.gameObject.SetActive(hasFooter);

		var height = hasFooter ? _listPanelHeightWithFooter : _listPanelHeightWithoutFooter;
		// The clip area keeps its width and is centred half its height below the panel origin, so
		// it runs downward from 0. For example, 590 gives centre -295 and covers 0 to -590.
		_listPanel.clipRange = new Vector4(0, height * -0.5f, _listPanel.clipRange.z, height);

		if (hasFooter)
		{
			_tabController.transform.localPosition = Vector3.zero;
			// Tab changes arrive as OnSelectTab messages sent to this object.
			_tabController.SetReceiver(gameObject, "OnSelectTab");
			_tabControllerLabelSupporter = _tabController.GetComponent<TabControllerLabelSupporter>();
			
			if (_tabControllerLabelSupporter != null)
			{
				List<string> tabLabels = new List<string>();
				foreach (EventTermLargeData master in openTermList)
				{
					tabLabels.Add(master.name);
				}
				
				_tabControllerLabelSupporter.SetTabLabelTexts(tabLabels.ToArray());
			}
			
			_tabController.ChangeTabView(GetTabIndex(_selectedTerm), true);
		}

		// false leaves the reward list to StartScene, which calls SetReward after init.
		GetOwnData(false);
	}

	public override void StartScene()
	{
		base.StartScene();
		
		SetReward();
	}
	
	public override void Format()
	{
		_svc = null;
		ClearList();
		
		base.Format();
	}

	protected void ClearList()
	{
		_listContainer.Clear();
	}

	protected void CallCompleteInitAsync()
	{
		if (_onCompleteAtInitAsync != null)
		{
			// Runs the base init with the stored callback, then clears it so tab reloads and
			// failures don't complete init a second time.
			base.InitAsync(_onCompleteAtInitAsync);
			_onCompleteAtInitAsync = null;
		}
	}

	virtual protected void GetOwnData(bool afterSet = true)
	{

	}

	protected void SetReward()
	{
		StartCoroutine(CoSetReward());
	}
	
	virtual protected IEnumerator CoSetReward()
	{
		// The tab index is read before the one-frame yield; it is compared with the previous tab
		// later to choose the slide direction.
		int nowTabIndex = GetTabIndex(_selectedTerm);
		
		_list.Clear();
		
		yield return null;

		long prevRank = 0;

		List<EventRankingAwardSectionLargeData> rankingSections =
			MasterDataManager.GetEventRankingAwardSections(_eventId, _raidType);

		List<EventTermLargeData> terms = GetEventData().terms;

		foreach (EventRankingAwardSectionLargeData section in rankingSections)
		{
			// Only sections of the selected term are listed; prevRank carries the last section's
			// rank so each title can show the range it covers.
			if (section.termNumber == _selectedTerm.termNumber)
			{
				// A rank lower than the previous one starts a new sequence from rank 1.
				if (section.rank < prevRank)
				{
					prevRank = 0;
				}

				EventTermLargeData term = terms.Find(m => m.termNumber == section.termNumber);
				string title = string.Empty;

				// Ranks 1, 3 and 10 give titles for rank 1 (0+1 equals 1), ranks 2 to 3 and ranks
				// 4 to 10; a rank equal to the previous one also gets a single-rank title.
				if (prevRank == section.rank || prevRank + 1 == section.rank)
				{
					title = string.Format(Localization.instance.Get("event_reward_ranking_section_title_same"),
						term != null ? term.name : string.Empty, section.rank);
				}
				else
				{
					title = string.Format(Localization.instance.Get("event_reward_ranking_section_title"),
						term != null ? term.name : string.Empty, prevRank + 1, section.rank);
				}

				prevRank = section.rank;

				_list.Add(new EventRewardListItem.EventRewardListItemParam(title));

				List<EventRankingAwardSectionProductLargeData> rankingAwardSectionProducts =
					MasterDataManager.GetEventRankingAwardSectionProducts(section.id);

				foreach (EventRankingAwardSectionProductLargeData product in rankingAwardSectionProducts)
				{
					_list.Add(new EventRewardListItem.EventRewardListItemParam(product,OnShowItemDetail,false) );
				}				
			}
		}

		// Moving to the same or a later tab slides left, moving to an earlier tab slides right;
		// the first comparison is against index 0.
		SlideObject.slideDirection = (_currentTabIndex <= nowTabIndex) ?
			SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
		
		_currentTabIndex = nowTabIndex;
		
		// An empty term shows the no-item marker, while Set still runs with the empty list.
		if (_list == null || _list.Count <= 0)
		{
			_listContainer.NoItemRootSetActive(true);
		}
		
		_listContainer.table.hideInactive = true;
		_listContainer.Set<EventRewardListItem>(_list, false);
		
		_listContainer.Reposition();
		_listContainer.StartSlide();
	}
	
	protected void OnFailureRanking(Meta meta)
	{
		// Completes any pending init before handing the error on, so a failed first request still
		// lets the scene finish loading.
		CallCompleteInitAsync();
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
	}

	private void OnSelectTab(int index)
	{
		// The index must be below the number of open terms, since GetTermIndex returns null
		// otherwise and reading name fails.
		_selectedTerm = GetTermIndex(index);
		_footer.gameObject.name = _selectedTerm.name;

		ClearList();
		_listContainer.NoItemRootSetActive(false);
		// The default true rebuilds the reward list once the player's data for the new term
		// arrives.
		GetOwnData();
	}
	
	EventTermLargeData GetTermIndex(int index)
	{
		List<EventTermLargeData> terms = GetEventData().GetOpenTerms();
		
		if (index < terms.Count)
		{
			return terms[index];
		}
		
		return null;
	}
	
	int GetTabIndex(EventTermLargeData currentTerm)
	{
		if (currentTerm == null)
		{
			return 0;
		}
		
		int openTermIndex =	GetEventData().GetOpenTerms().FindIndex(m => m.termNumber == currentTerm.termNumber);
		// A null term or one that isn't open maps to the first tab.
		return ((openTermIndex < 0) ? 0 : openTermIndex);
	}

	protected void OnShowItemDetail(EventSectionProductBase productData)
	{
		OpenProductDetailWindow(productData, null);
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}
	
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	#endregion // メソッド
}

/*
 * Shows the player's event ranking as a paged, scrollable list and fills in the hooks of
 * EventRankingSceneBase with an event service. InitAsync sets up term tabs, hides the tab footer
 * and enlarges the list's clip area when there is only one term, clears cached pages and asks for
 * page 1. The loading callback given to InitAsync is held in a field. It is passed to the base
 * InitAsync only when the first ranking response, success or failure, comes back. Each response
 * updates the own-rank header, then lets the base class place the page in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;
using System.Linq;

public class EventRankingScene : EventRankingSceneBase
{
	/// <summary>
	/// Clip height used when the tab footer is shown; InitAsync picks this when there are two or
	/// more terms.
	/// </summary>
	private const int _listPanelHeightWithFooter = 570;
	[SerializeField]
	private UIPanel _listPanel;
	[SerializeField]
	private GameObject _footer;
	[SerializeField]
	private TabController _tabController;
	[SerializeField]
	private NumberImage _currentRankNo;
	[SerializeField]
	private GameObject _InRankerRoot;
	[SerializeField]
	private GameObject _OutRankerRoot;
	[SerializeField]
	private NumberImage _currentPoint;
	[SerializeField]
	private UILabel _currentPointLabel;
	[SerializeField]
	private UILabel _currentPointUnit;
	[SerializeField]
	private AlignObject _currentPointAlign;
	[SerializeField]
	private UILabel _listPointLabel;
	[SerializeField]
	protected UIAtlas _buttonAtlas;

	/// <summary>
	/// Clip height without the footer: 800 - 68 = 732 on devices with a safe area, otherwise 676.
	/// </summary>
	private readonly int _listPanelHeightWithoutFooter = CameraManager.hasSafeArea ? 800 - 68 : 676;
	protected override EventRaidType _defaultRaidType { get { return EventRaidType.Player; } }
	/// <summary>
	/// Loading callback kept until the first ranking response arrives; CallCompleteInitAsync and
	/// Format reset it to null.
	/// </summary>
	private System.Action _onCompleteAtInitAsync;
	private List<int> _termNumbers = new List<int>();
	/// <summary>
	/// Tab index last shown, -1 until InitAsync reads it; StartSlide compares against it to choose
	/// the slide direction.
	/// </summary>
	private int _currentTabIndex = -1;
	protected EventService _svc;

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return _raidType == Obtero.Const.EventRaidType.PlayerDerbyPoint ? Localization.instance.Get("header_event_homerun_ranking") : Localization.instance.Get("header_event_ranking");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void Awake()
	{
		// as the scene file filled: the list's item prefab
		_listContainer.SetListItemPrefab(Resources.Load<EventRankingListItem>("EventRankingListItem"));
		base.Awake();
	}

	public override void Init()
	{
		// The service must exist before base.Init, because base.Init calls the overridden
		// ClearList, which reads _svc.GetState(); in the other order ClearList would dereference a
		// null _svc.
		_svc = EventServiceGenerated.New();
		base.Init();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		switch (_raidType)
		{
			case EventRaidType.PlayerDerbyPoint:
				_currentPointLabel.text = Localization.instance.Get("event_ranking_label_homerun");
				_listPointLabel.text = Localization.instance.Get("event_ranking_list_label_homerun");
				_currentPointUnit.text = Localization.instance.Get("homerun_count_unit");
				break;
			default:
				_currentPointLabel.text = Localization.instance.Get("event_ranking_label_bp");
				_listPointLabel.text = Localization.instance.Get("event_ranking_list_label_bp");
				_currentPointUnit.text = string.Empty;
				break;
		}

		// Runs after the switch, so love-point labels replace whichever labels the raid type
		// chose.
		if (_isLovePoint)
		{
			_currentPointLabel.text = Localization.instance.Get("event_ranking_label_lp");
			_listPointLabel.text = Localization.instance.Get("event_ranking_list_label_lp");
			_currentPointUnit.text = string.Empty;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		_onCompleteAtInitAsync = onComplete;

		// With no term data, an error dialog is opened instead; closing it cancels loading and
		// finishes initialisation with no list request.
		if (!SetUpTabControllerByEventTerm(_tabController, _termNumbers))
		{
			OpenNonEventDataErrorDialog(() =>
			{
				SceneManager.instance.CancelLoading();
				base.InitAsync(onComplete);
			});
			return;
		}

		_currentTabIndex = _tabController.CurrentTab;

		// リストを全て消す
		ClearList();

		// Example: a single term gives a count of 1, so the footer is hidden and the clip is 676
		// (or 732) high instead of 570.
		var isShowTabs = _termNumbers.Count > 1;

		_footer.SetActive(isShowTabs);
		var panelHeight = isShowTabs ? _listPanelHeightWithFooter : _listPanelHeightWithoutFooter;
		// NGUI clip ranges are centre then size, so a y centre of minus half the height keeps the
		// top edge in place; e.g. 570 gives a centre of -285 and a height of 570, with the current
		// width kept.
		_listPanel.clipRange = new Vector4(0, panelHeight * -0.5f, _listPanel.clipRange.z, panelHeight);

		// Page 1 with scroll target 0; after ClearList no page is cached, so this triggers the
		// ranking API call.
		AddRanking(1, 0);
	}

	protected override void ClearList()
	{
		base.ClearList();
		// Also clears the service state that GetRankingListParam reads cached pages from, so later
		// AddRanking calls fetch again rather than reusing old pages.
		_svc.GetState().ClearRankingDatas();
	}

	/// <summary>
	/// Hands the stored callback to the base InitAsync at most once, then clears it so later page
	/// loads do not complete initialisation again.
	/// </summary>
	void CallCompleteInitAsync()
	{
		if (_onCompleteAtInitAsync != null)
		{
			base.InitAsync(_onCompleteAtInitAsync);
			_onCompleteAtInitAsync = null;
		}
	}

	protected void OnSuccessRanking(EventUserRankingLargeData ownRank, List<EventUserRankingDetailData> rankings, PagerData pager, bool needRefresh)
	{
		// Unity's == reports a destroyed object as null, which is how a scene torn down during the
		// dialog is detected here.
		if (this == null)
		{
			// OpenNonEventDataErrorDialog内のOnCompleteでシーン自体が破棄されていることがあります。
			// その場合はCallCompleteInitAsyncは不要となるので処理を抜けます
			return;
		}

		var hasRank = false;
		// -1 marks "no rank"; a null ownRank or a non-positive rank shows the out-of-ranking panel
		// with the point value, e.g. 0 when ownRank is null.
		long currentRank = -1;
		long currentPoint = 0;
		if (ownRank != null)
		{
			currentRank = ownRank.rank;
			currentPoint = ownRank.point;
		}
		if (currentRank > 0)
		{
			_currentRankNo.SetNumber(currentRank);
			hasRank = true;
		}
		_InRankerRoot.SetActive(hasRank);
		_OutRankerRoot.SetActive(!hasRank);

		_currentPoint.SetNumber(currentPoint);
		_currentPointAlign.Reposition();

		// Footer button 0 is the rank-jump button built first in GetFooterParam; it is enabled
		// only when the pager reports at least one entry.
		CommonScene.Instance.UpdateButtonEnabled(0, pager != null && pager.totalEntries > 0);

		// The base overload stores the rank and pager and then either asks to refresh or places
		// the received page.
		OnSuccessRanking(ownRank, pager, needRefresh);

		// Runs after the base call, so the list update is already under way when loading is
		// reported complete.
		CallCompleteInitAsync();
	}

	protected void OnFailureRanking(Metadata metadata)
	{
		if (this == null)
		{
			// OpenNonEventDataErrorDialog内のOnCompleteでシーン自体が破棄されていることがあります。
			// その場合はCallCompleteInitAsyncは不要となるので処理を抜けます
			return;
		}

		// Initialisation is completed before the error is shown, so a failed first request does
		// not leave the scene loading.
		CallCompleteInitAsync();
		SystemMessageManager.instance.HandleError(metadata);
	}

	public override void Format()
	{
		// Drops a pending loading callback so a response arriving after the scene is formatted
		// cannot invoke it.
		_onCompleteAtInitAsync = null;
		base.Format();
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		var buttons = new List<object>
		{
			// 検索
			new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapShowJumper, SeId.Button, false, _buttonAtlas),

			// 報酬一覧
			new Button.ButtonParams(_raidType == EventRaidType.PlayerDerbyPoint ? "label_reward_ranking_hr" : "label_reward_ranking_personal", OnTapReward, SeId.Button, false, _buttonAtlas),
		};
		// The second argument is true when there are fewer than two terms, the same condition
		// under which InitAsync hides the tab footer.
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, _termNumbers.Count < 2, buttons.ToArray());
	}

	protected override void SetupFooter()
	{
		base.SetupFooter();
		// Reapplies the jump-button rule from OnSuccessRanking to the newly built footer using the
		// current pager.
		CommonScene.Instance.UpdateButtonEnabled(0, _pager != null && _pager.totalEntries > 0);
	}

	private void OnTapReward()
	{
		// Going back when the reward scene was the previous main scene avoids pushing another copy
		// of it onto the scene stack.
		if (SceneManager.instance.previousMainScene == typeof(EventRankingRewardScene))
		{
			SceneManager.instance.BackScene();
		}
		else
		{
			ChangeEventRaidTypeScene<EventRankingRewardScene>();
		}
	}

	void OnTapShowJumper()
	{
		// ランキングパネル
		var rankingAwardRanks = GetRankingAwardRanks(GetTermNumberByTabIndex());
		// With no own rank, -1 is passed as the own position; otherwise the own sort order is
		// passed so the jumper can offer it.
		if (_ownRankingData == null || _ownRankingData.rank < 1)
		{
			RankingJumperWindow.Open(new RankingJumperWindow.Param(_pager != null ? _pager.totalEntries : 0, -1, OnJumpTo, SpriteNameUtil.ColorType.Default, rankingAwardRanks.ToArray()));
		}
		else
		{
			RankingJumperWindow.Open(new RankingJumperWindow.Param((_pager != null ? _pager.totalEntries : 0), _ownRankingData.GetSortOrder(), OnJumpTo, SpriteNameUtil.ColorType.Default, rankingAwardRanks.ToArray()));
		}
	}

	protected void OnJumpTo(int target)
	{
		JumpTo(target);
	}

	protected override int GetSortOrderByListItem(ListItemBase listItem)
	{
		// A null item yields -1, which GetItemFromOrder and GetRankingPageNo treat as "no target".
		if (listItem != null)
		{
			var eventRankingListItem = (EventRankingListItem)listItem;
			return eventRankingListItem.rankingData.GetSortOrder();
		}
		return -1;
	}

	protected override void CallAPIGetRanking(int pageNo)
	{
		// Requests the page for the term of the selected tab; the response comes back through
		// OnSuccessRanking or OnFailureRanking.
		_svc.Ranking(pageNo, _eventId, GetTermNumberByTabIndex(), _raidType, false, OnSuccessRanking, OnFailureRanking);
	}

	protected override RankingListParam GetRankingListParam()
	{
		return _svc.GetState().userRanking;
	}

	protected override void Insert(int to, RankingData data)
	{
		// Each row carries the unit text: a home-run unit for derby rankings, empty for BP and
		// love points.
		Insert<EventRankingListItem, EventRankingListItem.Param>(to, new EventRankingListItem.Param(OnSelectListItem, (EventUserRankingDetailData)data, _currentPointUnit.text));
	}

	protected override void AddListItem(RankingData data)
	{
		AddListItem<EventRankingListItem, EventRankingListItem.Param>(new EventRankingListItem.Param(OnSelectListItem, (EventUserRankingDetailData)data, _currentPointUnit.text));
	}

	protected override void SetListItem(List<RankingData> rankings)
	{
		List<EventRankingListItem.Param> mList = new List<EventRankingListItem.Param>();
		foreach (RankingData data in rankings)
		{
			mList.Add(new EventRankingListItem.Param(OnSelectListItem, (EventUserRankingDetailData)data, _currentPointUnit.text));
		}
		SetListItem<EventRankingListItem, EventRankingListItem.Param>(mList);
	}

	protected override void StartSlide()
	{
		var currentTabIndex = _tabController.CurrentTab;
		// Moving to the same or a higher tab slides left, to a lower tab slides right; e.g. 0 to 2
		// is Left and 2 to 1 is Right.
		SlideObject.slideDirection = _currentTabIndex <= currentTabIndex ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
		_currentTabIndex = currentTabIndex;
		base.StartSlide();
	}

	void OnSelectTab(int index)
	{
		// Refresh clears the list and cached pages, waits for the end of the frame and loads page
		// 1 of the newly selected term.
		StartCoroutine(Refresh());
	}

	protected int GetTermNumberByTabIndex()
	{
		// Falls back to term 1 when the tab index is out of range, e.g. -1 before the tabs are set
		// up.
		if (0 <= _tabController.CurrentTab && _tabController.CurrentTab < _termNumbers.Count)
		{
			return _termNumbers[_tabController.CurrentTab];
		}
		return 1;
	}

	void OnSelectListItem(object data)
	{
		var itemData = (EventUserRankingDetailData)data;
		if (itemData != null)
		{
			// Opens the profile dialog for the player of the tapped row.
			long playerId = itemData.player.id;
			ProfileDialogWindow.ProfileDialogSetting setting = new ProfileDialogWindow.ProfileDialogSetting(targetPlayerId: playerId);
			SceneManager.instance.AddScene<ProfileDialogWindow>(null, setting);
		}
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.instance.BackScene();
	}
}

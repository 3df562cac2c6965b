/*
 * Shows level rewards for the event's rivals, one rival at a time. InitAsync saves the completion
 * callback and asks the rival service for the player's rival records. The callback runs through
 * CallCompleteInitAsync on success and on error alike. SetOwnData picks the rival to show and
 * fills the header, name and level. CoSetReward then builds the reward list across several frames.
 * The footer button calls OnChangeRivalInfo, which moves on to the next rival with GetNextRival
 * and rebuilds everything; after the last rival it goes back to the first. _currentRival is shared
 * state for all of these steps.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRivalRewardScene : EventSceneBase
{

	[SerializeField]
	private EventRewardListContainer _listContainer = null;

	[SerializeField]
	private AssetBundleSprite _headerSprite = null;

	[SerializeField]
	private UILabel _rivalName = null;

	[SerializeField]
	private NumberImage _rivalLevel = null;

	[SerializeField]
	private AlignObject _valueAlignObject = null;

	[SerializeField]
	private UIAtlas _buttonAtlas = null;

	private List<UserRivalData> _userRivals = null;
	private Dictionary<int, RivalData> _rivals = null;
	private UserRivalData _currentUserRival = null;
	private RivalData _currentRival = null;

	/// <summary>
	/// Built once, on first read. It holds every rival of this event that appears in a level
	/// incentive and is of type Normal, keyed by rival id. Duplicate rival ids are skipped, and it
	/// is never null.
	/// </summary>
	private Dictionary<int, RivalData> rivals {
		get {
			if (_rivals == null) {
				_rivals = new Dictionary<int, RivalData>();
				var incentives = MasterDataManager.rivalLevelIncentives;
				foreach (var incentive in incentives) {
					if (incentive.eventId == eventId && !_rivals.ContainsKey(incentive.rivalId))
					{
						var rival = MasterDataManager.GetRival(eventId, incentive.rivalId);
						if (rival.type == RivalData.Type.Normal)
						{
							_rivals.Add(rival.id, rival);
						}
					}
				}
			}
			return _rivals;
		}
	}

	/// <summary>
	/// Finds the player's record for the rival on screen and caches it. The cache is reused only
	/// while its rivalId still matches currentRival. It returns null when the service hasn't
	/// answered yet or the player has no record for that rival.
	/// </summary>
	private UserRivalData currentUserRival {
		get {
			if (currentRival != null && _userRivals != null) {
				if (_currentUserRival != null && _currentUserRival.rivalId == currentRival.id) {
					return _currentUserRival;
				} else {
					foreach (var userRival in _userRivals) {
						if (userRival.rivalId == currentRival.id) {
							_currentUserRival = userRival;
							return _currentUserRival;
						}
					}
				}
			}
			return null;
		}
	}

	private RivalData currentRival {
		get {
			// Reading this before any rival is chosen picks the first rival, because GetNextRival
			// falls back to the first entry when _currentRival is null.
			if (_currentRival == null) {
				_currentRival = GetNextRival();
			}
			return _currentRival;
		}
		set {
			_currentRival = value;
		}
	}

	/// <summary>
	/// Calls base.InitAsync with the saved callback, then clears it. Later calls from the other
	/// service callback, or after Format, do nothing.
	/// </summary>
	protected void CallCompleteInitAsync() {
		if (_onCompleteAtInitAsync != null) {
			base.InitAsync(_onCompleteAtInitAsync);
			_onCompleteAtInitAsync = null;
		}
	}

	public int eventId
	{
		get { return _eventId; }
	}


	System.Action _onCompleteAtInitAsync = null;
	public override void InitAsync(System.Action onComplete)
	{
		_onCompleteAtInitAsync = onComplete;

		GetOwnData();

		UIPanel panel = _listContainer.GetComponent<UIPanel>();
		if (panel != null)
		{
			// The list's clip height is 754 with a safe area and 698 without. The clip centre is
			// set to minus half the height, so the clip reaches from y 0 down to y minus height.
			// For 698, the centre is -349 and the clip spans 0 to -698.
			int height = CameraManager.hasSafeArea ? 754 : 698;
			panel.clipRange = new Vector4(0, height * -0.5f, panel.clipRange.z, height);
		}
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
	}

	public override void StartScene () {
		base.StartScene ();
        ClearList();
        SetReward ();
	}

	public override void Format () {
		ClearList();
		_onCompleteAtInitAsync = null;
		base.Format ();
	}

	private void ClearList()
	{
		_listContainer.Clear ();
	}

	private void SetValue( long point )
	{
		StartCoroutine(CoSetValue(point));
	}

	private IEnumerator CoSetValue( long point )
	{
		_rivalLevel.SetNumber(point);
		// Reposition runs one frame after SetNumber, once the new digits are in place.
		yield return null;
		_valueAlignObject.Reposition();
	}

	protected void GetOwnData ()
	{
		// On success this stores the records and fills the scene, then completes initialization.
		// On error it completes initialization first, so the scene isn't left waiting, and then
		// reports the error.
		RivalServiceGenerated.New ().List(eventId,
			(List<UserRivalData> userRivals) => {
				_userRivals = userRivals;
				SetOwnData();
				CallCompleteInitAsync();
			},
			( Metadata meta ) => {
				CallCompleteInitAsync ();
				Singleton<SystemMessageManager>.Instance.HandleError (meta);
			});
	}

	private string GetRivalName()
	{
		if (currentRival != null && currentRival != null) return currentRival.name;
		return string.Empty;
	}

	private long GetLevel()
	{
		if (currentUserRival != null && currentUserRival.levelData != null) return currentUserRival.levelData.level;
		// Players with no record or no level data are treated as level 1.
		return 1;
	}

	private void SetOwnData()
	{
		// Each call moves on to the rival after the current one, going back to the first after the
		// last. If none is chosen yet, it takes the first.
		currentRival = GetNextRival();
		if (currentRival != null)
		{
			// The atlas name comes from a localized format filled with the event id. The sprite
			// name is built from the rival's minigame type turned into snake case.
			_headerSprite.UpdateSpriteName(string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), eventId), "icon_rival_reward_" + Beltelio.Util.StringUtil.CamelToSnake(currentRival.minigameType.ToString()));
		}
		_rivalName.text = string.Format(Localization.instance.Get("event_rival_reward_header_title"), GetRivalName());
		SetValue(GetLevel());
		ChangeHeader(false, string.Empty);
		SetupFooter();
	}

	private void SetReward()
	{
		StartCoroutine(CoSetReward());
	}

	private IEnumerator CoSetReward () {

		Singleton<LoadingManager>.Instance.DisplayLoading();

		var pointSections = GetEventSections();

		_listContainer.Clear();
		if (pointSections.Count > 0) {
			_listContainer.NoItemRootSetActive(false);
		}

		var defaultPosition = _listContainer.transform.localPosition;
		// Moves the list far off to the right while items are built, and puts it back after
		// Reposition.
		_listContainer.transform.localPosition = Vector3.right * 5000;

		System.GC.Collect();
		yield return null;

		List<ListItemParam> paramList = new List<ListItemParam>();
		int index = 0;
		foreach (var section in pointSections) {
			var sectionParam = new EventRewardListItem.EventRewardListItemParam(section.GetName());
			paramList.Add(sectionParam);

			var pointProductDatas = GetEventSectionProducts(section);
			foreach (var productData in pointProductDatas) {
				// The flag is true only when the section level is 0 or more and the player's level
				// is strictly above it. At level 5, a level-4 section is flagged, but a level-5
				// section is not.
				var param = new EventRewardListItem.EventRewardListItemParam(productData, OnShowItemDetail, section.GetPoint() >= 0 && GetLevel() > section.GetPoint());
				paramList.Add(param);

				index++;
				// index counts products. The coroutine yields after every 11th product, then
				// starts counting from 0 again, so long lists are spread over frames.
				if (10 < index) {
					yield return null;
					index = 0;
				}
			}
		}
		_listContainer.Set<EventRewardListItem>(paramList, false);
		SlideObject.slideDirection = SlideObject.SlideDirection.Left;
		_listContainer.table.hideInactive = true;
		_listContainer.Reposition(true, true, 0);
		yield return null;
		_listContainer.transform.localPosition = defaultPosition;
		_listContainer.StartSlide(10, false);

		Singleton<LoadingManager>.Instance.HideLoading ();
	}

	private void OnShowItemDetail( EventSectionProductBase productData ) {
		OpenProductDetailWindow(productData, null);
	}

	public override string GetHeader()
	{
		if (currentRival != null)
		{
			return string.Format(Localization.instance.Get("event_rival_reward_header"), currentRival.name);
		}
		return base.GetHeader();
	}

	protected override SceneRoot.FooterParam GetFooterParam() {
		var params_ = new List<object>();
		// GetNextRival returns null only when there are no rivals. With a single rival it returns
		// that same rival, so the button still appears.
		var nextRival = GetNextRival();
		if (nextRival != null) {
			var button = new Button.ButtonParams(null, OnChangeRivalInfo, SeId.Button, false, null, "btn_change_rival", _buttonAtlas);
			params_.Add(button);
		}
		return new FooterParam(CommonScene.FooterType.High, false, params_.ToArray());
	}

	private RivalData GetNextRival()
	{
		// The check on the next line never succeeds, because the property always builds a
		// dictionary.
		if (rivals == null) return null;
		var nextRival = _currentRival;

		if (nextRival != null)
		{
			bool isNext = false;
			var currentRival = nextRival;
			// Walks the dictionary in its enumeration order. With rivals A, B and C, current B
			// gives C. Current C finds no later entry, so nextRival stays C, equals the current
			// rival, is set to null, and falls back to A. A current rival that isn't in the
			// dictionary also ends at the first entry.
			foreach (var item in rivals)
			{
				var rival = item.Value;
				if (item.Key == currentRival.id)
				{
					isNext = true;
				}
				else if (isNext)
				{
					nextRival = rival;
					break;
				}
			}
			if (currentRival == nextRival)
			{
				nextRival = null;
			}
		}

		if (nextRival == null)
		{
			foreach (var item in rivals)
			{
				var rival = item.Value;
				nextRival = rival;
				break;
			}
		}

		return nextRival;
	}

	private void OnChangeRivalInfo()
	{
		SetOwnData();
		ClearList();
		SetReward();
	}

	public List<EventSectionBase> GetEventSections()
	{
		var incentives = MasterDataManager.rivalLevelIncentives;
		var sections = new List<EventSectionBase>();
		foreach (var incentive in incentives)
		{
			// Matches incentives by the current rival's minigame type and not by its id. It needs
			// currentRival to be set. Only the first incentive for each level becomes a section,
			// so every level appears once.
			if (incentive.eventId == eventId && incentive.rivalData.minigameType == currentRival.minigameType && incentive.rivalData.type == RivalData.Type.Normal)
			{
				if (sections.Exists(s => ((EventRivalRewardSection)s).incentive.level == incentive.level)) continue;
				var section = new EventRivalRewardSection();
				section.SetRivalLevelIncentiveData(incentive);
				sections.Add(section);
			}
		}
		return sections;
	}

	public List<EventSectionProductBase> GetEventSectionProducts(EventSectionBase sectionBase)
	{
		var incentives = MasterDataManager.rivalLevelIncentives;
		var section = (EventRivalRewardSection)sectionBase;
		var sections = new List<EventSectionProductBase>();
		foreach (var incentive in incentives)
		{
			// Collects every incentive of the event that has the same minigame type, a Normal
			// rival and the same level as the section. Each becomes one product row.
			if (incentive.eventId == eventId && incentive.rivalData.minigameType == currentRival.minigameType && section.incentive.level == incentive.level && incentive.rivalData.type == RivalData.Type.Normal)
			{
				var section_product = new EventRivalSectionProduct();
				section_product.SetRivalLevelIncentiveData(incentive);
				sections.Add(section_product);
			}
		}
		return sections;
	}
	 
	public override void OnGlobalNaviBack() {
		Singleton<SceneManager>.Instance.BackScene();
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.MyPage;
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

}

/*
 * Runs the practice step where the user picks facilities for the current practice. After the
 * asset-bundle atlas loads, it fetches practice detail from PracticeService, then SetFacilities
 * fills the list items from the service state and restores any saved selection. Each tap arrives
 * as a SelectInfo in OnFacilitySelectChange, which accepts a pick only if the facility is not
 * already picked, a free slot remains and the user's coin covers the running total; the coin shown
 * on the PracticeSelectScene is recomputed from the selection. The next and back buttons set
 * _nextScene and remove the scene, and OnFadeOutComplete opens the chosen scene.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using SmoothMoves;
using UnityEngine;

public class PracticeFacilityScene : CanFadeSceneRoot
{
	[SerializeField]
	private Fukidashi _kantokuFukidashi;

	[SerializeField]
	private PracticeFacilityListItem[] _facilityItems;

	[SerializeField]
	private UILabel _selectingNumber;

	[SerializeField]
	private GameObject _nextButton;

	[SerializeField]
	private EventCheerViewer _eventCheer;

	private PracticeFacilityScene.NextScene _nextScene;

	private PracticeLargeData _practiceData;

	private List<UserFacilityLargeData> _userFacilities;

	/// <summary>
	/// Holds the facilities picked so far; the coin spent is always derived from this list rather
	/// than stored.
	/// </summary>
	private List<UserFacilityLargeData> _selectedUserFacilityList;

	private PracticeSelectScene _practiceSelectScene;

	private bool _isExplanationOpen;

	public override bool triggerGC
	{
		get
		{
			return true;
		}
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file held four facility slots and wired the next button.
		if (_facilityItems.Length == 0) { _facilityItems = new PracticeFacilityListItem[4]; for (int i = 0; i < 4; i++) { _facilityItems[i] = Instantiate(Resources.Load<PracticeFacilityListItem>("PracticeFacilityListItem"), transform); _facilityItems[i].name = "_facilityItem" + i; } }
		// UIButtonMessage reaches the handler by its name on the target object, which is how the
		// private OnNextButtonClick gets called.
		UIButtonMessage next = _nextButton.AddComponent<UIButtonMessage>(); next.target = gameObject; next.functionName = "OnNextButtonClick";
		base.Awake();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Practice;
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_practice_detail");
	}

	public override void InitAsync(Action onComplete)
	{
		// Every path here and in InitAfterLoadAtlas ends in base.InitAsync, so onComplete still
		// runs after a failed load.
		base.LoadAssetBundleAtlas(delegate(bool success)
		{
			if (success)
			{
				this.InitAfterLoadAtlas(onComplete);
			}
			else
			{
				Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
				base.InitAsync(onComplete);
			}
		}, null);
	}

	private void InitAfterLoadAtlas(Action onComplete)
	{
		this._nextScene = PracticeFacilityScene.NextScene.None;
		this._selectedUserFacilityList = new List<UserFacilityLargeData>();
		this._kantokuFukidashi.gameObject.SetActive(false);
		// During a fade-in the next button and cheer stay hidden until OnFadeInComplete shows
		// them; without a fade the cheer is set up now.
		if (this._isUseFadeIn)
		{
			this._nextButton.gameObject.SetActive(false);
			this._eventCheer.gameObject.SetActive(false);
		}
		else
		{
			this.ShowEventCheer();
		}
		PracticeService practiceService = PracticeServiceGenerated.New();
		PracticeState state = practiceService.GetState();
		if (state.practice != null)
		{
			// Only a successful detail call reaches SetFacilities; on failure the items are not
			// set up and the selection stays the empty list made above.
			practiceService.Detail(state.practice.id, MyUserData.Instance.practicePlayer.id, delegate
			{
				this.SetFacilities();
				base.InitAsync(onComplete);
			}, delegate(Metadata meta)
			{
				base.InitAsync(onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError(meta);
			});
		}
		else
		{
			Debug.LogError("practice is null");
			base.InitAsync(onComplete);
		}
	}

	public override void StartScene()
	{
		this._practiceSelectScene = Singleton<SceneManager>.Instance.GetScene<PracticeSelectScene>();
		this._practiceSelectScene.SetBackButtonEvent(new PracticeSelectScene.OnBackButtonClick(this.OnBackButtonClick));
		// If detail loading failed the selection is still empty, so the coin shown is the user's
		// full coin.
		this._practiceSelectScene.SetCoin(this.CalcRemainingCoin());
		base.StartScene();
	}

	protected override void OnFadeInComplete()
	{
		// The balloon is emptied before it is activated so the description starts from blank when
		// Play writes it.
		this._kantokuFukidashi.text = string.Empty;
		this._kantokuFukidashi.gameObject.SetActive(true);
		string description = Localization.instance.Get("practice_list_facility_description");
		this._kantokuFukidashi.Play(description, string.Empty, 0.02f, false, Fukidashi.FukidashiColor.Brown);
		this._nextButton.gameObject.SetActive(true);
		this.ShowEventCheer();
		base.OnFadeInComplete();
	}

	private void ShowEventCheer()
	{
		PracticeState state = PracticeServiceGenerated.New().GetState();
		if (state.HasEventCheer(false))
		{
			this._eventCheer.Setup(state.teamEventCheer);
		}
		else
		{
			this._eventCheer.gameObject.SetActive(false);
		}
	}

	private void SetFacilities()
	{
		PracticeState state = PracticeServiceGenerated.New().GetState();
		this._practiceData = state.practice;
		this._userFacilities = state.userFacilities;
		// Saved ids are matched against the current user facilities, so ids with no matching
		// facility drop out and the state is rewritten with the ones kept; saved ids 5 and 9 with
		// facilities 5 and 7 leave only 5.
		if (state.selectedUserFacilityIds != null && state.selectedUserFacilityIds.Count > 0)
		{
			this._selectedUserFacilityList = new List<UserFacilityLargeData>();
			foreach (UserFacilityLargeData current in this._userFacilities)
			{
				if (state.selectedUserFacilityIds.Contains(current.id))
				{
					this._selectedUserFacilityList.Add(current);
				}
			}
			state.selectedUserFacilityIds = this.SelectedFacilityToIds();
		}
		else
		{
			state.selectedUserFacilityIds = new List<long>();
			this._selectedUserFacilityList = new List<UserFacilityLargeData>();
		}
		// There may be more slots than facilities; extra slots are switched to their unused look
		// and lose their collider.
		for (int i = 0; i < this._facilityItems.Length; i++)
		{
			if (i < this._userFacilities.Count)
			{
				UserFacilityLargeData userFacility = this._userFacilities[i];
				ListItemParam listItemParam = new ListItemParam(userFacility, new Action<object>(this.OnFacilitySelectChange), null);
				this._facilityItems[i].SetUp(listItemParam);
				bool isSelect = this._selectedUserFacilityList.FindIndex((UserFacilityLargeData m) => m.id == userFacility.id) != -1;
				this._facilityItems[i].Select(isSelect, false);
			}
			else
			{
				this._facilityItems[i].SetUse(false);
			}
		}
		this.ShowFacilityUseNum();
	}

	private void OnFacilitySelectChange(object obj)
	{
		PracticeFacilityListItem.SelectInfo selectInfo = (PracticeFacilityListItem.SelectInfo)obj;
		UserFacilityLargeData userFacility = selectInfo.userFacility;
		// isSelect is the state the item asks for, the opposite of its current one.
		if (selectInfo.isSelect)
		{
			bool used = this.UseFacility(userFacility);
			if (used)
			{
				Singleton<SoundManager>.Instance.PlaySE(SeId.GetCoinL, 0);
				selectInfo.listItem.Select(true, true);
				this.OpenExplanationBoard();
			}
			else
			{
				Singleton<SoundManager>.Instance.PlaySE(SeId.CantTap, 0);
			}
		}
		else
		{
			Singleton<SoundManager>.Instance.PlaySE(SeId.Cancel, 0);
			this.CancelFacility(userFacility);
			// The item is shown deselected even when nothing was removed from the selection.
			selectInfo.listItem.Select(false, true);
		}
	}

	private void PlayCoin(int coin)
	{
		this._practiceSelectScene.PlayCoin(coin);
	}

	/// <summary>
	/// The remaining coin is MyUserData.Instance.coin minus the necessaryCoin of each selected
	/// facility; with 1000 coin and picks costing 300 and 200 it is 500.
	/// </summary>
	private int CalcRemainingCoin()
	{
		return MyUserData.Instance.coin - this.CalcUsingCoin();
	}

	private int CalcUsingCoin()
	{
		int totalCoin = 0;
		foreach (UserFacilityLargeData current in this._selectedUserFacilityList)
		{
			totalCoin += current.GetFacilityEffect().necessaryCoin;
		}
		return totalCoin;
	}

	private void ShowFacilityUseNum()
	{
		int selectedCount = this._selectedUserFacilityList.Count;
		// The localized text is formatted with the selected count as argument 0 and
		// facilitySquareCount as argument 1.
		int slotCount = this._practiceData.facilitySquareCount;
		string text = Localization.instance.Get("practice_list_selecting_facility");
		this._selectingNumber.text = string.Format(text, selectedCount, slotCount);
	}

	private bool UseFacility(UserFacilityLargeData userFacility)
	{
		// Checks run in order: duplicate, no free slot, then coin; only the coin failure opens the
		// shortage dialog.
		bool alreadySelected = this._selectedUserFacilityList.FindIndex((UserFacilityLargeData m) => m.id == userFacility.id) != -1;
		if (alreadySelected)
		{
			Debug.LogError("Already Selected");
			return false;
		}
		if (this._practiceData.facilitySquareCount <= this._selectedUserFacilityList.Count)
		{
			return false;
		}
		int necessaryCoin = userFacility.GetFacilityEffect().necessaryCoin;
		long coin = (long)this.CalcRemainingCoin();
		// With 700 coin left and a facility needing 800 the result is -100, so nothing is added
		// and the dialog gets need 800 and now 700; exactly 0 left is still accepted.
		long coinAfterUse = coin - (long)necessaryCoin;
		if (0L <= coinAfterUse)
		{
			this._selectedUserFacilityList.Add(userFacility);
			this.PlayCoin(this.CalcRemainingCoin());
			this.ShowFacilityUseNum();
			return true;
		}
		Debug.Log("銀幣不足");
		this.PopupShortageCoinDialog((long)necessaryCoin, coin);
		return false;
	}

	private bool CancelFacility(UserFacilityLargeData userFacility)
	{
		// RemoveAll drops every entry with this id, and the coin and count refresh only when
		// something was taken out.
		bool anyRemoved = this._selectedUserFacilityList.RemoveAll((UserFacilityLargeData m) => m.id == userFacility.id) > 0;
		if (anyRemoved)
		{
			this.PlayCoin(this.CalcRemainingCoin());
			this.ShowFacilityUseNum();
		}
		return anyRemoved;
	}

	private void PopupShortageCoinDialog(long need, long now)
	{
		PurchaseLogic.Instance.OpenCoinShortageDialog(PurchaseLogic.PurchaseType.Facility, need, now, delegate
		{
			// The callback recomputes from MyUserData.Instance.coin, so a change to the user's
			// coin shows up in the display.
			this.PlayCoin(this.CalcRemainingCoin());
		}, SpriteNameUtil.ColorType.Default);
	}

	private void OnNextButtonClick()
	{
		if (this._practiceSelectScene != null)
		{
			// Clearing the back handler keeps the select scene from calling back into this scene
			// once it is being removed.
			this._practiceSelectScene.SetBackButtonEvent(null);
		}
		PracticeState state = PracticeServiceGenerated.New().GetState();
		// The picked ids are written back to the shared practice state before leaving; the back
		// button path does not do this.
		state.selectedUserFacilityIds = this.SelectedFacilityToIds();
		this._isUseFadeOut = true;
		this._nextScene = PracticeFacilityScene.NextScene.PairTrainingSelect;
		this.Remove(false);
	}

	public List<long> SelectedFacilityToIds()
	{
		List<long> list = new List<long>();
		foreach (UserFacilityLargeData current in this._selectedUserFacilityList)
		{
			list.Add(current.id);
		}
		return list;
	}

	public void OnBackButtonClick()
	{
		if (this._practiceSelectScene != null)
		{
			this._practiceSelectScene.SetBackButtonEvent(null);
		}
		// Going back shows the user's full coin again, dropping the cost of the current picks from
		// the display.
		this.PlayCoin(MyUserData.Instance.coin);
		this._isUseFadeOut = true;
		this._nextScene = PracticeFacilityScene.NextScene.PracticeList;
		this.Remove(false);
	}

	protected override void OnFadeOutComplete()
	{
		switch (this._nextScene)
		{
		case PracticeFacilityScene.NextScene.PairTrainingSelect:
			Singleton<SceneManager>.Instance.AddScene<PracticePairTrainingSelectScene>(null, null, false);
			break;
		case PracticeFacilityScene.NextScene.PracticeList:
		{
			PracticeListScene scene = Singleton<SceneManager>.Instance.GetScene<PracticeListScene>();
			PracticeListScene.SceneParam param = new PracticeListScene.SceneParam();
			// isResetList is true only when no PracticeListScene exists yet, so an existing list
			// keeps its contents.
			param.isResetList = (scene == null);
			Singleton<SceneManager>.Instance.AddScene<PracticeListScene>(null, param, false);
			break;
		}
		}
		// Resetting to None keeps a later fade-out from adding the same scene again.
		this._nextScene = PracticeFacilityScene.NextScene.None;
		base.OnFadeOutComplete();
	}

	public override void Format()
	{
		this._practiceSelectScene = null;
		base.Format();
	}

	private void OpenExplanationBoard()
	{
		// This class never clears the flag, so only the first successful pick in this object's
		// life checks whether the explanation was read.
		if (this._isExplanationOpen)
		{
			return;
		}
		this._isExplanationOpen = true;
		TutorialManager.Explanation explanation = TutorialManager.Explanation.PracticeFacility;
		bool hasRead = Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);
		if (!hasRead)
		{
			ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(explanation, null, 0.1f);
			ExplanationBoardScene.Open(param);
		}
	}

	private enum NextScene
	{
		None,
		PracticeList,
		PairTrainingSelect
	}
}

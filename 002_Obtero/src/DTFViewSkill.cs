/*
 * Runs the in-game footer panel where the player picks and fires an active skill. SlideIn takes a
 * pooled cutie avatar, fills the stamina gauge and the equipped-skill view, and moves the timeline
 * avatars off screen. It then loads playing info, or runs the first-game tutorial step instead,
 * and InitializeSkillView builds _dataList, hands it to the grid pager through CoUpdateList and
 * tweens the avatars and a speech balloon in. A tap opens a skill detail dialog, and confirming
 * runs OnClickUseSkill, then CoUseSkill, then CoPlaySkillEffect, which pause polling, call the
 * skill API, play the effect, refresh the items and replay timelines. _current (the selected item)
 * and isUpdateList (a rebuild guard) are shared across these steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Service;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.State;


public class DTFViewSkill : DTFooterViewBase 
{
	/// <summary>
	/// Selects which of the two panel roots is visible. ActiveSkill shows the selectable skill
	/// grid; EquipSkill shows the equipped-skill summary set up in _playerSkillView.
	/// </summary>
	public enum ShowView
	{
		ActiveSkill = 0,
		EquipSkill = 1,
	}

	public DTFGridPager gridPager 
	{
		get 
		{
			return _gridPager;
		}
	}
	
    [SerializeField]
	private DTFGridPager _gridPager;
    [SerializeField]
    private AnimationPrefab _gameDTSkillAnimationPrefab;
	
    [SerializeField]
    private GameObject _staminaSliderRoot;
    [SerializeField]
    private StaminaSlider _staminaSlider;
    [SerializeField]
    private DTBalloon _cutieMessage;
    /// <summary>
    /// Shown by InitializeSkillView only when _dataList ends up empty, and hidden again by
    /// Initialize.
    /// </summary>
    [SerializeField]
    private GameObject _noSkillRoot;
	[SerializeField]
	private GameObject _activeSkillRoot;
    
	[SerializeField]
    private UISprite _useSkillLabelBg;
	[SerializeField]
	private ShirinkWidthLabel _useSkillLabel;
	/// <summary>
	/// Shown only while UpdateHeaderLabel computes a remaining count above zero, and tinted with
	/// the same text color as the header.
	/// </summary>
	[SerializeField]
	private UILabel[] _skillCountLabels;
	[SerializeField]
	private UILabel _remainUseSkillCount;
	
	[SerializeField]
	private GameObject _equippedSkillRoot;
	[SerializeField]
	private PlayerSkillView _playerSkillView;
	
	/// <summary>
	/// Resting position the player avatar and cutie tween to. Its x matches
	/// _avatarInsertStartPosition, so the slide is purely vertical, from y -600 up to -95.
	/// </summary>
	private static readonly Vector3 _avatarPosition = new Vector3(105f, -95f, 0f);
	private static readonly Vector3 _avatarScale = new Vector3(1.5f, 1.5f, 1f);
	/// <summary>
	/// Off-screen start and exit point. InitializeSkillView tweens avatars from here to
	/// _avatarPosition, and SlideOut and CoUseSkill tween them back here.
	/// </summary>
	private static readonly Vector3 _avatarInsertStartPosition = new Vector3(105f, -600f, 0f);
	
	/// <summary>
	/// Sprite put on the footer switch button while the ActiveSkill view is shown; the other name
	/// is used for EquipSkill.
	/// </summary>
	private static readonly string _activeSpriteName = "btn_skill_normal";
	private static readonly string _equipSpriteName = "btn_skill_active";
	
	private ShowView _view;
	/// <summary>
	/// Every assignment reruns all side effects, even when the value is unchanged. The setter reads
	/// _dtFooter, so Initialize must have run before the first assignment.
	/// </summary>
	public ShowView view
	{
		get
		{
			return _view;
		}
		set
		{
			_view = value;
			
			// Exactly one of the two roots stays active after each assignment.
			_activeSkillRoot.SetActive(_view == ShowView.ActiveSkill);
			_equippedSkillRoot.SetActive(_view == ShowView.EquipSkill);
			
			UpdateHeaderLabel();
			
			_dtFooter.uiController.footerSwitchSkillSprite.spriteName = (_view == ShowView.ActiveSkill) ? _activeSpriteName : _equipSpriteName;
			_dtFooter.uiController.footerSwitchSkillSprite.MakePixelPerfect();
			
			
			if (_view == ShowView.ActiveSkill)
			{
				// Rebuilds the grid from whatever _dataList holds now. The callback is empty
				// because nothing follows the rebuild, and CoUpdateList waits if another rebuild
				// is still running.
				StartCoroutine(CoUpdateList(delegate { }));
			}
		}
	}

	/// <summary>
	/// Picks a localization key, background and text colors, and a remaining-skill count from the
	/// selected game. Example: lockedSkillCount 1 with 0 skills left gives a yellow background,
	/// black text and the full_locked key, hides the count labels and widens the label to 356.
	/// </summary>
	private void UpdateHeaderLabel()
	{
		string labelText = string.Empty;
		Color bgColor = Color.black;
		Color textColor = Color.white;
		int remainSkillCount = 0;
		
		if (_view == ShowView.ActiveSkill)
		{
            GameState state = GameServiceGenerated.New().GetState();
            GameState.GameDetailData detail = state.selectedGame;
			
            if (detail != null && detail.playingInfo != null)
            {
                if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
                {
                    // In the first-game tutorial the count is fixed rather than read from the
                    // server: 3, or 2 once the selected item's fixSprite is active. The result
                    // depends on _current at the time of the call.
                    remainSkillCount = (_current != null && _current.fixSprite.activeSelf) ? 2 : 3;
                }else
                {
                    remainSkillCount = detail.playingInfo.GetInvokableRemainSkillCount();
                }
                
				// With no locked skills the plain header and the black/white colors are used
				// whatever the count is.
				if (detail.playingInfo.lockedSkillCount == 0)
				{
					bgColor = Color.black;
					textColor = Color.white;
					labelText = "game_use_skill_header_active";
				}else
				{
					bgColor = Color.yellow;
					textColor = Color.black;
					
					if (remainSkillCount == 0)
					{
						labelText = "game_use_skill_header_active_full_locked";
					}else
					{
						labelText = "game_use_skill_header_active_locked";
					}
					
				}
            }else
            {
                // Without playing info remainSkillCount stays 0, so the count labels are hidden
                // and the wide label is used.
                labelText = "game_use_skill_header_active";
            }
		}else
		{
			labelText = "game_use_skill_header_normal";
		}
		
		// 266 leaves room beside the label for the count; 356 takes the full width when the count
		// is hidden.
		if (remainSkillCount > 0)
		{
			_remainUseSkillCount.text = remainSkillCount.ToString();
			_useSkillLabel.width = 266f;
		}else
		{
			_useSkillLabel.width = 356f;
		}
		
		_useSkillLabel.text = Localization.instance.Get(labelText);
		_useSkillLabel.label.color = textColor;
		foreach (UILabel label in _skillCountLabels)
		{
			label.gameObject.SetActive(remainSkillCount > 0);
			label.color = textColor;
		}
		
		if (_useSkillLabelBg != null)
		{
			_useSkillLabelBg.color = bgColor;
		}
	}

    /// <summary>
    /// Keyed by player id. It must be set through SetAvatarSetting before InitializeSkillView,
    /// SlideOut or CoPlaySkillEffect run, because each of them indexes it by the local player's id
    /// and a missing key throws.
    /// </summary>
    private Dictionary<long, PlayerAvatarAnimation> _avatarDictionary;
    public void SetAvatarSetting(
        UIAtlas atlas,
        Dictionary<long, PlayerAvatarAnimation> avatarDictionary
        )
    {
        _avatarDictionary = avatarDictionary;
    }
    
    /// <summary>
    /// Pooled cutie avatar. SlideIn creates it lazily and reuses it across slide-ins; it goes back
    /// to the pool in Format or when the SlideOut tween ends, and the field is then nulled so the
    /// next SlideIn takes a fresh one.
    /// </summary>
    private CutieAvatarAnimation _cutieAvatarInstance;

    // 処理

    public override void Awake()
    {
        base.Awake();
        // The skill animation, as the scene file filled it.
        _gameDTSkillAnimationPrefab.SetAnimationPrefab(Resources.Load<GameDTSkillAnimation>("GameDTSkillAnimation"));
        // The pager shows four skills a page, as the scene file filled it.
        _gridPager.Held(4, Resources.Load<DTFGridItemUseSkill>("DTFGridItemUseSkill"));
        // as the scene file wired
        WireTaps("OnClickCancel");
    }

    public override void Format()
    {
        base.Format();

        if (_cutieAvatarInstance != null)
        {
            // Goes back to the pool before Release is called and the field is cleared, so a later
            // SlideIn won't touch a pooled instance.
            PoolingManager.Instance.ReleasePoolingObject(_cutieAvatarInstance);
            _cutieAvatarInstance.Release();
            _cutieAvatarInstance = null;
        }
    }
	
	public override void Initialize(DTFooter dtFooter)
    {
		base.Initialize(dtFooter);

        // Clears any selection left from a previous use so the first tap on an item always opens
        // its dialog.
        DeselectItem();

        _noSkillRoot.SetActive(false);
    }

    /// <summary>
    /// Order matters: avatar and gauge setup, then view = ActiveSkill (which needs _dtFooter), then
    /// the timeline avatars screen out, and only after that playing info is loaded and
    /// InitializeSkillView finishes the slide. The callback is passed down until base.SlideIn runs
    /// inside InitializeSkillView.
    /// </summary>
    public override void SlideIn(DTFooterViewBase.DTFooterViewSetupCallback callback)
    {
        if (_cutieAvatarInstance == null)
        {
            _cutieAvatarInstance = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();

            CutieAvatarAnimationData data = new CutieAvatarAnimationData(MyUserData.Instance.GetCurrentCutieData());
            _cutieAvatarInstance.gameObject.SetActive(true);
            _cutieAvatarInstance.transform.parent = _dtFooter.avatarController.rightRoot.transform;
            _cutieAvatarInstance.transform.localScale = _avatarScale;
            // Starts below the panel; InitializeSkillView later tweens it up to _avatarPosition.
            _cutieAvatarInstance.transform.localPosition = _avatarInsertStartPosition;
            _cutieAvatarInstance.renderQueueAdjuster.targetWidget = _dtFooter.avatarContainer;
            _cutieAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
            _cutieAvatarInstance.SetUp(data);
            _cutieAvatarInstance.Play(CutieAvatarAnimation.AnimationName.Stand);
        }

        // Hidden right after setup and shown again only in InitializeSkillView's list callback, so
        // it can't appear before the grid is ready.
        _cutieAvatarInstance.gameObject.SetActive(false);
        _cutieMessage.gameObject.SetActive(false);
        _gameDTSkillAnimationPrefab.gameObject.SetActive(true);
        _dtFooter.uiController.footerSwitchSkillButton.gameObject.SetActive(true);

        // ゲージ
        _staminaSliderRoot.gameObject.SetActive(true);
        _staminaSlider.SetStamina(MyUserData.Instance.mainPlayer.stamina, MyUserData.Instance.mainPlayer.maxStamina);

        GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
        LeagueMinimumData leagueData = (detail.block != null) ? detail.block.league : null;

        if (leagueData == null)
        {
            leagueData = MyUserData.Instance.league;
        }

        PlayerLargeData player = MyUserData.Instance.mainPlayer;
        // Feeds the EquipSkill view from the main player's equipped items, skills, position,
        // stamina and league-sync ability, so it is already filled when the player toggles to it.
        _playerSkillView.SetUp(
            MyUserData.Instance.GetMyEquippedItemsData(UserGameItemLargeData.mainEquipItemPriority),
            player.playerSkills,
            player.fieldingPositionType,
            player.stamina,
            player.GetLeagueSyncAbility());
		
		// Triggers a first grid rebuild from the old _dataList; InitializeSkillView clears and
		// rebuilds the list again once playing info is available.
		view = ShowView.ActiveSkill;

        StartCoroutine(_dtFooter.avatarController.CoScreenOutAvatars(
            0.25f,
            delegate
            {
				// The tutorial path calls GamePlayingInfo on the tutorial service without a
				// callback and goes straight on; the wrapper only shields callback from being
				// null.
				if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
				{
					//チュートリアルの開始
					TutorialServiceGenerated.New().GamePlayingInfo();
					InitializeSkillView(
						delegate 
						{
							if (callback != null)
							{
								callback();
							}
						}
					);
				} else 
				{
					// On success InitializeSkillView continues the slide. On failure only the
					// error is handled, so callback and base.SlideIn are not reached from this
					// call.
					GameServiceGenerated.New().PlayingInfo(
					detail.data.id,
					delegate
					{
						InitializeSkillView(callback);
					},
					delegate(Metadata meta)
					{
						SystemMessageManager.Instance.HandleError(meta);
					}
					);
				}
				
            }
        ));
    }
    public void OnDTClickSwitchSkill()
    {
        // Flips between the two views; the view setter does the visible switching and any rebuild.
        ShowView sw = (view == ShowView.ActiveSkill) ? ShowView.EquipSkill : ShowView.ActiveSkill;
        this.view = sw;
    }

    /// <summary>
    /// Rebuilds _dataList from scratch, at most one entry per active skill id, then refreshes the
    /// header and grid. Only after the grid is set up does it call base.SlideIn and tween the
    /// player avatar and cutie into place.
    /// </summary>
    private void InitializeSkillView(DTFooterViewBase.DTFooterViewSetupCallback callback)
    {
        // PlayingInfo取得
        long myId = MyUserData.Instance.playerId;
        GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
        // Used only to decide each entry's gray-out flag.
        GamePlayerData myPlayerData = detail.GetGamePlayerData(myId);

        // ゲージ再描画
        _staminaSlider.SetStamina(MyUserData.Instance.mainPlayer.stamina, MyUserData.Instance.mainPlayer.maxStamina);

        // DataList構築
        _dataList.Clear();
		
		//チュートリアルの場合は用意するのはアクティブスキル一つだけ
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
			GameState state = GameServiceGenerated.New().GetState();
            SkillData data = MasterDataManager.GetSkillData(state.tutorialFirstGameInfoData.skillId);
			// Only an Active skill gets the tutorial entry. It is built with fixed values: item id
			// 0, always usable, never grayed out, Sunny weather.
			if (data != null && data.actionType == SkillActionType.Active)
			{
				DTFGridItemUseSkill.DTFGridItemUseSkillParam p = new DTFGridItemUseSkill.DTFGridItemUseSkillParam(
							detail.playingInfo,
                            GameState.GetPhase(detail.playEndInning),
							state.tutorialFirstGameInfoData.skillId,
							0,
							true,
							false,
							OnClickItem,
							OnClickUseSkill,
							null,
							WeatherAttribute.Sunny);
				// Placed first, so the duplicate check below skips any equipped item carrying the
				// same skill id.
				_dataList.Insert(0, p);
			}
		}
		
        
        List<int> enabledSkills = MyUserData.Instance.mainPlayer.enabledSkill;
        List<UserGameItemLargeData> equippedItemData = MyUserData.Instance.GetMyAllEquippedItemsDataList(true);
        // Each equipped item adds an entry only if its active skill id is not already listed, is
        // in the player's enabledSkill list and is an Active skill. Example: two items both
        // carrying skill 12 give one entry, built from the first item.
        foreach (UserGameItemLargeData item in equippedItemData)
        {
            // 既に追加済みのスキルならば無視
            int index = _dataList.FindIndex(m => m.skillId == item.activeSkillId);
            // Later items with an id already in the list are skipped, so the first item found for
            // an id supplies userGameItemId and weather.
            if (index != -1)
            {
                continue;
            }

            // アイテムで設定しているスキルが、スキルブックに登録済みであるか
            int settedSkillIndex = enabledSkills.FindIndex(m => m == item.activeSkillId);
            // An item whose activeSkillId is null matches nothing here and is skipped.
            if (settedSkillIndex != -1)
            {
                SkillData data = MasterDataManager.GetSkillData((int)item.activeSkillId);
                if (data.actionType == SkillActionType.Active)
                {
					// Both flags are fully recomputed by GetIsWorkAndGrayoutSkill; the starting
					// values only satisfy ref's definite-assignment rule.
					bool isWorkingSkill = detail.playingInfo.GetInvokableRemainSkillCount() > 0;
					bool isGrayout = false;
					GetIsWorkAndGrayoutSkill(
						ref isWorkingSkill,
						ref isGrayout,
						data,
						detail.playingInfo,
						myPlayerData);
					
                    DTFGridItemUseSkill.DTFGridItemUseSkillParam p = new DTFGridItemUseSkill.DTFGridItemUseSkillParam(
                        detail.playingInfo,
                        GameState.GetPhase(detail.playEndInning),
                        item.activeSkillId.GetValueOrDefault(),
                        item.id,
                        isWorkingSkill,
                        isGrayout,
                        OnClickItem,
                        OnClickUseSkill,
                        null,
                        item.gameItem.itemWeatherAttribute);

                    _dataList.Add(p);
                }
            }
        }

        _noSkillRoot.gameObject.SetActive(_dataList.Count <= 0);

        UpdateHeaderLabel();

        // リストを更新
        StartCoroutine(CoUpdateList(delegate
        {
            // base.SlideIn runs only once the pager has finished setting up, so the slide never
            // shows a half-built grid.
            base.SlideIn(callback);

            // アニメ変更
            PlayerAvatarAnimation myAnimation = _avatarDictionary[myId];
            // Stand when playing info exists and no skill is locked; Tired otherwise, including
            // when playingInfo is null.
            bool isFine = detail.playingInfo != null && detail.playingInfo.lockedSkillCount == 0;
            if (isFine)
            {
                myAnimation.Play(PlayerAvatarAnimation.AnimationName.Stand);
            }else
            {
                myAnimation.Play(PlayerAvatarAnimation.AnimationName.Tired);
            }
            myAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
            // Resets to the off-screen start before each tween so the entry animation always
            // slides up from the same point.
            myAnimation.transform.localPosition = _avatarInsertStartPosition;

            // アニメと同時にキューティーもパタパタアニメする
            _dtFooter.avatarController.TweenToAvatarSetting(
                null,
                true,
                myAnimation.transform,
                0.2f,
                _avatarPosition,
                _avatarScale,
                EaseType.EaseOutBack,
                EaseType.EaseInOutCubic);

            // スキル画面スタンバイメッセージ
            _cutieAvatarInstance.gameObject.SetActive(true);
            _cutieAvatarInstance.Play(CutieAvatarAnimation.AnimationName.Stand);
            // The balloon is set up and popped only in this tween's completion delegate, once the
            // cutie has reached _avatarPosition.
            _dtFooter.avatarController.TweenToAvatarSetting(
                delegate
                {
                    CutieSerifData cutieSerifData = MyUserData.Instance.GetCutieSerifData(
                        "game_skill_message",
                        MyUserData.Instance.GetCurrentCutieData().id);

                    // For an interleague showcase the balloon is placed at the negated local
                    // position of viewsRoot, as CoPlaySkillEffect does for the skill animation;
                    // otherwise it sits at the origin.
                    if (detail.isInterleagueShowcase)
                    {
                        _cutieMessage.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1f;
                    }
                    else
                    {
                        _cutieMessage.transform.localPosition = Vector3.zero;
                    }

                    // A missing serif record gives an empty balloon instead of a null text.
                    _cutieMessage.SetUp(cutieSerifData != null ? cutieSerifData.serif : string.Empty);
                    _cutieMessage.gameObject.SetActive(true);
                    _cutieMessage.PopUp(0.1f);
                },
                false,
                _cutieAvatarInstance.transform,
                0.2f,
                _avatarPosition,
                _avatarScale,
                EaseType.EaseOutBack,
                EaseType.EaseInOutCubic);
        }));
    }

    // 処理

    private List<DTFGridItemUseSkill.DTFGridItemUseSkillParam> _dataList = new List<DTFGridItemUseSkill.DTFGridItemUseSkillParam>();
    /// <summary>
    /// True from the start of a grid rebuild until the pager reports completion. It keeps
    /// CoUpdateList runs from overlapping, since the view setter and InitializeSkillView can both
    /// start one.
    /// </summary>
    private bool isUpdateList = false;
    /// <summary>
    /// Waits a frame at a time while another rebuild is running, then copies _dataList into a
    /// base-typed list and hands it to the pager. The flag is cleared only inside the pager's
    /// completion delegate.
    /// </summary>
    private IEnumerator CoUpdateList(DTFooterViewBase.DTFooterViewSetupCallback callback)
    {
        while (isUpdateList)
        {
            yield return 0;
        }

        isUpdateList = true;

        // The copy is needed because a List of the derived parameter type can't be passed where a
        // List of GridItemParam is expected.
        List<DTFGridItemBase.GridItemParam> items = new List<DTFGridItemBase.GridItemParam>();
        foreach (DTFGridItemUseSkill.DTFGridItemUseSkillParam data in _dataList) 
        {
            items.Add(data);
        }
		
		_gridPager.Setup(
			delegate {
				// callback runs before the flag is cleared, so a rebuild started from inside it
				// waits one frame and then proceeds.
				if (callback != null)
				{
					callback();
				}

				isUpdateList = false;
			},
			items
		);
    }

    /// <summary>
    /// Hides the switch button and skill animation, slides the cutie down and returns it to the
    /// pool, then slides the player avatar down. Only after that tween completes does it call
    /// base.SlideOut and reset the timeline avatars, so callback fires after about 0.2 s.
    /// </summary>
    public override void SlideOut(DTFooterViewBase.DTFooterViewSetupCallback callback)
    {
        _dtFooter.uiController.footerSwitchSkillButton.gameObject.SetActive(false);
        _gameDTSkillAnimationPrefab.gameObject.SetActive(false);

        if (_cutieAvatarInstance != null)
        {
            _cutieMessage.gameObject.SetActive(false);
            // The pool release happens when the tween ends; the instance stays assigned until
            // then.
            _dtFooter.avatarController.TweenToAvatarSetting(
                delegate 
                {
                    PoolingManager.Instance.ReleasePoolingObject(_cutieAvatarInstance);
                    _cutieAvatarInstance.Release();
                    _cutieAvatarInstance = null;
                },
                false,
                _cutieAvatarInstance.transform,
                0.2f,
                _avatarInsertStartPosition,
                _avatarScale,
                EaseType.EaseInBack,
                EaseType.EaseInOutCubic);
        }

        PlayerAvatarAnimation myAnimation = _avatarDictionary[MyUserData.Instance.mainPlayer.id];
        _dtFooter.avatarController.TweenToAvatarSetting(
            delegate 
            {
                // Runs at the end of the avatar tween, putting the timeline avatars back over 0.25
                // s after the footer has slid out.
                base.SlideOut(callback);
                StartCoroutine(
                    _dtFooter.avatarController.CoResetTimelineAvatarPosition(0f,
                        0.25f,
                        delegate
                        {
                        },
                        true));
            },
            true,
            myAnimation.transform,
            0.2f,
            _avatarInsertStartPosition,
            _avatarScale,
            EaseType.EaseInBack,
            EaseType.EaseInOutCubic);

        // The selection is cleared at once, before any tween finishes, so a delayed CoUseSkill
        // continuation finds _current null and cancels.
        DeselectItem();
    }

    /// <summary>
    /// Selected grid item. CoClickItem and CoUseSkill set it; the dialog cancel, SlideOut and the
    /// end of CoPlaySkillEffect clear it. CoUseSkill's delayed step checks it to detect
    /// cancellation, and UpdateHeaderLabel reads it during the tutorial.
    /// </summary>
    private DTFGridItemUseSkill _current;
    /// <summary>
    /// Only clears the reference; nothing visible changes here.
    /// </summary>
    public void DeselectItem()
    {
        _current = null;
    }
	
	public void OnClickItem(DTFGridItemUseSkill item)
	{
		GameDTRoot dtRoot = this._dtFooter.dtRoot;
		// Taps are ignored while the game root is missing or inGameProgress is set.
		if (dtRoot == null || dtRoot.inGameProgress)
		{
			return;
		}
		
		DTFGridItemUseSkill gridUseSkill = item;
		StartCoroutine(CoClickItem(
			gridUseSkill
		));
	}

    /// <summary>
    /// Opens the skill detail dialog for the tapped item. The coroutine never yields a value, so
    /// all of it runs inside StartCoroutine's first step. Tapping the item that is already selected
    /// does nothing until the selection is cleared.
    /// </summary>
    private IEnumerator CoClickItem(DTFGridItemUseSkill gridUseSkill)
    {
        if (_current == gridUseSkill)
        {
            yield break;
        }

        if (_current != null)
        {
            DeselectItem();
        }
        _current = gridUseSkill;

        if (_current != null)
        {
            // データ
            GameState state = GameServiceGenerated.New().GetState();
            GameState.GameDetailData detail = state.selectedGame;
            SkillData data = MasterDataManager.GetSkillData(_current.param.skillId);
            long myId = MyUserData.Instance.playerId;
            GamePlayerData playerData = detail.GetGamePlayerData(myId);

            // The dialog's phase comes from the current inning; the first-game tutorial forces the
            // phase of inning 8 instead.
            int phaseValue = GameState.GetPhase(detail.data.currentInning);

            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
            {
                phaseValue = GameState.GetPhase(8);
            }

            // The first delegate handed to AddScene adjusts the dialog for the first-game
            // tutorial. The Param's cancel delegate clears the selection, and its execute delegate
            // uses the captured gridUseSkill rather than _current.
            SceneManager.Instance.AddScene<SkillDetailDialogWindow>(
                delegate
                {
                    if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
                    {
						SkillDetailDialogWindow window = SceneManager.Instance.GetScene<SkillDetailDialogWindow>();
						if (window != null) 
						{
							//とりあえずここでキャンセルボタンを止める（次のシーン（チュートリアルセリフ）から止める）
							window.closeButton.GetComponent<Collider>().enabled = false;
							// Both dialog buttons start disabled in the tutorial so input can't
							// slip through before the scripted dialogue takes over.
							window.executeButton.GetComponent<Collider>().enabled = false;
						}
                        FirstTutorialState tState = TutorialServiceGenerated.New().GetFirstTutorialState();
                        // First visit: shields the screen, plays one talk scene, then spotlights
                        // and re-enables the dialog's execute button. On later visits only the
                        // close button's collider is turned back on.
                        if (!tState.usedSkillPhaseTwo)
                        {
                            ShieldManager.Instance.DisplayWindowShield();

                            CharacterStoryMaker storyMaker = new CharacterStoryMaker(
                                                                201,
                                                                CharacterType.Cutie,
                                                                CharacterStanding.Left);

                            storyMaker.NewStoryData();
                            storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill"), CharacterExpression.Normal);

                            // A one-step Task: the talk scene opens and the step finishes when the
                            // scene closes, which triggers OnFinish.
                            Task<object> task = new Task<object>();
                            task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
                            {
                                TalkLargeScene.Open(
                                    storyMaker.GetStoryData(),
                                    delegate
                                    {
                                        callbacks.onFinish(Metadata.CreateSuccess());
                                    },
                                    null,
                                    TalkSceneBase.CloseType.Auto,
                                    true,
                                    null,
                                    31);
                            });
                            task.OnFinish(
                                delegate
                                {
                                    ShieldManager.Instance.HideClearShield();

									if (window != null) 
									{
										// The execute button is tagged so the spotlight can find
										// it; both colliders come back on only after that.
										window.executeButton.gameObject.tag = TutorialManager.TagName.TutorialGameUseSkill.ToString();
			                            _dtFooter.SpotlightTarget(TutorialManager.TagName.TutorialGameUseSkill, window.executeButton.transform);
										window.closeButton.GetComponent<Collider>().enabled = true;
										window.executeButton.GetComponent<Collider>().enabled = true;
									} else 
									{
										//連続使用禁止チュートリアルの時用
										OnClickUseSkill(gridUseSkill);
									}
                                });

                            // Order: spotlight off, window shield swapped for the clear shield,
                            // then a 1.5 s wait before the talk starts. The clear shield blocks
                            // input during the wait and is removed in OnFinish.
                            _dtFooter.TurnoffSpotlight();

                            ShieldManager.Instance.HideWindowShield();
                            ShieldManager.Instance.DisplayClearShield();

                            StartCoroutine(CoWaitForSeconds(
                                1.5f,
                                delegate
                                {
                                    task.Start();
                                }
                                ));
                        }
                        else
                        {
							if (window != null) 
							{
								//それ以降の再開時は特にメッセージは出ないのでここで
								window.closeButton.GetComponent<Collider>().enabled = true;
							}
							
                            return;
                        }
                    }
                },
                new SkillDetailDialogWindow.Param(
                    MyUserData.Instance.mainPlayer.fieldingPositionType,
                    MyUserData.Instance.mainPlayer.GetLeagueSyncAbility(),
                    data,
                    true,
                    MyUserData.Instance.mainPlayer.stamina,
                    delegate { if (_current != null) { DeselectItem(); } },
                    true,
                    delegate { OnClickUseSkill(gridUseSkill); },
                    phaseValue,
                    detail.playingInfo,
                    playerData,
					_current.param.weatherAttribute,
                    true
                    ),
                false);
        }
    }

    /// <summary>
    /// Waits the given number of seconds in scaled time, then runs callback if one was given.
    /// </summary>
    private IEnumerator CoWaitForSeconds(float second, System.Action callback)
    {
        yield return new WaitForSeconds(second);

        if (callback != null)
        {
            callback();
        }
    }
	
    public void OnClickUseSkill(DTFGridItemUseSkill item)
    {
		GameDTRoot dtRoot = this._dtFooter.dtRoot;
		if (dtRoot == null || dtRoot.inGameProgress)
		{
			return;
		}
		
		// A grayed-out skill can't be used. The dialog's message depends on whether the skill's
		// playerType is Bench, and no API call is made.
		if (item.param.isGrayout)
		{
			SkillData data = MasterDataManager.GetSkillData(item.param.skillId);
			string errorMessage = string.Empty;
            if (data.playerType == SkillPlayerType.Bench)
            {
                errorMessage = Localization.instance.Get("game_skill_use_error_bench");
            }else
            {
                errorMessage = Localization.instance.Get("game_skill_use_error_member");
            }
			
			SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("game_skill_use_title"),		
					errorMessage,		
					SystemMessageManager.DialogButtonType.Ok,		
					null,		
					SeId.Button
				);
            return;
		}
		
		StartCoroutine(CoUseSkill(
			item
		));
	}

    /// <summary>
    /// Shows the clear shield first. Every exit path hides it again, either directly or at the end
    /// of CoPlaySkillEffect. The tutorial uses local tutorial-service calls; the normal path pauses
    /// polling, waits for pending timelines and calls the SetSkill API.
    /// </summary>
    private IEnumerator CoUseSkill(DTFGridItemUseSkill gridUseSkill)
    {
        ShieldManager.Instance.DisplayClearShield();

        if (_current != null)
        {
            DeselectItem();
        }
        _current = gridUseSkill;

        // キューティー
        if (_cutieAvatarInstance != null)
        {
            _cutieMessage.gameObject.SetActive(false);
            // The cutie slides down over 0.3 s and only its bone animation is released; the pooled
            // instance itself stays until SlideOut or Format.
            _dtFooter.avatarController.TweenToAvatarSetting(
                delegate
                {
                    _cutieAvatarInstance.ReleaseBoneAnimation();
                },
                false,
                _cutieAvatarInstance.transform,
                0.3f,
                _avatarInsertStartPosition,
                _avatarScale,
                EaseType.EaseInBack,
                EaseType.EaseInOutCubic);
        }
		GameState state = GameServiceGenerated.New().GetState();
        GameState.GameDetailData detail = state.selectedGame;

        // チュートリアルのスキル使用ならば
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
            FirstTutorialState tState = TutorialServiceGenerated.New().GetFirstTutorialState();
            // First tutorial use: the spotlight is turned off, a checkpoint is passed, and only
            // then is the skill applied and the effect played. Later tutorial uses skip the
            // checkpoint and mark usedSkillPhaseFour.
            if (!tState.usedSkillPhaseTwo)
            {
                _dtFooter.TurnoffSpotlight(delegate
                {
                    TutorialServiceGenerated.New().PassCheckPointUser(
                        TutorialService.CheckPoint.GameSkill,
                        delegate
                        {
                            GameSetSkillResponse content = TutorialServiceGenerated.New().GameSetSkill();
							
							//スキルを使った後にAPIにプレイ記録情報を投げる
							TutorialServiceGenerated.New().GameDTUpdateSkill( );
							
							// Timelines are collected from playStartInning on and passed whole to
							// the effect coroutine.
							List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline = detail.GetTimelineNewlyArrived(detail.playStartInning);
                    
							StartCoroutine(
								CoPlaySkillEffect(newlyArrivedTimeline,
								content)
							);
                        },
                        delegate(Metadata metadata)
                        {
                            ShieldManager.Instance.HideClearShield();
                            SystemMessageManager.Instance.HandleError(metadata);
                        });
                });
            }
            else
            {
                // 演出
                GameSetSkillResponse content = TutorialServiceGenerated.New().GameSetSkill();
                TutorialServiceGenerated.New().GameDTUpdateSkill();
                List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline = detail.GetTimelineNewlyArrived(detail.playStartInning);
                StartCoroutine(
                    CoPlaySkillEffect(newlyArrivedTimeline,
                    content)
                    );

                // Set right after the effect coroutine starts, without waiting for it to finish.
                tState.usedSkillPhaseFour = true;
            }
            yield break;
        }

        if (detail != null)
        {
            GameDTRoot dtRoot = this._dtFooter.dtRoot;
            // Without a game root the failure is reported and the method stops; polling has not
            // been paused yet at this point.
            if (dtRoot == null)
            {
				ShieldManager.Instance.HideClearShield();
                long myId = MyUserData.Instance.id;
                ErrorServiceGenerated.New().Report(
                "null_reference_dtRoot",
                null,
                "dtRoot is null in DTFViewSkill",
                null,
                null,
                myId,
                delegate { },
                delegate(Metadata metadata) { });
                yield break;
            }
			
			//ポーリングを未使用に
            dtRoot.isCountTimer = false;
            dtRoot.pollingTimer = state.pollingTimeInterval;
			
			
            // 先に出てないタイムラインを処理
            StartCoroutine(dtRoot.WaitTimelineUpdating(delegate
                {
                    // ダウンロードに時間がかかってシーン変わってた
                    if (dtRoot == null || dtRoot.inGameProgress || _current == null)
                    {
						// Cancels when the root is gone, the game is progressing, or the selection
						// was cleared while pending timelines were waiting, for example by
						// SlideOut or the dialog's cancel.
						ShieldManager.Instance.HideClearShield();
                        dtRoot.isCountTimer = true;
                        return;
                    }

                    // API
                    GameServiceGenerated.New().SetSkill(
                        _current.param.skillId,
                        _dtFooter.dtRoot.apiLastGetSeqNumber,
						_current.param.userGameItemId,
                        detail.gameId,
                        detail.nextInning,
                        delegate(GameSetSkillResponse content)
                        {
                            // APIのディレイを埋めてから演出再生
                            dtRoot.AddNewlyArrivedTimelineTasks(
                                content.skillSeqNumber,
                                delegate(List<TimelineListItem.TimelineListItemParam> remainTimeline)
                                {
                                    // Timelines up to skillSeqNumber are queued by dtRoot first;
                                    // only the remainder reaches CoPlaySkillEffect, which plays
                                    // the skill's own entry before the rest.
                                    StartCoroutine(
                                        CoPlaySkillEffect(remainTimeline,
                                        content)
                                        );
                                }
                                );
                        },
                        delegate(Metadata meta)
                        {
                            // On API failure polling resumes and the shield lifts before the error
                            // is shown.
                            dtRoot.isCountTimer = true;
							ShieldManager.Instance.HideClearShield();
                            SystemMessageManager.Instance.HandleError(meta);
                        });
                }));

            yield break;
        }

		// Reached only when no game is selected: the shield is lifted and a not-found dialog
		// opens.
		ShieldManager.Instance.HideClearShield();
		
        SystemMessageManager.Instance.OpenDialog(
            Localization.instance.Get("game_detail_error_game_not_found_title"),
            Localization.instance.Get("game_detail_error_game_not_found_message"),
            SystemMessageManager.DialogButtonType.Ok,
            null,
            SeId.Button);
    }

    /// <summary>
    /// Plays the skill animation while the player avatar is hidden, then refreshes the grid params,
    /// header and stamina. It plays the skill's own timeline entry and waits for it, hands the
    /// other entries to dtRoot and lifts the shield. It ends by either running the tutorial
    /// epilogue or resuming polling.
    /// </summary>
    public IEnumerator CoPlaySkillEffect(
        List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline,
        GameSetSkillResponse content
        )
    {
        // スキル演出再生
        GameDTSkillAnimation skillAnimation = _gameDTSkillAnimationPrefab.animation as GameDTSkillAnimation;

        GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
        if (detail.isInterleagueShowcase)
        {
            // Same placement rule as the cutie balloon in InitializeSkillView.
            skillAnimation.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1f;
        }
        else
        {
            skillAnimation.transform.localPosition = Vector3.zero;
        }

        long myId = MyUserData.Instance.playerId;
        PlayerAvatarAnimation myAnimation = _avatarDictionary[myId];
        myAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;

        // Same Stand/Tired rule as InitializeSkillView, applied before the avatar's data is given
        // to the skill animation.
        bool isFine = detail.playingInfo != null && detail.playingInfo.lockedSkillCount == 0;
        if (isFine)
        {
            myAnimation.Play(PlayerAvatarAnimation.AnimationName.Stand);
        }else
        {
            myAnimation.Play(PlayerAvatarAnimation.AnimationName.Tired);
        }
		
		// Finds the timeline entry for the skill just used. The extra attribute-match effect plays
		// only when that entry exists, a game is in session, and both share the same
		// weatherAttribute.
		GameTimelineLargeData timeLineData = content.gameTimelines.FirstOrDefault((GameTimelineLargeData item) => {
			return item.seqNumber == content.skillSeqNumber;
		});
		
		GameData game = GameServiceGenerated.New().GetState().GetInSessionGameCheckTime();
		bool isMatchAttribute = false;
		if (timeLineData != null && game != null && timeLineData.weatherAttribute == game.weatherAttribute)
		{
			isMatchAttribute = true;
		}
		
		
        skillAnimation.showSkillAttributeMatchEffect = isMatchAttribute;
        skillAnimation.Setup(myAnimation.data);

        // 演出再生中はアバター等を一時的に透明にしておく
        Vector3 originScale = myAnimation.gameObject.transform.localScale;
        // Scale zero hides the avatar during the animation; the original scale is kept so it can
        // be restored after the items refresh.
        myAnimation.gameObject.transform.localScale = Vector3.zero;
        skillAnimation.gameObject.SetActive(true);

        // The animation's completion callback clears this flag, and the loop checks it once per
        // frame.
        bool isPlaying = true;
        skillAnimation.Play(
            delegate
            {
                isPlaying = false;
            });

        while (isPlaying)
        {
            yield return 0;
        }

        skillAnimation.gameObject.SetActive(false);

        GamePlayerData playerData = detail.GetGamePlayerData(myId);
        // Each grid param gets the detail's playingInfo reference before UpdateItems recomputes
        // its flags.
        MyUserData.Instance.MergePlayingInfo(detail.playingInfo);
        foreach (DTFGridItemBase.GridItemParam p in _gridPager.dataList)
        {
            DTFGridItemUseSkill.DTFGridItemUseSkillParam param = p as DTFGridItemUseSkill.DTFGridItemUseSkillParam;
            if (p == null || param == null || playerData == null)
                continue;
			
            param.playingInfo = detail.playingInfo;
        }
        // Header refresh follows UpdateItems so the remaining count reflects the skill just used.
        UpdateItems();
        UpdateHeaderLabel();

        myAnimation.gameObject.transform.localScale = originScale;

        // The timeline list gets the whole batch first; the entry for the skill is then run
        // separately below.
        _dtFooter.listController.AddTimelines(newlyArrivedTimeline, true);

        DeselectItem();

        if (newlyArrivedTimeline.Count > 0)
        {
            // 今使ったスキルのタイムラインだけ先に流す
            TimelineListItem.TimelineListItemParam targetParam = null;
            foreach (TimelineListItem.TimelineListItemParam param in newlyArrivedTimeline)
            {
                if (content != null && param.seqNumber == content.skillSeqNumber)
                {
                    targetParam = param;
                    isPlaying = true;
                    DTListController.TimelineCallback cb = null;
                    // cb is declared null first so the handler can refer to itself and unsubscribe
                    // after it fires once.
                    cb = delegate
                    {
                        _dtFooter.listController.timelineComplete -= cb;
                        isPlaying = false;
                    };
                    _dtFooter.listController.timelineComplete += cb;
                    // Waits one frame after subscribing before queuing the entry.
                    yield return 0;
                    _dtFooter.listController.AddTimelineTask(
                        param,
                        1f, true);
                    while (isPlaying)
                    {
                        yield return 0;
                    }
                    // Only the first entry with the skill's sequence number is played here.
                    break;
                }
            }
            if (targetParam != null)
            {
                // The played entry is removed so dtRoot doesn't queue it a second time.
                newlyArrivedTimeline.Remove(targetParam);
            }
        }
        _dtFooter.dtRoot.AddNewlyArrivedTimelineTasks(newlyArrivedTimeline);
		ShieldManager.Instance.HideClearShield();

		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
			FirstTutorialState tState = TutorialServiceGenerated.New().GetFirstTutorialState();
            // First tutorial use: three talk scenes play in order, the first two closed by their
            // buttons. After them the selected game is rewritten to a waiting inning 6 with fixed
            // tutorial stamina values and the view switches to Summary. The early yield break
            // skips the polling restore at the end.
            if (!tState.usedSkillPhaseTwo)
            {
                CharacterStoryMaker storyMaker = new CharacterStoryMaker(
                                        201,
                                        CharacterType.Cutie,
                                        CharacterStanding.Left);

                // The window shield stays up across all three scenes and is hidden in OnFinish.
                ShieldManager.Instance.DisplayWindowShield();

				Task<object> task = new Task<object>();
				task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
				{
					storyMaker.NewStoryData();
	                storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_after"), CharacterExpression.Normal);
	                StoryData story = storyMaker.GetStoryData();

	                Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(
	                                                            Localization.instance.Get("tut_button_first_game_skill_use_after"),
	                                                            null,
	                                                            delegate
	                                                            {
	                                                                callbacks.onFinish(Metadata.CreateSuccess());
	                                                            },
	                                                            SeId.Button,
	                                                            false);
	                TalkLargeScene.Open(
	                    story,
	                    null,
	                    null,
	                    TalkSceneBase.CloseType.Manual,
	                    true,
	                    buttonParam);
				});
				
				task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
				{
					storyMaker.NewStoryData();
	                storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_1"), CharacterExpression.Normal);
					storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_2"), CharacterExpression.Normal);
					
	                StoryData story = storyMaker.GetStoryData();

	                Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(
	                                                            Localization.instance.Get("tut_button_first_game_skill_use_info"),
	                                                            null,
	                                                            delegate
	                                                            {
	                                                                callbacks.onFinish(Metadata.CreateSuccess());
	                                                            },
	                                                            SeId.Button,
	                                                            false);
	                TalkLargeScene.Open(
	                    story,
	                    null,
	                    null,
	                    TalkSceneBase.CloseType.Manual,
	                    true,
	                    buttonParam);
				});
				
				task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
				{
	                storyMaker.NewStoryData();
	                storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_epilogue_1"), CharacterExpression.Normal);
					storyMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_epilogue_2"), CharacterExpression.Joy);
					
	                StoryData story = storyMaker.GetStoryData();

	                Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(
	                                                            Localization.instance.Get("tut_button_first_game_pre_start_first_game"),
	                                                            null,
	                                                            delegate
	                                                            {
	                                                                callbacks.onFinish(Metadata.CreateSuccess());
	                                                            },
	                                                            SeId.Button,
	                                                            false);
	                TalkLargeScene.Open(
	                    story,
	                    null,
	                    null,
	                    TalkSceneBase.CloseType.Auto,
	                    true,
	                    buttonParam);
				});
				
				task.OnFinish(
                    delegate
                    {
                        // Marks the first tutorial use as done, so later dialog opens and skill
                        // uses take the non-first branches.
                        tState.usedSkillPhaseTwo = true;
                        ShieldManager.Instance.HideWindowShield();

                        GameState state = GameServiceGenerated.New().GetState();
                        state.selectedGame.data.status = GameMinimumData.GameStatus.WaitingInning;
                        state.selectedGame.data.currentInning = 6;
                        state.selectedGame.playStartInning = 6;
                        state.selectedGame.playEndInning = 6;
                        TutorialServiceGenerated.New().SetTutorialGameMembersStamina(
                            state.selectedGame.identityGameInningType,
                            defaultStamina: 160,
                            starting1: 100,
                            starting2: 110,
                            bench: 7);
                        _dtFooter.dtRoot.mainScene.ChangeView(GameMainScene.SceneView.Summary);
                    });
					
					task.Start();
                yield break;
            }
        }

        // Polling resumes once the effect and timeline playback are done.
        _dtFooter.dtRoot.isCountTimer = true;
    }

    #region Updating

    /// <summary>
    /// Merges the server's copy of the local player into the main player, recomputes each grid
    /// param's flags, redraws the visible items and updates the stamina gauge.
    /// </summary>
    public void UpdateItems()
    {
        GameState state = GameServiceGenerated.New().GetState();
        GameState.GameDetailData detail = state.selectedGame;
        GamePlayerData playerData = detail.GetGamePlayerData(MyUserData.Instance.playerId);

        // プレイヤーのクオリティ(持ち越し)は更新
        if (MyUserData.Instance.playerId == playerData.playerId)
        {
            MyUserData.Instance.mainPlayer.Merge(playerData.player);
        }

        foreach (DTFGridItemBase.GridItemParam p in _gridPager.dataList)
        {
            DTFGridItemUseSkill.DTFGridItemUseSkillParam param = p as DTFGridItemUseSkill.DTFGridItemUseSkillParam;
            if (p == null || param == null || playerData == null)
                continue;
			
            // The param is a class instance, so UpdateData's field writes reach the pager's list
            // entry directly.
            UpdateData(ref param, detail, playerData);
        }
        // Visible cells redraw from their updated params; cells that are off screen pick up the
        // new params when they are next set.
        foreach (DTFGridItemUseSkill item in _gridPager.items)
        {
            if (item == null || item.param == null || playerData == null)
                continue;

            item.UpdateParam();
        }

        _staminaSlider.SetStamina(playerData.stamina, playerData.maxStamina);
    }

    /// <summary>
    /// Merges the player into the param's playingInfo and recomputes both flags for Active skills.
    /// A skill with missing master data or a non-active type keeps its old flags.
    /// </summary>
    private void UpdateData(ref DTFGridItemUseSkill.DTFGridItemUseSkillParam param, GameState.GameDetailData detail, GamePlayerData playerData)
    {
		param.playingInfo.player.Merge(playerData.player);
		SkillData data = MasterDataManager.GetSkillData(param.skillId);
        if (data != null && data.actionType == SkillActionType.Active)
        {
			bool isWorkingSkill = true;
			bool isGrayout = false;
			GetIsWorkAndGrayoutSkill(
				ref isWorkingSkill,
				ref isGrayout,
				data,
				detail.playingInfo,
				playerData);
			
			param.isWorkingSkill = isWorkingSkill;
			param.isGrayout = isGrayout;
		}
    }
	
	/// <summary>
	/// isWorkingSkill becomes false when no skills remain, or when an invoked skill with the same
	/// codeId has a higher level. Example: skill 10 with codeId 5 and level 1, while skill 11 with
	/// codeId 5 and level 2 was already invoked, gives false. isGrayout depends only on
	/// playerType.CanUse and is set whatever the first result was.
	/// </summary>
	private void GetIsWorkAndGrayoutSkill(
		ref bool isWorkingSkill,
		ref bool isGrayout,
		SkillData skillData,
		GamePlayingInfoData playingInfo,
		GamePlayerData playerData
		)
	{
		isWorkingSkill = playingInfo.GetInvokableRemainSkillCount() > 0;
		
		//レベルの高いものがないかどうか
		foreach (int inSkillId in playingInfo.invokedSkillIds)
		{
			//すでに使っていたらスルー
			if (skillData.id == inSkillId)
			{
				// Skips the skill's own id, so having used it once doesn't block it by this rule.
				continue;
			}
			
			SkillData data = MasterDataManager.GetSkillData(inSkillId);
			if (data != null)
			{
				//同じ効果のスキルがあったら
				if (skillData.codeId == data.codeId)
				{
                    //スキルレベルによって使用不可に
                    if (data.level != null && skillData.level != null && data.level > skillData.level)
                    {
                        isWorkingSkill = false;
                        break;
                    }
				}
			}
		}
		
		// Computed independently of isWorkingSkill: a skill can be usable by count yet grayed out
		// for this player.
		isGrayout = !skillData.playerType.CanUse(playerData);
	}

    #endregion

    /// <summary>
    /// Tap handler wired in Awake; it only clears the selection.
    /// </summary>
    public void OnClickCancel()
    {
        DeselectItem();
    }
}

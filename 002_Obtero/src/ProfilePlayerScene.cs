/*
 * Shows one player's profile screen with three sliding tabs (status, equipment and skills, score),
 * and lets the owner change, rename, delete, growth-lock or reset that player. InitWithParam picks
 * the user and player to show, InitAsync loads the atlas and then fetches the player detail from
 * the profile service, and Setup fills the profile, score and equipment views from that response.
 * StartScene then places the avatar and opens the starting tab without animation. Each action
 * calls a service, and on success merges the player from MyUserData into _currentPlayerData before
 * refreshing the views. _param holds the tab currently shown, and the back button reads it.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Service;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ProfilePlayerScene : SceneRoot {
	#region Static Constants

	/// <summary>
	/// Horizontal local offset at which a content panel sits off screen: -800 to the left or +800
	/// to the right of the shown position x = 0.
	/// </summary>
	private const float _contentsMovingDistance = 800f;

	#endregion

	#region Serialize

	[SerializeField] private UIAtlas _atlas;
	[SerializeField] private TabController _tabController;
	[SerializeField] private PersonalProfile _personalProfile;
	[SerializeField] private PersonalScore _personalScore;
	[SerializeField] private GameObject _personalEquipAndSkill;
	[SerializeField] private EquippedItemView _personalEquipment;
	[SerializeField] private GameObject _changeEquipement;
	[SerializeField] private UIWidget _playerAvatarContainer;

	#endregion

	#region Member

	/// <summary>
	/// Starts as Status (0), so the first ChangeContents compares against the status panel.
	/// </summary>
	private ContentsType _currentContentsType;
	private Param _param;
	private ProfilePlayerDetailPlayerData _currentPlayerData;
	protected PlayerAvatarAnimation _playerAvatarInstance;

	#endregion

	#region Update currentPlayer etc

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file held the status, equipment and score tabs wired to OnSelectTab, and wired the equipment change
		// button and the score's total and history buttons.
		for (int i = _tabController.tabsCount; i < 3; i++) {
			GameObject tab = new GameObject("_tab" + (ContentsType)i); tab.transform.parent = _tabController.transform;
			_tabController.Add(tab.AddComponent<TabItemLabel>());
		}
		_tabController.SetReceiver(gameObject, "OnSelectTab");
		UIButtonMessage m = _changeEquipement.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapEquip";
		string[] taps = { "_totalScoreButton", "OnTapTotalScoreButton", "_scoreHistoryButton", "OnTapScoreHistoryButton" };
		for (int i = 0; i < taps.Length; i += 2) {
			// Each pair in taps gives a child name and the method that the button sends its
			// message to.
			m = NGUITools.AddChild<UIButtonMessage>(_personalScore.gameObject); m.name = taps[i]; m.target = gameObject; m.functionName = taps[i + 1];
		}
		// as the scene file wired: the own player's buttons (main player, delete, syllable), the ability detail's open and close, growth lock and bonus reset
		WireTaps("OnTapChangeMainPlayer", "OnTapDeletePlayer", "OnTapSyllableButton", "OnTapShowAbilityDetail", "OnTapHideAbilityDetail", "OnTapGrowthLock", "OnTapResetBonus");
	}

	/// <summary>
	/// PlayerNormalData から、ProfilePlayerDetailPlayerData へのコンバートは必要な情報が足りていないため、
	/// このコンバートはやめて、MyUserData 上にあるプレイヤーデータをマージする方法を取ることにしました。
	/// </summary>
	private void UpdateCurrentPlayerData() {
		// Takes the player from MyUserData by id and merges its base, ability and league-sync data
		// into the response object, so later views read the updated values.
		PlayerLargeData player = MyUserData.Instance.GetPlayer(this._currentPlayerData.id);
		_currentPlayerData.Merge(player);
		_currentPlayerData.MergeAbility(player);
		_currentPlayerData.MergeLeagueSyncPlayer(player);
	}

	#endregion

	#region Implement

	public override BgmId bgmId { get { return BgmId.Common; } }

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor() {
		return SpriteNameUtil.ColorType.Blue;
	}

	public override bool triggerGC { get { return true; } }

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType() {
		// With onlyBack set, the navigation shows only a back button; without a param it shows the
		// full navigation.
		if(_param != null && _param.onlyBack) {
			return CommonScene.NaviType.OnlyBack;
		}
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.MyPage;
	}

	public override void Init() {
		base.Init();
		// EquippedItemView calls these with the slot priority of the tapped item; Format clears
		// them again.
		_personalEquipment.OnBatDetail = OnTapBatDetail;
		_personalEquipment.OnGloveDetail = OnTapGloveDetail;
		_personalEquipment.OnSpikeDetail = OnTapSpikeDetail;
	}

	public override void Format() {
		_personalEquipment.OnBatDetail = null;
		_personalEquipment.OnGloveDetail = null;
		_personalEquipment.OnSpikeDetail = null;
		// Releases the avatar before base.Format so the pooled object is handed back while this
		// scene still owns it.
		ReleaseAvatar();
		base.Format();
	}

	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);
		if (sceneParam is Param) {
			_param = (Param)sceneParam;
		}
		else if (sceneParam is long) {
			_param = new Param((long)sceneParam);
		}
		else if (sceneParam is int) {
			_param = new Param((int)sceneParam);
		}
	}

	public override void InitAsync(Action onComplete) {
		LoadAssetBundleAtlas((success) => {
			if(success) {
				InitAfterLoadAtlas(onComplete);
			}
			else {
				// On atlas failure the error is shown and base.InitAsync still runs, so the scene
				// loading goes on to completion.
				SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
				base.InitAsync(onComplete);
			}
		});
	}

	private void InitAfterLoadAtlas(Action onComplete) {
		if(_param == null) {
			_param = new Param(MyUserData.Instance.id);
		}

		ProfileServiceGenerated.New().PlayerDetail(_param.userId, _param.playerId, (content) => {
			// The response is ignored if the scene was destroyed while waiting or if it has no
			// player; base.InitAsync runs in every path so the caller's onComplete is not left
			// pending.
			if(isDestroiedObject || content == null || content.player == null) {
				base.InitAsync(onComplete);
				SystemMessageManager.Instance.HandleError(Metadata.CreateError());
				return;
			}
			_currentPlayerData = content.player;


			Setup(content);

			base.InitAsync(onComplete);

		}, (metadata) => {
			base.InitAsync(onComplete);
			SystemMessageManager.Instance.HandleError(metadata);
		});
	}

	public override void StartScene() {
		base.StartScene();

		SetupAvatar(PlayerAvatarAnimationData.Create(_currentPlayerData));

		//最初に開くタブ情報を渡す
		_tabController.ChangeTabView((int)_param.contentsType);
		ChangeContents(_param.contentsType, false);
	}

	private void Setup(ProfilePlayerDetailResponse content) {

		ProfilePlayerDetailPlayerData playerData = content.player;
		// Overwrites the requested user id with the player's real owner, since the param may hold
		// only a player id or the default 0.
		_param.userId = playerData.userId;
		_personalProfile.SetData(content.player);
		_personalScore.SetData(content);

		// Stays 0 when the player has no league or the league is not in master data, so then any
		// sub slot priority above 0 counts.
		int mainLeagueGameItemPriority = 0;
		if(playerData.leagueId != null) {
			LeagueMinimumData league = MasterDataManager.GetLeagueData(playerData.leagueId.Value);
			if(league != null) {
				mainLeagueGameItemPriority = league.maxGameItemPriority;
			}
		}

		//メイン武具
		int currentPriority = UserGameItemLargeData.mainEquipItemPriority;
		EquippedUserGameItemData equippedData = playerData.GetEquippedData(currentPriority);
		_personalEquipment.ShowEquipment(false, currentPriority, playerData.userId, equippedData, playerData.fieldingPositionType, playerData.stamina, playerData.GetLeagueSyncAbility());

		//サブ武具1
		currentPriority = UserGameItemLargeData.sub1EquipItemPriority;
		equippedData = playerData.GetEquippedData(currentPriority);
		// The first argument is true only for an empty slot whose priority is above the league's
		// maxGameItemPriority; for example, with a league max of 1, an empty slot of priority 2
		// gives true, while a filled one gives false.
		_personalEquipment.ShowEquipment((equippedData == null) && (currentPriority > mainLeagueGameItemPriority), currentPriority, playerData.userId, equippedData, playerData.fieldingPositionType, playerData.stamina, playerData.GetLeagueSyncAbility());

		//サブ武具2
		currentPriority = UserGameItemLargeData.sub2EquipItemPriority;
		equippedData = playerData.GetEquippedData(currentPriority);
		_personalEquipment.ShowEquipment((equippedData == null) && (currentPriority > mainLeagueGameItemPriority), currentPriority, playerData.userId, equippedData, playerData.fieldingPositionType, playerData.stamina, playerData.GetLeagueSyncAbility());

		// The equipment change button is shown only when the profile belongs to the logged-in
		// user.
		_changeEquipement.SetActive(_currentPlayerData.userId == MyUserData.Instance.id);
	}



	private void SetupAvatar(PlayerAvatarAnimationData animationData) {
		// Reuses the pooled avatar if one is already held, so repeated setup does not take a
		// second object from the pool.
		if(_playerAvatarInstance == null) {
			_playerAvatarInstance = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		_playerAvatarInstance.SetUp(animationData);
		_playerAvatarInstance.transform.parent = _playerAvatarContainer.transform;
		_playerAvatarInstance.transform.localScale = Vector3.one;
		_playerAvatarInstance.transform.localPosition = Vector3.zero;
		// Resets scale, position and rotation after reparenting, so whatever transform the pooled
		// object held before does not carry over into the container.
		_playerAvatarInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
		_playerAvatarInstance.renderQueueAdjuster.targetWidget = _playerAvatarContainer;
		_playerAvatarInstance.renderQueueAdjuster.ignoreFormat = true;
		_playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;

		//手前に出てくるので、使われているときは一旦止めておくことにしました。
		_playerAvatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
	}

	private void ReleaseAvatar() {
		if(_playerAvatarInstance == null) {
			return;
		}
		// The avatar goes back to the pool only while it is still under this scene's container;
		// otherwise only the reference is dropped.
		if(_playerAvatarInstance.transform.parent == _playerAvatarContainer.transform) {
			_playerAvatarInstance.Release();
			PoolingManager.Instance.ReleasePoolingObject(_playerAvatarInstance);
		}
		_playerAvatarInstance = null;
	}

	#endregion

	#region Contents

	private void ChangeContents(ContentsType contentsType, bool withAnimation) {
		// Selecting the tab already shown never animates; current and next are then the same
		// object, so the x = 0 written to next lands last and the panel stays in place.
		if(_currentContentsType == contentsType) {
			withAnimation = false;
		}
		_param.contentsType = contentsType;
		GameObject currentContent = GetContent(_currentContentsType);
		GameObject nextContent = GetContent(contentsType);
		// A higher enum value slides in from the right: going from Status (0) to Score (2), next
		// starts at x = 800 and current leaves toward -800.
		var isContinueSlide = _currentContentsType < contentsType;
		_currentContentsType = contentsType;

		//終わってなければ即時終了させる
		HOTween.Complete(currentContent.transform);
		HOTween.Complete(nextContent.transform);

		var currentVector = currentContent.transform.localPosition;
		var nextVector = nextContent.transform.localPosition;
		if(withAnimation) {
			currentVector.x = 0;
			currentContent.transform.localPosition = currentVector;
			nextVector.x = isContinueSlide ? _contentsMovingDistance : -_contentsMovingDistance;
			nextContent.transform.localPosition = nextVector;
			currentContent.SetActive(true);
			nextContent.SetActive(true);

			PlaySlideIn(isContinueSlide, currentVector, nextVector, currentContent, nextContent);
		}
		else {
			currentVector.x = isContinueSlide ? -_contentsMovingDistance : _contentsMovingDistance;
			currentContent.transform.localPosition = currentVector;
			nextVector.x = 0;
			nextContent.transform.localPosition = nextVector;
			// Without animation, visibility is set directly so only the chosen panel stays active.
			_personalProfile.gameObject.SetActive(contentsType == ContentsType.Status);
			_personalScore.gameObject.SetActive(contentsType == ContentsType.Score);
			_personalEquipAndSkill.SetActive(contentsType == ContentsType.EquipAndSkill);
		}
	}

	private GameObject GetContent(ContentsType type) {
		switch(type) {
		case ContentsType.Status:
			return _personalProfile.gameObject;
		case ContentsType.Score:
			return _personalScore.gameObject;
		case ContentsType.EquipAndSkill:
			return _personalEquipAndSkill;
		default:
			return null;
		}
	}

	private void PlaySlideIn(bool moveCurrentToLeft, Vector3 currentPos, Vector3 nextPos, GameObject current, GameObject next) {
		currentPos.x = moveCurrentToLeft ? -_contentsMovingDistance : _contentsMovingDistance;
		// The outgoing panel is deactivated only when its 0.3-second tween ends; ChangeContents
		// completes it early if another tab is picked sooner.
		HOTween.To(current.transform, 0.3f, new TweenParms().Prop("localPosition", currentPos).Ease(EaseType.EaseInOutCubic).OnComplete(() => {
			current.SetActive(false);
		}));

		nextPos.x = 0;
		HOTween.To(next.transform, 0.3f, new TweenParms().Prop("localPosition", nextPos).Ease(EaseType.EaseInOutCubic));
	}

	#endregion

	#region Buttons Action
	private void OpenDialogWindow(string title, string body, string buttonSpriteName, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null) {

		var buttonParams = DialogBase.CreateSpriteButtonParams(buttonSpriteName, GetSystemMessageDialogColor());
		DialogWindow.Open(
			title
			, body
			, buttonParams
			, null
			, onCloseComplete
			, colorType: GetSystemMessageDialogColor());
	}

	private void OnSelectTab(int tabIndex) {
		ContentsType contentsType = ContentsType.Status;
		switch(tabIndex) {
		// Index order matches ContentsType, which StartScene relies on when it casts the type to a
		// tab index.
		case 0:
			contentsType = ContentsType.Status;
			break;
		case 1:
			contentsType = ContentsType.EquipAndSkill;
			break;
		case 2:
			contentsType = ContentsType.Score;
			break;
		}
		ChangeContents(contentsType, true);
	}

	private void OnTapChangeMainPlayer() {
		var targetLeague = MyUserData.Instance.league;
		LeagueSyncLogic.LeagueChangeStatus changeStatus = LeagueSyncLogic.Instance.GetLeagueChangeStatus(_currentPlayerData, targetLeague);
		switch(changeStatus) {
		//change
		case LeagueSyncLogic.LeagueChangeStatus.Success: {
				ChangeMainPlayer();
				break;
			}
		//change with dialog
		case LeagueSyncLogic.LeagueChangeStatus.WarningSyncUpperLeague: {
				// For an upper-league warning the change waits for the user's confirmation, which
				// lists the leagues in between; statuses not handled here do nothing.
				var warningUpperLeagueNames = LeagueSyncLogic.Instance.GetBetweenSyncLeagueNameList(_currentPlayerData, targetLeague);
				ConfirmChangeMainPlayerForLeagueSync(targetLeague, warningUpperLeagueNames);
				return;
			}
		//error dialog
		case LeagueSyncLogic.LeagueChangeStatus.ErrorMinRank: {
				OpenDialogWindow(Localization.instance.Get("error_title"), Localization.instance.Get("profile_change_main_player_min_rank_error_message"), Button.CommonButtonSpriteName.Ok);
				break;
			}
		case LeagueSyncLogic.LeagueChangeStatus.ErrorSyncedUpperLeague: {
				var message = string.Format(Localization.instance.Get("profile_change_main_player_league_sync_error_message"), targetLeague.name);
				OpenDialogWindow(Localization.instance.Get("error_title"), message, Button.CommonButtonSpriteName.Ok);
				break;
			}
		}
	}

	private void ConfirmChangeMainPlayerForLeagueSync(LeagueMinimumData targetLeague, string[] betweenLeagues) {
		bool isOK = false;
		// The Yes button only sets the flag; the close callback runs after either button and
		// starts the change only when Yes was pressed.
		var okParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, GetSystemMessageDialogColor(), () => {
			isOK = true;
		});
		okParams.playSound = (int)SeId.OK;
		var cancelButtonParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.No, GetSystemMessageDialogColor());
		cancelButtonParams.playSound = (int)SeId.Cancel;
		DialogWindow.Open(
			Localization.instance.Get("profile_change_main_player_league_sync_confirm_title")
			, string.Format(Localization.instance.Get("profile_change_main_player_league_sync_confirm_message"), targetLeague.name, string.Join("、", betweenLeagues))
			, cancelButtonParams
			, okParams
			, () => {
				if(isOK) {
					ChangeMainPlayer();
				}
			}
			, colorType: GetSystemMessageDialogColor()
		);
	}

	private void ChangeMainPlayer() {
		AvatarServiceGenerated.New().Change(_currentPlayerData.id, () => {
			// The server change succeeded, so the local copy is merged before its name is put into
			// the message.
			UpdateCurrentPlayerData();
			var title = Localization.instance.Get("profile_change_main_player_finish_title");
			var message = Localization.instance.Get("profile_change_main_player_finish_message");
			var bottomNote = Localization.instance.Get("profile_change_main_player_finish_note");
			message = string.Format(message, _currentPlayerData.name);

			var closeButtonParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Close, GetSystemMessageDialogColor());
			DialogWindow.Open(
				title
				, message
				, closeButtonParams
				, null
				, () => {
					// The ability view and main-character marker refresh only after the finish
					// dialog closes.
					_personalProfile.abilityInfo.SetData(_currentPlayerData, false);
					_personalProfile.ChangeMainChara(_currentPlayerData.id);
				}
				, false
				, bottomNote
				, GetSystemMessageDialogColor()
			);
		}, SystemMessageManager.Instance.HandleError);
	}

	private void OnTapDeletePlayer() {
		ProfilePlayerDetailPlayerData player = _currentPlayerData;
		// The current main player can never be deleted; that case gets an error dialog instead.
		if(player.id != MyUserData.Instance.mainPlayer.id) {
			PlayerDeleteWindow.Open(
				(rawVerificationCode, verificationCode) => {
					// The final confirmation opens only when the typed code compares equal to the
					// shown one; both codes are then sent with the removal request.
					if(rawVerificationCode.CompareTo(verificationCode) == 0) {
						LastConfirmDeletePlayer(player.id, rawVerificationCode, verificationCode);
					}
				},
				() => { }
			);
		}
		else {
			OpenDialogWindow(Localization.instance.Get("removeplayer_error_title"), Localization.instance.Get("removeplayer_error_main"), Button.CommonButtonSpriteName.Close);
		}
	}

	private void LastConfirmDeletePlayer(long playerId, string rawVerificationCode, string verificationCode) {
		bool isOK = false;

		var okParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, GetSystemMessageDialogColor(), () => {
			isOK = true;
		});
		okParams.playSound = (int)SeId.OK;
		// The cancel button reuses the Yes button's sprite but takes its label from this scene's
		// atlas.
		var returnParams = new Button.ButtonParams(
			"btn_txt_cancel2",
			labelAtlas: _atlas,
			buttonSpriteName: okParams.buttonSpriteName,
			playSound: SeId.Cancel
		);
		DialogWindow.Open(
			Localization.instance.Get("removeplayer_confirm_title"),
			Localization.instance.Get("removeplayer_last_confirm_content"),
			returnParams,
			okParams,
			() => {
				if(isOK) {
					// Removal is requested only after the user has confirmed twice; on success the
					// player leaves the screen through OpenPlayerDeleteSuccess.
					PlayerServiceGenerated.New().Remove(playerId, rawVerificationCode, verificationCode, OpenPlayerDeleteSuccess, SystemMessageManager.Instance.HandleError);
				}
			}
			, note: Localization.instance.Get("removeplayer_notice")
			, colorType: GetSystemMessageDialogColor()
			);
	}

	private void OpenPlayerDeleteSuccess() {
		OpenDialogWindow(Localization.instance.Get("removeplayer_title"), Localization.instance.Get("removeplayer_success"), Button.CommonButtonSpriteName.Close, () => {
			// 削除が完了したので前の画面に戻す
			SceneManager.Instance.BackScene();
		});
	}

	private void OnTapSyllableButton() {
		const int syllableLimit = 18; // 文字数制限

		var changeParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Change, GetSystemMessageDialogColor());
		changeParams.playSound = (int)SeId.OK;
		var cancelParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Close, GetSystemMessageDialogColor());
		cancelParams.playSound = (int)SeId.Cancel;

		bool isSuccess = false;
		UserInputLimitWindow.Open(Localization.instance.Get("profile_change_player_syllable_title")
			, _currentPlayerData.syllable
			, syllableLimit
			, Localization.instance.Get("profile_change_player_syllable_notice")
			, cancelParams
			, changeParams
			, (text) => {
				// An unchanged name skips the service call and is treated as success; on a service
				// error only the handler runs, and this code does not close the window.
				if(text != _currentPlayerData.syllable) {
					PlayerServiceGenerated.New().ChangeSyllable(text, _currentPlayerData.id, (playerData) => {
						isSuccess = true;
						_currentPlayerData.syllable = playerData.syllable;
						UserInputLimitWindow.CloseWindow();
					}, SystemMessageManager.Instance.HandleError);
				}
				else {
					isSuccess = true;
					UserInputLimitWindow.CloseWindow();
				}
			}
			, () => {
				// The success dialog shows only if the window closed after a success, and the
				// profile text updates once that dialog closes.
				if(isSuccess) {
					OpenDialogWindow(Localization.instance.Get("profile_change_player_syllable_title"), Localization.instance.Get("profile_change_player_syllable_success_message"), Button.CommonButtonSpriteName.Close,
						() => _personalProfile.UpdateSyllable(_currentPlayerData.syllable));
				}
			}
			, GetSystemMessageDialogColor());
	}

	private void OnTapShowAbilityDetail() {
		_personalProfile.abilityInfo.SetData(_currentPlayerData, true);
	}

	private void OnTapHideAbilityDetail() {
		_personalProfile.abilityInfo.SetData(_currentPlayerData, false);
	}

	private void OnTapGrowthLock() {
		LeagueMinimumData lockLeague = _currentPlayerData.GetGrowthLockLeague();
		// A player with a lock league is offered an unlock, sent as a GrowthLock with a null
		// league; otherwise the user picks a league to lock.
		if(lockLeague != null) {
			var okParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, GetSystemMessageDialogColor(), () => {
				PlayerServiceGenerated.New().GrowthLock(_currentPlayerData.id, null, () => {
					UpdateCurrentPlayerData();
					UpdateGrowthLockView();
				}, SystemMessageManager.Instance.HandleError);
			});
			okParams.playSound = (int)SeId.OK;
			var cancelParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.No, GetSystemMessageDialogColor());
			cancelParams.playSound = (int)SeId.Cancel;
			DialogWindow.Open(
				Localization.instance.Get("profile_ability_growth_unlock_title"),
				string.Format(Localization.instance.Get("profile_ability_growth_unlock_message"), lockLeague.name, lockLeague.maxTotalAbility),
				cancelParams,
				okParams
				, colorType: GetSystemMessageDialogColor()
			);
		}
		else {
			int? selectLeagueId = null;
			// The choice is only recorded here; the request is sent when the selection window
			// closes, and only if a league was picked.
			GrowthLockSelectLeagueWindow.Open(_currentPlayerData, (leagueId) => {
				selectLeagueId = leagueId;
			}, () => {
				if(selectLeagueId != null) {
					PlayerServiceGenerated.New().GrowthLock(_currentPlayerData.id, selectLeagueId.Value, () => {
						UpdateCurrentPlayerData();
						OpenGrowthLockCompleteWindow();
					}, SystemMessageManager.Instance.HandleError);
				}
			});
		}
	}

	private void OpenGrowthLockCompleteWindow() {
		// Reads the lock league after UpdateCurrentPlayerData has merged the server result, so the
		// message names the league just set.
		LeagueMinimumData growthLockLeague = _currentPlayerData.GetGrowthLockLeague();
		string message = string.Format(Localization.instance.Get("profile_ability_growth_lock_message"), growthLockLeague.name, growthLockLeague.maxTotalAbility);
		OpenDialogWindow(Localization.instance.Get("profile_ability_growth_lock_title"), message, Button.CommonButtonSpriteName.Close, () => {
			UpdateGrowthLockView();
		});
	}

	private void UpdateGrowthLockView() {
		_personalProfile.abilityInfo.ChangeGrowthLock(_currentPlayerData.GetGrowthLockLeague());
	}

	private void OnTapResetBonus() {
		var okParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, GetSystemMessageDialogColor(), () => {
			// The reset request runs from the Yes button itself; No just closes the dialog.
			PlayerServiceGenerated.New().ResetAbilityBonusPoint(_currentPlayerData.id, OnSuccessResetAbilityBonusPoint, SystemMessageManager.Instance.HandleError);
		});
		okParams.playSound = (int)SeId.OK;
		var cancelParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.No, GetSystemMessageDialogColor());
		cancelParams.playSound = (int)SeId.Cancel;
		DialogWindow.Open(
			Localization.instance.Get("profile_ability_reset_ability_bonus_point_title"),
			Localization.instance.Get("profile_ability_reset_ability_bonus_point_message"),
			cancelParams,
			okParams,
			colorType: GetSystemMessageDialogColor()
		);
	}

	private void OnSuccessResetAbilityBonusPoint() {
		UpdateCurrentPlayerData();
		// Shows the ability detail after the reset, so the freed bonus points are visible.
		_personalProfile.abilityInfo.SetData(_currentPlayerData, true);
	}

	private void OnTapEquip() {
		EquipScene.Param param = null;
		// An onlyBack screen passes an explicit EquipScene param; otherwise EquipScene receives
		// null.
		if(_param.onlyBack) {
			param = new EquipScene.Param(null);
		}
		SceneManager.Instance.ChangeScene<EquipScene>(param);
	}

	private void OnTapBatDetail(int priority) {
		// A slot with no equipped data ignores the tap.
		var equipedData = _currentPlayerData.GetEquippedData(priority);
		if(equipedData != null) {
			OpenEquipItemDialogWindow(equipedData.bat);
		}
	}

	private void OnTapGloveDetail(int priority) {
		var equipedData = _currentPlayerData.GetEquippedData(priority);
		if(equipedData != null) {
			OpenEquipItemDialogWindow(equipedData.glove);
		}
	}

	private void OnTapSpikeDetail(int priority) {
		var equipedData = _currentPlayerData.GetEquippedData(priority);
		if(equipedData != null) {
			OpenEquipItemDialogWindow(equipedData.spike);
		}
	}

	private void OpenEquipItemDialogWindow(UserGameItemLargeData userGameItem) {
		SceneManager.Instance.AddScene<EquipItemDialogWindow>(
			null,
			new EquipItemDialogWindow.GameItemWindowParams(
				positionType: _currentPlayerData.fieldingPositionType,
				abiity: _currentPlayerData.GetLeagueSyncAbility(),
				userGameItemData: userGameItem,
				player: _currentPlayerData));
	}

	private void OnTapTotalScoreButton() {
		SceneManager.Instance.ChangeScene<PersonalTotalScoreScene>(_currentPlayerData.id);
	}

	private void OnTapScoreHistoryButton() {
		// Pitchers get pitcher history; every other fielding position is shown as batter history.
		PersonalScoreHistoryScene.PersonalScoreType scoreType = (_currentPlayerData.fieldingPositionType == FieldingPositionType.Pitcher) ? PersonalScoreHistoryScene.PersonalScoreType.Pitcher : PersonalScoreHistoryScene.PersonalScoreType.Batter;
		SceneManager.Instance.ChangeScene<PersonalScoreHistoryScene>(new PersonalScoreHistoryScene.Param(_currentPlayerData.id, scoreType));
	}

	#endregion

	#region ScreenEvent

	public override void OnGlobalNaviBack() {
		// When returning to the character list, the player id is passed back to it.
		if(SceneManager.Instance.previousMainScene == typeof(CharaListScene)) {
			SceneManager.Instance.BackScene(new CharaListScene.Param(_param.playerId));
		}
		else {
			SceneManager.Instance.BackScene();
		}
	}

	#endregion

	#region Param/Delegate

	public class Param {

		/// <summary>
		/// With every default, the param holds user 0 and player 0 and the Status tab;
		/// ChangeContents keeps contentsType updated to the tab shown.
		/// </summary>
		public Param(long userId = 0, long playerId = 0, ContentsType contentsType = ContentsType.Status, bool onlyBack = false) {
			this.userId = userId;
			this.playerId = playerId;
			this.contentsType = contentsType;
			this.onlyBack = onlyBack;
		}

		public long userId { get; set; }
		public long playerId { get; set; }
		public ContentsType contentsType { get; set; }
		public bool onlyBack { get; set; }
	}

	/// <summary>
	/// The order sets both the tab index and the slide direction in ChangeContents.
	/// </summary>
	public enum ContentsType {
		Status,
		EquipAndSkill,
		Score,
	}

	public delegate void OnSetupComplete();

	#endregion
}

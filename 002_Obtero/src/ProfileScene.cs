/*
 * Builds the profile screen for one user and handles the taps on it. InitWithParam turns the scene
 * argument into a Param. InitAsync loads the asset bundle atlas, then InitAfterLoadAtlas requests
 * the user's detail from the profile service, keeps the user and team id in fields, and lets Setup
 * fill the labels, team block, avatar, farm term, friend-state panel, friendship count and
 * favorite button before calling base.InitAsync. The tap handlers open input windows and dialogs,
 * call the profile and friend services, and refresh the screen from the fields those calls update.
 * Format clears that state and hands the avatar back to the pool.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

public class ProfileScene : SceneRoot {

	/// <summary>
	/// Each value is also the index into _userStatusContentsRoots of the panel to show: User 0,
	/// NotFriend 1, Requested 2, Friend 3.
	/// </summary>
	private enum ContentsIndex{
		User,
		NotFriend,
		Requested,
		Friend,
	}


	/// <summary>
	/// Both userId and userCode are passed to the detail request. A non-null gameData makes the bar
	/// show only back and makes back return to the game scene; isDirect chooses the navigation bar
	/// only when gameData is null.
	/// </summary>
	public class Param {
		public Param( long userId = 0, string userCode = null, GameData gameData = null, bool isDirect = false )
		{
			this.userId = userId;
			this.userCode = userCode;
			this.gameData = gameData;
			this.isDirect = isDirect;
		}

		public long userId { get; set; }
		public string userCode { get; set; }
		public GameData gameData { get; set; }
		public bool isDirect { get; set; }
	}

	[SerializeField]
	private UIAtlas _atlas;

	[SerializeField]
	private GameObject[] _userStatusContentsRoots;

	[SerializeField]
	private UILabel _userName;

	[SerializeField]
	private UILabel _userMessage;

	[SerializeField]
	private UIScrollView _userMessageScrollView;

	[SerializeField]
	private UILabel _userCode;

	[SerializeField]
	private GameObject _teamInfoRoot;	

	[SerializeField]
	private GameObject _teamEmptyRoot;	

	[SerializeField]
	private UISprite _leagueIcon;

	[SerializeField]
	private UILabel _blockName;

	[SerializeField]
	private UILabel _teamName;

	[SerializeField]
	private GameObject _teamUnitObj;

	[SerializeField]
	private UIWidget _playerAvatarContainer;

	[SerializeField]
	private UISprite _playerWeatherIcon;

	[SerializeField]
	private UISprite _playerPositionIcon;

	[SerializeField]
	private UILabel _playerName;

	[SerializeField]
	private NumberImage _playerRank;

	[SerializeField]
	private NumberImage _playerTotalAbility;

	[SerializeField]
	private UILabel _playerLoginDaysCount;

	[SerializeField]
	private UILabel _playerLoginDaysCountUnit;

	[SerializeField]
	private GameObject _playerLoginDaysObj;

	[SerializeField]
	private NumberImage _friendship;

	[SerializeField]
	private Button _favoriteButton;
	[SerializeField]
	private UISprite _favoriteButtonSprite;

    [SerializeField]
    private GameObject _worldRoot;

    [SerializeField]
    private UILabel[] _worldNames;

    [SerializeField]
	private GameObject _farmIcon;
	[SerializeField]
	private UILabel _remainFarmTerm;

	/// <summary>
	/// Set by InitWithParam, or by InitAfterLoadAtlas to the signed-in user's id when no usable
	/// argument came; Format clears it.
	/// </summary>
	private Param _param;
	/// <summary>
	/// Both are filled from the detail response before Setup runs; _teamId stays null for a user
	/// without a team and is passed as is to the team screen.
	/// </summary>
	private UserMinimumData _userData;
	private int? _teamId;
	/// <summary>
	/// The message as last loaded or saved; the message editor opens with it and compares the
	/// submitted text against it, sending no request when they match.
	/// </summary>
	private string _currentMessage;
	/// <summary>
	/// Favorite state as last confirmed by the server; a tap on the favorite button sends its
	/// negation.
	/// </summary>
	private bool _isFavoriteFriend;

	protected PlayerAvatarAnimation _playerAvatarInstance;

    public override BgmId bgmId {
		get { return BgmId.Common; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file wired the name and message edit, team, user code copy, player detail, friend request, mail and bonus list buttons to these handlers.
		string[] taps = { "_nameEditButton", "OnTapNameEditButton", "_messageEditButton", "OnTapMessageEditButton", "_teamButton", "OnTapTeamButton", "_userCodeCopyButton", "OnTapUserCodeCopyButton",
			"_playerDetailButton", "OnTapPlayerDetailButton", "_friendRequestButton", "OnTapFriendRequestButton", "_mailSendButton", "OnTapMailSendButton", "_bonusListButton", "OnTapBonusListButton" };
		// Entries are read in pairs: the even one names a new child object, the next one names the
		// handler that the UIButtonMessage on that child calls on this object.
		for (int i = 0; i < taps.Length; i += 2)
		{
			GameObject button = new GameObject(taps[i]); button.transform.parent = transform;
			UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = taps[i + 1];
		}
		WireTaps(new GameObject[] { _favoriteButton.gameObject }, new string[] { "OnTapFavoriteButton" });
	}

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Blue;
	}

	public override bool triggerGC {
		get { return true;}
	}

	public override CommonScene.HeaderType GetHeaderType(){
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader () {
		return Localization.instance.Get("header_profile");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		// Opened from a game (gameData set) gives only a back button; otherwise isDirect gives the
		// plain navigation bar, and the default is the navigation bar with back.
		return _param != null && _param.gameData != null ? CommonScene.NaviType.OnlyBack :
			   _param != null && _param.isDirect ? CommonScene.NaviType.Navi : CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override void Init()
	{
		base.Init();

        _worldRoot.SetActive(ApplicationLogic.IsEnableWorld());
    }

	public override void Format()
	{
		_param = null;
		_userData = null;
		_teamId = null;
		_currentMessage = null;

		// The avatar goes back to the pool here, so SetupAvatar takes a fresh one from the pool
		// for the next profile.
		ReleaseAvatar();

		base.Format();
	}

	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);

		// A Param is kept as is, a long or an int becomes the user id, and a string becomes the
		// user code; any other argument, or null, sets nothing, and InitAfterLoadAtlas then falls
		// back to the signed-in user.
		if (sceneParam is Param) {
			_param = (Param)sceneParam;
		}
		else if (sceneParam is long) {
			_param = new Param ((long)sceneParam);
		}
		else if (sceneParam is int) {
			_param = new Param ((int)sceneParam);
		}
		else if (sceneParam is string) {
			_param = new Param(userCode: (string)sceneParam);
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		LoadAssetBundleAtlas(
			onComplete: (success) => {
				// The detail request waits for the atlas; if the atlas fails, the error is shown
				// and base.InitAsync finishes init without requesting or filling any profile data.
				if (success) {
					InitAfterLoadAtlas(onComplete);
				}
				else {
					Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
					base.InitAsync(onComplete);
				}
			}
		);
	}

	private void InitAfterLoadAtlas(System.Action onComplete)
	{
		if (_param == null) {
			_param = new Param (userId: MyUserData.Instance.id);
		}

		ProfileServiceGenerated.New ().UserDetail (
			userId: _param.userId,
			userCode: _param.userCode,
			onSuccess: (ProfileUserDetailResponse content) => {
				// Both fields are set before Setup, which reads _userData.id for the own-profile
				// check.
				_userData = content.user;
				_teamId = content.team != null ? (int?)content.team.id : null;
				Setup (content);
				base.InitAsync (onComplete);
			},
			onFailure: (metadata) => {
				// On failure init is finished first and the error shown after, with the profile
				// fields left unfilled.
				base.InitAsync (onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError (metadata);
			}
		);
	}

	private void Setup(ProfileUserDetailResponse content)
	{
		SetupUserName (content.user.name);
		SetupUserMessage (content.userMessage);
		_userCode.text = content.user.userCode;

		SetupTeam (content.team);

		SetupPlayer (content.player);

		SetupRemainFarmTerm (content.farmExpiredAt);
		// The farm icon needs a farm league id above zero; a null id counts as none.
		_farmIcon.SetActive (content.farmLeagueId != null && content.farmLeagueId > 0);

		// The own profile, or a response without friend status, shows the User panel; otherwise
		// the status picks a friend panel, so another user with status Requested shows panel 2.
		if (!content.friendStatus.HasValue || _userData.id == MyUserData.Instance.id) {
			SetupUserContents (ContentsIndex.User);
		}
		else {
			SetupUserContents (GetFriendContentsIndex ((FriendStatusType)content.friendStatus.Value));
		}

		// A missing friendship value is shown as 0.
		_friendship.SetNumber (content.friendship.HasValue ? content.friendship.Value : 0);

		_isFavoriteFriend = content.IsFavoriteFriend ();
		// The button is enabled here as well, so a button left disabled by an earlier favorite tap
		// works again.
		EnableFavoriteButton ();
		UpdateFavoriteButtonSprite ();

        if (ApplicationLogic.IsEnableWorld())
        {
            // 所属ワールド
            WorldData currentWorld = MyUserData.Instance.currentWorld;
            // The name comes from the signed-in user's current world in MyUserData, not from the
            // response, and is written to every label in _worldNames; without a current world the
            // labels are not touched.
            if (currentWorld != null)
            {
                string worldName = string.Format(Localization.instance.Get("profile_world_name"), currentWorld.name);
                foreach (UILabel label in _worldNames)
                {
                    label.text = worldName;
                }
            }
        }
    }

	private void SetupUserName(string name)
	{
		// Keeping _userData.name in step matters because the name editor uses it as its start text
		// and as the value to compare against.
		_userData.name = name;
		_userName.text = name;
	}

	private void SetupUserMessage(string message)
	{
		_currentMessage = message;
		_userMessage.text = _currentMessage;
		// The scroll view goes back to its start position after the text changes.
		_userMessageScrollView.ResetPosition ();
	}

	private void SetupTeam(TeamMinimumData team)
	{
		// Exactly one of the two roots ends up active: the empty root for a null team, the info
		// root once the team fields are filled.
		bool isEmpty = true;
		if (team != null) {
			isEmpty = false;

			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon (team.GetLeagueId ());
			_blockName.text = team.shortBlockName;
			_teamName.text = team.name;
			_teamUnitObj.SetActive (team.NeedSchoolUnit ());
		}

		_teamInfoRoot.SetActive (!isEmpty);
		_teamEmptyRoot.SetActive (isEmpty);
	}

	private void SetupPlayer(ProfileUserDetailPlayerData player)
	{
		SetupAvatar (PlayerAvatarAnimationData.Create<ProfileUserDetailPlayerData>(player, PlayerAvatarAnimationData.CostumeType.Normal));
		Weather.SetWeatherIcon (_playerWeatherIcon, player.playerWeatherAttribute, Weather.IconSize.Little);
		_playerPositionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName (37, player.fieldingPositionType);
		_playerName.text = player.name;
		_playerRank.SetNumber (player.rank);
		_playerTotalAbility.SetNumber (player.GetLeagueSyncTotalAbility());
	}

	private void SetupAvatar(PlayerAvatarAnimationData animationData)
	{
		// One pooled avatar is kept across calls; each call re-parents it under the container at
		// unit scale and zero offset before loading the new data.
		if (_playerAvatarInstance == null) {
			_playerAvatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		_playerAvatarInstance.gameObject.SetActive (true);
		_playerAvatarInstance.transform.parent = _playerAvatarContainer.transform;
		_playerAvatarInstance.transform.localScale = Vector3.one;
		_playerAvatarInstance.transform.localPosition = Vector3.zero;
		_playerAvatarInstance.renderQueueAdjuster.targetWidget = _playerAvatarContainer;
		_playerAvatarInstance.renderQueueAdjuster.ignoreFormat = true;
		_playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
		_playerAvatarInstance.SetUp (
			data: animationData,
			callback: () => {
				// The null check covers ReleaseAvatar clearing the field before this setup
				// callback arrives.
				if (_playerAvatarInstance != null) {
					_playerAvatarInstance.StandThenPause();
				}
			}
		);
	}

	private void SetupRemainFarmTerm(System.DateTime? expiredAt)
	{
		string remainFarmTerm = string.Empty;
		// Whole days left plus one, never below 1: an expiry 3 days 5 hours away gives Days 3 and
		// shows 4; one less than a day away, or already past, shows 1; no expiry shows "--".
		if (expiredAt.HasValue) {
            System.TimeSpan span = expiredAt.Value - DateTimeUtil.Now;
            if (span.Days > 0)
            {
                remainFarmTerm = (span.Days + 1).ToString();
            }
            else
            {
                remainFarmTerm = "1";
            }
		}
		else {
			remainFarmTerm = "--";
		}

		_remainFarmTerm.text = remainFarmTerm;
	}

	private void ReleaseAvatar()
	{
		if (_playerAvatarInstance == null) {
			return;
		}

		// Only an avatar still under the container is released and handed back to the pool; one
		// parented elsewhere is left alone, and the field is cleared in both cases.
		if (_playerAvatarInstance.transform.parent == _playerAvatarContainer.transform) {
			_playerAvatarInstance.Release ();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarInstance);
		}
		_playerAvatarInstance = null;
	}

	private ContentsIndex GetFriendContentsIndex(FriendStatusType status)
	{
		switch (status) {
			case FriendStatusType.NotFriend:
				return ContentsIndex.NotFriend;
			case FriendStatusType.Requested:
				return ContentsIndex.Requested;
			case FriendStatusType.Friend:
				return ContentsIndex.Friend;
		}
		// Any status without a case of its own falls back to the NotFriend panel.
		return ContentsIndex.NotFriend;
	}

	private void SetupUserContents( ContentsIndex contentsIndex )
	{
		var currentIndex = (int)contentsIndex;
		// Only the root at the chosen index is activated and null entries are skipped; an index
		// past the end of the array leaves every root hidden.
		for (int i = 0; i < _userStatusContentsRoots.Length; ++i) {
			var contentsRoot = _userStatusContentsRoots [i];
			if (contentsRoot != null) {
				contentsRoot.SetActive (i == currentIndex);
			}
		}

		// The login-day count is the signed-in user's cumulative count from MyUserData, shown only
		// when the master data holds at least one cumulative login bonus; this runs on every call,
		// including the one after a friend request.
		if ( MasterDataManager.cumulativeLoginBonuses.Count > 0 ) {
			_playerLoginDaysObj.SetActive(true);
			_playerLoginDaysCount.text = MyUserData.Instance.cumulativeLoginDaysCount.ToString();
			_playerLoginDaysCountUnit.text = Localization.instance.Get ("login_days_count_unit");
		} else {
			_playerLoginDaysObj.SetActive(false);
		}
	}

	private void OpenDialogWindow(string title, string body, string buttonSpriteName, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null)
	{
		// A one-button dialog in the scene's color; onCloseComplete runs once the dialog has
		// finished closing.
		var buttonParams = DialogBase.CreateSpriteButtonParams(
			spriteName: buttonSpriteName,
			colorType: GetSystemMessageDialogColor()
		);

		DialogWindow.Open(
			title: title,
			body: body,
			buttonParams1: buttonParams,
			onCloseComplete: onCloseComplete,
			colorType: GetSystemMessageDialogColor()
		);
	}

	private void OnTapTeamButton()
	{
		// _teamId may be null for a user without a team, and gameData is passed on when this
		// profile has one.
		ProfileServiceGenerated.New ().GetState ().ChangeSceneToTeamTop (_teamId, _param != null ? _param.gameData : null, false);
	}

	private void OnTapUserCodeCopyButton()
	{
		// Copies the signed-in user's profile URL from MyUserData, whichever profile is on screen,
		// then opens the copy-complete window.
		UniPasteBoard.setClipBoardString (MyUserData.Instance.GetProfileUrl ());
		Singleton<SceneManager>.Instance.AddScene<CopyProfileLinkCompleteWindow> (null);
	}

	private void OnTapPlayerDetailButton()
	{
		// Opens the player screen on the Status tab for the shown user; the last argument is true
		// when this profile was opened from a game. It reads _param.gameData, and _param is always
		// set by InitAfterLoadAtlas.
		var param = new ProfilePlayerScene.Param (
			_userData.id,
			0,
			ProfilePlayerScene.ContentsType.Status,
			_param.gameData != null
		);
		Singleton<SceneManager>.Instance.ChangeScene<ProfilePlayerScene>(param, true);
	}

	private void OnTapNameEditButton()
	{
		var buttonLeft = DialogBase.CreateSpriteButtonParams (
			spriteName: Button.CommonButtonSpriteName.Close,
			colorType: GetSystemMessageDialogColor());
		buttonLeft.playSound = (int)SeId.Cancel;

		var buttonRight = DialogBase.CreateSpriteButtonParams (
			spriteName: Button.CommonButtonSpriteName.Change,
			colorType: GetSystemMessageDialogColor());
		buttonRight.playSound = (int)SeId.OK;

		// isSuccess is shared by both callbacks: it is set when the server accepts the name, or
		// when the name is unchanged and no request is sent. The success dialog opens only after
		// the input window has fully closed, and the label is refreshed only when that dialog
		// closes. On failure the error is handled and the window is not closed here.
		var isSuccess = false;
		UserInputLimitWindow.Open(
			title: Localization.instance.Get("profile_change_user_name_title"),
			initText: _userData.name,
			characterLimit: 12,
			closeButtonParams: buttonLeft,
			submitButtonParams: buttonRight,
			onSubmitText: (text) => {
				if ( text != _userData.name ) {
					ProfileServiceGenerated.New().UserChangeName(
						name: text,
						onSuccess: () => {
							isSuccess = true;
							_userData.name = text;
							UserInputLimitWindow.CloseWindow();
						},
						onFailure: Singleton<SystemMessageManager>.Instance.HandleError
					);					
				} else {
					isSuccess = true;
					UserInputLimitWindow.CloseWindow();
				}
			},  
			onCloseComplete: () => {
				if (isSuccess) {
					OpenDialogWindow(
						title: Localization.instance.Get("profile_change_user_name_title"),
						body: Localization.instance.Get("profile_change_user_name_success_message"),
						buttonSpriteName: Button.CommonButtonSpriteName.Close,
						onCloseComplete: () => {
							SetupUserName(_userData.name);
						}
					);
				}
			},
			colorType: GetSystemMessageDialogColor()
		);
	}

	private void OnTapMessageEditButton()
	{
		var buttonLeft = DialogBase.CreateSpriteButtonParams (
			spriteName: Button.CommonButtonSpriteName.Close,
			colorType: GetSystemMessageDialogColor());
		buttonLeft.playSound = (int)SeId.Cancel;

		var buttonRight = DialogBase.CreateSpriteButtonParams (
			spriteName: Button.CommonButtonSpriteName.Change,
			colorType: GetSystemMessageDialogColor());
		buttonRight.playSound = (int)SeId.OK;

		// Same flow as the name editor, with a 150-character multiline input; on success
		// _currentMessage is updated and then shown through SetupUserMessage once the result
		// dialog closes.
		var isSuccess = false;
		UserInputLimitMultilineWindow.Open(
			title: Localization.instance.Get("profile_change_user_message_title"),
			initText: _currentMessage,
			characterLimit: 150,
			note: Localization.instance.Get("profile_change_user_message_notice"),
			useRetern: true,
			closeButtonParams: buttonLeft,
			submitButtonParams: buttonRight,
			onSubmitText: (text) => {
				if ( text != _currentMessage ) {
					ProfileServiceGenerated.New().UserChangeMessage(
						message: text,
						onSuccess: () => {
							isSuccess = true;
							_currentMessage = text;
							UserInputLimitMultilineWindow.CloseWindow();
						},
						onFailure: Singleton<SystemMessageManager>.Instance.HandleError
					);					
				} else {
					isSuccess = true;
					UserInputLimitMultilineWindow.CloseWindow();
				}
			},  
			onCloseComplete: () => {
				if (isSuccess) {
					OpenDialogWindow(
						title: Localization.instance.Get("profile_change_user_message_title"),
						body: Localization.instance.Get("profile_change_user_message_success_message"),
						buttonSpriteName: Button.CommonButtonSpriteName.Close,
						onCloseComplete: () => {
							SetupUserMessage(_currentMessage);
						}
					);
				}
			},
			colorType: GetSystemMessageDialogColor()
		);
	}

	private void OnTapFriendRequestButton()
	{
		var buttonLeft = DialogBase.CreateSpriteButtonParams (
			spriteName: Button.CommonButtonSpriteName.No,
			colorType: GetSystemMessageDialogColor());
		buttonLeft.playSound = (int)SeId.Cancel;

		// The confirm button takes its decide label from _atlas and the same button frame as the
		// No button, and calls RequestFriend when clicked.
		var buttonRight = new Button.ButtonParams(
			spriteName: "btn_blue_txt_decide",
			onClicked: RequestFriend,
			playSound: SeId.OK,
			labelAtlas: _atlas,
			buttonSpriteName: buttonLeft.buttonSpriteName);
		
		DialogWindow.Open(
			title: Localization.instance.Get("friend_apply_confirm_title"), 
			body: Localization.instance.Get("friend_apply_confirm_message"), 
			buttonParams1: buttonLeft,
			buttonParams2: buttonRight, 
			colorType: GetSystemMessageDialogColor(),
			// The request runs once this dialog has closed, so the result dialog it opens is not the closing one.
			isDelayButtonEvent: true);
	}

	private void RequestFriend()
	{
		// On success the Requested panel is shown once the result dialog closes; on failure only
		// the error handler runs and the panel stays as it was.
		FriendServiceGenerated.New ().Request (_userData.id,
			onSuccess: () => {
				OpenDialogWindow(
					title: Localization.instance.Get("friend_apply_success_title"),
					body: Localization.instance.Get("friend_apply_success_message"),
					buttonSpriteName: Button.CommonButtonSpriteName.Ok,
					onCloseComplete: () => {
						SetupUserContents(ContentsIndex.Requested);
					}
				);
			},
			onFailure: Singleton<SystemMessageManager>.Instance.HandleError
		);
	}

	private void OnTapMailSendButton()
	{
		// Addressed with the id and name from the detail response, or with the name as last
		// edited.
		SendMailWindow.Open (_userData.id, _userData.name);
	}

	private void OnTapBonusListButton()
	{
		Singleton<SceneManager>.Instance.ChangeScene<BonusListScene> (null, true);
	}

	public override void OnGlobalNaviBack()
	{
		// Goes back to the game when opened from one, which is also the case where GetNaviType
		// shows only the back button; otherwise it returns to the previous scene.
		if (_param != null && _param.gameData != null) {
			CommonScene.BackToPlayGameScene (_param.gameData);
		} else {
			Singleton<SceneManager>.Instance.BackScene ();
		}
	}

	private void OnTapFavoriteButton()
	{
		// Disabled while the request is pending, so a second tap cannot send the same toggle
		// again.
		if (_favoriteButton != null) {
			_favoriteButton.IsEnabled = false;
		}

		FriendServiceGenerated.New ().ChangeFavoriteStatus(
			targetId: _userData.id,
			status: !_isFavoriteFriend,
			onSuccess: () => {
				_isFavoriteFriend = !_isFavoriteFriend;
				// Re-enabled by method name after 0.25 s, so the name string must match
				// EnableFavoriteButton; on failure the button is re-enabled at once and the flag
				// stays as it was.
				Invoke("EnableFavoriteButton", 0.25f);
				UpdateFavoriteButtonSprite();
			},
			onFailure: (meta) => {
				EnableFavoriteButton();
				Singleton<SystemMessageManager>.Instance.HandleError(meta);
			}
		);
	}

	private void UpdateFavoriteButtonSprite()
	{
		if (_favoriteButtonSprite != null) {
			_favoriteButtonSprite.spriteName = _isFavoriteFriend ? "favorite_on" : "favorite_off";
			// MakePixelPerfect resizes the sprite to fit the newly chosen image.
			_favoriteButtonSprite.MakePixelPerfect();
		}
	}

	private void EnableFavoriteButton()
	{
		if (_favoriteButton != null) {
			_favoriteButton.IsEnabled = true;
		}
	}
}

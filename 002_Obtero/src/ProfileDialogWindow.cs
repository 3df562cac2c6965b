/*
 * Pops up a small profile window for one player and shows that player's rank, name, position,
 * stamina, weather, team and an animated avatar. InitWithParam must run first, because it stores
 * the setting and picks a button set. InitAsync then clears the view and requests the player
 * summary from the profile service, and whichever service callback returns completes the base
 * initialisation. Taps only record what to do and close the window; OnClose then changes scene or
 * invokes the stored callback with the player id.
 */
using UnityEngine;
using System;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

public class ProfileDialogWindow : WindowSceneRoot 
{
	/// <summary>
	/// Options for one opening: who to show, which buttons to use, and a callback per button that
	/// receives the player id on close. gameData is handed on to the scenes opened from here, and a
	/// defencePosition above zero selects a defence position icon.
	/// </summary>
	public class ProfileDialogSetting
	{
		public ProfileDialogWindow.ProfileDialogButtonSet buttonSet;
		public long targetUserId;
		public long targetPlayerId;
		public Action<long> onFriendRequestAccept;
		public Action<long> onFriendRequestReject;
		public Action<long> onFriendRequestCancel;
		public Action<long> onFriendRemove;
		public Action<long> onAdminChange;

		public GameData gameData;
		public int defencePosition;

		public ProfileDialogSetting(long targetUserId = 0, long targetPlayerId = 0, ProfileDialogWindow.ProfileDialogButtonSet buttonSet = ProfileDialogWindow.ProfileDialogButtonSet.Default,
			                        System.Action<long> onFriendRequestAccept = null, System.Action<long> onFriendRequestReject = null, System.Action<long> onFriendRequestCancel = null, System.Action<long> onFriendRemove = null, System.Action<long> onAdminChange = null, GameData gameData = null, int defencePosition = 0)
		{
			this.buttonSet = buttonSet;
			this.targetUserId = targetUserId;
			this.targetPlayerId = targetPlayerId;
			this.onFriendRequestAccept = onFriendRequestAccept;
			this.onFriendRequestReject = onFriendRequestReject;
			this.onFriendRequestCancel = onFriendRequestCancel;
			this.onFriendRemove = onFriendRemove;
			this.onAdminChange = onAdminChange;
			this.gameData = gameData;
			this.defencePosition = defencePosition;
		}
		
	}
	
	public enum ProfileDialogButtonSet{
		
		Default,
		Friend,
		FriendCancel,
		FriendRequest,
		AdminChange,
		
	}
		
	#region フィールド
	
	[SerializeField]
	private NumberImage _rank = null;
	
	[SerializeField]
	private UILabel _charaName = null;
	
	[SerializeField]
	private UISprite _position = null;
	
	[SerializeField]
	private StaminaSlider _stamina = null;

	[SerializeField]
	private PersonalEquipedParameters _equipedParams = null;

	[SerializeField]
	private ProfileAnimation _avatar = null;

	[SerializeField]
	private UISprite _weatherIcon;

	[SerializeField]
	private GameObject _gotoProfileButtonObj;

	[SerializeField]
	private UILabel _syllable = null;

	[SerializeField]
	private UILabel _teamName = null;

	[SerializeField]
	private GameObject _teamNameRoot = null;

	[SerializeField]
	private GameObject _teamButtonRoot = null;

	[SerializeField]
	private GameObject _defaultButtonSetObj = null;
	
	[SerializeField]
	private GameObject _friendRequestButtonSetObj = null;

	[SerializeField]
	private GameObject _friendButtonSetObj = null;
	
	[SerializeField]
	private GameObject _friendRequestCancelButtonSetObj = null;
	
	[SerializeField]
	private GameObject _adminChangeButtonSetObj = null;
	
	/// <summary>
	/// The completion passed to InitAsync, held until a service callback completes the base
	/// initialisation and then cleared.
	/// </summary>
	private Action _onCompleteAtInitAsync;
	
	private ProfileDialogWindow.ProfileDialogSetting _setting;

	/// <summary>
	/// The callback chosen by the last tapped action button; OnClose calls it once and then clears
	/// it.
	/// </summary>
	private Action<long> _onCloseAction;

	#endregion
	
	#region パブリックメソッド

	public override void Awake()
	{
		base.Awake();
		// The scene file wired the admin change set's button, the team button (under its root), the profile button and the close button.
		UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(_adminChangeButtonSetObj); m.name = "OnTapAdminChange"; m.target = gameObject; m.functionName = "OnTapAdminChange";
		// Each UIButtonMessage sends its functionName to this window, so these names must match
		// the private handlers below.
		m = NGUITools.AddChild<UIButtonMessage>(_teamButtonRoot); m.name = "OnTapGotoTeam"; m.target = gameObject; m.functionName = "OnTapGotoTeam";
		WireTaps(new GameObject[] { _gotoProfileButtonObj }, new string[] { "OnTapGotoProfile" });
		WireTaps("OnTapClose");
	}

	public override void InitWithParam(object sceneParam)
	{
		// Earlier state is cleared first, so a rejected parameter leaves no old setting behind for
		// InitAsync.
		_onCloseAction = null;
		_setting = null;

		if(sceneParam == null)
		{
			return;
		}
		ProfileDialogWindow.ProfileDialogSetting setting;
		if(sceneParam is ProfileDialogWindow.ProfileDialogSetting)
		{
			setting = sceneParam as ProfileDialogWindow.ProfileDialogSetting;
		}
		else if(sceneParam is long)
		{
			// A bare long or int is taken as a user id, with the player id left at 0 and the
			// Default button set.
			setting = new ProfileDialogWindow.ProfileDialogSetting(targetUserId: (long)sceneParam);
		}
		else if(sceneParam is int)
		{
			setting = new ProfileDialogWindow.ProfileDialogSetting(targetUserId: (int)sceneParam);
		}
		else
		{
			Debug.LogError("不正確的參數");
			return;
		}
		// The team name stays hidden until a response brings a non-empty name.
		_teamName.text = string.Empty;
		_teamNameRoot.SetActive(false);

		if (setting == null) {
			Debug.LogError("不正確的參數");
			return;
		}
		_setting = setting;
		SetButtons(_setting.buttonSet);
	}
	
	public override void InitAsync (Action onComplete)
	{
		_onCompleteAtInitAsync = onComplete;
		
		_rank.SetNumber(0);
		_charaName.text = string.Empty;
		_position.spriteName = string.Empty;
		
		// Without a setting, the method logs and returns without ever calling onComplete.
		if (_setting == null) {
			Debug.LogError("set setting params!!");
			return;
		}
		
		// The team button is hidden whenever a TeamTopScene or TeamMemberListScene is already
		// active.
		_teamButtonRoot.SetActive(Singleton<SceneManager>.Instance.GetActiveScene<TeamTopScene>() == null && Singleton<SceneManager>.Instance.GetActiveScene<TeamMemberListScene>() == null);
		
		ProfileServiceGenerated.New()
							   .Simple(userId:_setting.targetUserId, 
							           playerId:_setting.targetPlayerId, 
							           onSuccess:this.OnResponseService, 
							           onFailure:this.OnFailureService);

	}

	protected override void Preformat ()
	{
		// The pooled avatar is returned before base cleanup, so the next opening gets an instance
		// through a fresh InitIntance.
		_avatar.ReleaseAvatar();
		base.Preformat ();
	}
	
	public override void Format ()
	{
		_onCompleteAtInitAsync = null;
		
		base.Format ();
	}
	
	private void OnResponseService(ProfilePlayerSimpleData profileData, int friendStatus){
		
		// The ids from the response replace the requested ones, so later navigation and close
		// callbacks use the ids the server returned.
		_setting.targetUserId = profileData.userId;
		_setting.targetPlayerId = profileData.id;
		
		_avatar.playerData = profileData;
		
		_equipedParams.SetParameter((Obtero.Const.FieldingPositionType)profileData.positionType, profileData.validAbility, profileData.stamina);

		_rank.SetNumber(profileData.rank);
		_charaName.text = profileData.name;
		// Example: defencePosition 0 shows the position type icon from the profile, while a
		// positive value is cast to DefencePosition and that icon is shown instead.
		_position.spriteName = _setting.defencePosition <= 0? SpriteNameUtil.GetPositionTypeIconSpriteName(37, (Obtero.Const.FieldingPositionType)profileData.positionType):
			                                                   SpriteNameUtil.GetPositionIconSpriteName(37, (Obtero.Const.DefencePosition)_setting.defencePosition);
		_stamina.SetStamina(profileData.stamina, profileData.maxStamina);
		_syllable.text = profileData.syllable;
		_teamId = profileData.teamId;
		_teamName.text = profileData.teamName;
		_teamNameRoot.SetActive(!string.IsNullOrEmpty(profileData.teamName));
		Weather.SetWeatherIcon(_weatherIcon, profileData.playerWeatherAttribute, Weather.IconSize.Normal);
		// Base initialisation completes only here or in OnFailureService; the stored completion is
		// then cleared so it cannot run twice.
		base.InitAsync(_onCompleteAtInitAsync);
		_onCompleteAtInitAsync = null;
	}
	
	protected override void OnPopupCompleted()
	{
		// The avatar is played only after the popup animation finishes.
		_avatar.Play(null, PlayerAvatarAnimation.Direction.FrontRight);

		base.OnPopupCompleted();
	}
	
	public override void StartScene()
	{
		_avatar.SetUp();
		_avatar.UpdateAtlas();
		base.StartScene();
	}
	
	/// <summary>
	/// On failure the error is reported and initialisation still completes, leaving the fields
	/// cleared by InitAsync on screen.
	/// </summary>
	private void OnFailureService(Metadata metadata)
	{
		Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		base.InitAsync(_onCompleteAtInitAsync);
		_onCompleteAtInitAsync = null;
	}
	#endregion
	
	#region プライベートメソッド
	
	/// <summary>
	/// ボタンの表示を切り替えるのための対応下
	/// </summary>
	void SetButtons(ProfileDialogButtonSet buttonSet){
		
		// Each of these four sets is shown only for its own value, so at most one is visible;
		// AdminChange hides all four.
		_defaultButtonSetObj.gameObject.SetActive((buttonSet == ProfileDialogWindow.ProfileDialogButtonSet.Default));
		_friendRequestButtonSetObj.gameObject.SetActive((buttonSet == ProfileDialogWindow.ProfileDialogButtonSet.FriendRequest));
		_friendButtonSetObj.gameObject.SetActive((buttonSet == ProfileDialogWindow.ProfileDialogButtonSet.Friend));
		_friendRequestCancelButtonSetObj.gameObject.SetActive((buttonSet == ProfileDialogWindow.ProfileDialogButtonSet.FriendCancel));
		
		var isAdmin = (buttonSet == ProfileDialogWindow.ProfileDialogButtonSet.AdminChange);
		_adminChangeButtonSetObj.SetActive(isAdmin);
		// The admin set and the go-to-profile button are never visible together.
		_gotoProfileButtonObj.SetActive(!isAdmin);
	}
	
	/// <summary>
	/// プロフィール画面へ
	/// </summary>
	private void OnTapGotoProfile()
	{
		this._isGotoProfile = true;
		this.Close();
	}
	
	private void OnTapGotoTeam()
	{
		this._isGotoTeam = true;
		this.Close();
	}

	private void OnTapClose()
	{
		this.Close();
	}
	
	private void OnTapFriendRequestAccept()
	{
		// Without a configured callback, this tap just closes the window like OnTapClose.
		if (this._setting.onFriendRequestAccept != null) {
			this._onCloseAction = this._setting.onFriendRequestAccept;
		}
		this.Close();
	}
	
	private void OnTapFriendRequestReject()
	{
		if (this._setting.onFriendRequestReject != null) {
			this._onCloseAction = this._setting.onFriendRequestReject;
		}
		this.Close();
	}
	
	private void OnTapFriendRequestCancel()
	{
		if (this._setting.onFriendRequestCancel != null) {
			this._onCloseAction = this._setting.onFriendRequestCancel;
		}
		this.Close();
	}
	
	private void OnTapFriendRemove()
	{
		if (this._setting.onFriendRemove != null) {
			this._onCloseAction = this._setting.onFriendRemove;
		}
		this.Close();
	}
	
	private void OnTapAdminChange()
	{
		if (this._setting.onAdminChange != null) {
			this._onCloseAction = this._setting.onAdminChange;
		}
		this.Close();
	}
	
	protected override void OnClose ()
	{
		base.OnClose ();
				
		// Navigation runs after base.OnClose: the profile scene opens by user id, and team top
		// opens with the team id from the last successful response.
		if (this._isGotoProfile) {
			this._isGotoProfile = false;
			Singleton<SceneManager>.Instance.ChangeScene<ProfileScene>(new ProfileScene.Param(this._setting.targetUserId, gameData: this._setting.gameData));
		}else if (this._isGotoTeam) {
			this._isGotoTeam = false;
			Obtero.Service.ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(_teamId, this._setting.gameData, false);
		}
			
		// The setting is cleared only when a callback ran; the id passed is the current
		// targetPlayerId, which a successful response replaces.
		if (this._onCloseAction != null) {
			this._onCloseAction(this._setting.targetPlayerId);
			this._onCloseAction = null;
			this._setting = null;
		}
	}
	#endregion
		
	#region WindowRoot

	public override bool TryClose ()
	{
		// A close request is handled like the close button and is always accepted.
		this.OnTapClose();
		return true;
	}

	#endregion

	/// <summary>
	/// Set by the profile and team taps, and read and reset once in OnClose.
	/// </summary>
	private bool _isGotoProfile = false;
	private bool _isGotoTeam = false;
	private int _teamId;
}

/*
 * Shows who holds the strategy-board role for the team and lets the player take or give up that
 * role. InitAsync fetches the current holder and draws it through SetupFacilitator before letting
 * the scene finish loading. Init binds the character speech scene, and StartScene makes it speak.
 * Taking or giving up the role each goes through a confirmation dialog, a server update under a
 * loading overlay, and a result dialog whose callback redraws the page with the player the server
 * returned. One pooled avatar is kept in _playerAvatar, reused across redraws and released in
 * Format.
 */
using UnityEngine;
using Obtero.Common;
using Models = Obtero.Models.Data;
using Obtero.Service;
using System;
using Beltelio;

public class TeamStrategyFacilitatorScene : SceneRoot {
	[SerializeField]
	CharacterSerifScene.Param _characterSerifParam = null;
	[SerializeField]
	BarWithTitle.Param _barWithTitleParam = null;
	CharacterSerifScene _characterSerif = null;
	[SerializeField]
	UILabel _userNameLabel = null;
	[SerializeField]
	UISprite _positionIcon = null;
	[SerializeField]
	UILabel _loginLabel = null;
	[SerializeField]
	UIWidget _avatarContainer = null;
	
	[SerializeField]
	Button _becomeFacilitatorButton = null;
	[SerializeField]
	Button _giveupFacilitatorButton = null;
	
	[SerializeField]
	GameObject _haveFacilitatorRoot = null;
	[SerializeField]
	GameObject _noFacilitatorRoot = null;
	
	/// <summary>
	/// Taken from the pool on the first redraw that has a holder and kept until Format; a redraw
	/// with no holder does not release it.
	/// </summary>
	PlayerAvatarAnimation _playerAvatar = null;

	public override void Awake ()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake ();
		// as the scene file wired: become, give up and help
		WireTaps (new GameObject[] { _becomeFacilitatorButton.gameObject, _giveupFacilitatorButton.gameObject }, new string[] { "OnTapBecomeFacilitator", "OnTapGiveupFacilitator" });
		WireTaps ("OnTapHelpButton");
	}

	public override void InitAsync (Action onComplete)
	{
		// 作戦ボード責任者を取得
		var service = new TeamStrategyService ();
		// base.InitAsync runs on both success and failure, so the scene finishes loading even if
		// the fetch fails. On failure SetupFacilitator is not called, and both roots keep whatever
		// state they already had.
		service.StrategyBoardFacilitatorDetail (
			(player) => {
				SetupFacilitator(player);
				base.InitAsync(onComplete);
			}, 
			(metadata) => {
				SystemMessageManager.Instance.HandleError (metadata);
				base.InitAsync(onComplete);
			});
	}

	public override void Init ()
	{
		base.Init ();

		// CharacterSerifScene is loaded alongside this scene through relativeScenes set in Awake.
		// StartScene uses the reference taken here, so Init has to come first.
		_characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();
		_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
	}
	
	public override void StartScene ()
	{
		base.StartScene ();

		string text = Localization.instance.Get("team_strategy_facilitator_serif");
		_characterSerif.Appear(text, null);
	}
	
	/**
	 * 作戦ボード責任者設定
	 */
	void SetupFacilitator(Obtero.Models.Data.StrategyFacilitatorPlayerData player) {
		if (player != null){
			// 見せる
			_haveFacilitatorRoot.SetActive(true);
			_noFacilitatorRoot.SetActive(false);
			
			// The raw positionType is cast to the enum and looked up at icon size 37, the same
			// size TeamMemberInfo uses.
			var positionType = (Obtero.Const.FieldingPositionType)player.positionType;
			_positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, positionType);
			_userNameLabel.text = player.name;
			_loginLabel.text = Beltelio.Util.DateTimeUtil.ParseToGapString(player.lastAccessedAt);
			
			// When another player holds the role, the become button stays visible but disabled.
			// The holder sees only the give-up button.
			if (player.userId != Obtero.Models.Data.MyUserData.Instance.id){
				// 他人
				_becomeFacilitatorButton.gameObject.SetActive(true);
				_becomeFacilitatorButton.IsEnabled = false;
				_giveupFacilitatorButton.gameObject.SetActive(false);
			}else{
				// 自分
				_giveupFacilitatorButton.gameObject.SetActive(true);
				_becomeFacilitatorButton.gameObject.SetActive(false);
			}
			
			var avatarAnimationData = Models.PlayerAvatarAnimationData.Create (player, Models.PlayerAvatarAnimationData.CostumeType.Normal);
			// The avatar is reused across redraws, so after a role change only its data, parent,
			// transform and pose are set again.
			if (_playerAvatar == null) {
				_playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			}
			_playerAvatar.gameObject.SetActive(true);
			_playerAvatar.transform.parent = _avatarContainer.transform;
			_playerAvatar.transform.localScale = Vector3.one;
			_playerAvatar.transform.localPosition = Vector3.zero;
			// The avatar's render queue follows the container widget.
			_playerAvatar.renderQueueAdjuster.targetWidget = _avatarContainer;
			_playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
			_playerAvatar.SetUp (avatarAnimationData, 
				() => {
					// Format clears _playerAvatar, so the pose is skipped if the avatar was
					// released before this callback runs.
					if (_playerAvatar != null) {
						_playerAvatar.StandThenPause ();
					}
				});
		}else{
			// 見えなくする
			_haveFacilitatorRoot.SetActive(false);
			_noFacilitatorRoot.SetActive(true);
			_becomeFacilitatorButton.gameObject.SetActive(true);
			// With no holder, the become button is shown and enabled.
			_becomeFacilitatorButton.IsEnabled = true;
			_giveupFacilitatorButton.gameObject.SetActive(false);
		}
	}
	
	/**
	 * 作戦ボード責任者ボタン
	 */
	void OnTapBecomeFacilitator() {
		DialogWindow.Open(Localization.instance.Get("team_strategy_facilitator_update_confirm_title"), 
		                  Localization.instance.Get("team_strategy_facilitator_update_confirm_body"), 
		                  new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel)
		                  , new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, BecomeFacilitator, SeId.OK)
		                  , null, true
		                  );
	}
	
	void BecomeFacilitator() {
		var service = new TeamStrategyService ();
		Singleton<LoadingManager>.Instance.DisplayLoading ();
		// Makes the same update call as GiveupFacilitator, but passes null where that method
		// passes true. The loading overlay is hidden on both outcomes before any dialog opens.
		service.StrategyBoardFacilitatorUpdate (null, 
			(player) => {
				Singleton<LoadingManager>.Instance.HideLoading ();
				// The callback given to the result dialog redraws the page with the player the
				// server returned.
				DialogWindow.Open(Localization.instance.Get("team_strategy_facilitator_update_success_title"), 
				                  Localization.instance.Get("team_strategy_facilitator_update_success_body"), new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Button)
				                  , null, 
				                  () => { SetupFacilitator(player); }, false);
			}, 
			(metadata) => {
				Singleton<LoadingManager>.Instance.HideLoading ();
				SystemMessageManager.Instance.HandleError (metadata);
			});
	}
	
	/**
	 * 作戦ボード責任者ボタン
	 */
	void OnTapGiveupFacilitator() {
		// The NotCancel button only closes the dialog. The button drawn with the Cancel sprite is
		// the one that confirms giving up the role.
		DialogWindow.Open(Localization.instance.Get("team_strategy_facilitator_giveup_confirm_title"), 
		                  Localization.instance.Get("team_strategy_facilitator_giveup_confirm_body"), 
		                  new Button.ButtonParams(Button.CommonButtonSpriteName.NotCancel, null, SeId.Cancel)
		                  , new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, GiveupFacilitator, SeId.OK)
		                  , null, true
		                  );
	}
	
	void GiveupFacilitator() {
		var service = new TeamStrategyService ();
		Singleton<LoadingManager>.Instance.DisplayLoading ();
		service.StrategyBoardFacilitatorUpdate (true, 
			(player) => {
				Singleton<LoadingManager>.Instance.HideLoading ();
				DialogWindow.Open(Localization.instance.Get("team_strategy_facilitator_giveup_success_title"), 
				                  Localization.instance.Get("team_strategy_facilitator_giveup_success_body"), new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Button)
				                  , null, 
				                  () => { SetupFacilitator(player); }, false);
			}, 
			(metadata) => {
				Singleton<LoadingManager>.Instance.HideLoading ();
				SystemMessageManager.Instance.HandleError (metadata);
			});
	}
	
	/**
	 * ヘルプボタン
	 */
	void OnTapHelpButton() {
		SceneManager.Instance.ChangeScene<HelpDetailScene>(Models.HelpSectionLargeData.AnchorName.AboutStrategist, true);
	}

	public override void Format ()
	{
		// Releases the avatar and clears the field, so the next SetupFacilitator takes a new one
		// from the pool and any pending SetUp callback does nothing.
		if (_playerAvatar != null) {
			_playerAvatar.Release ();
			_playerAvatar = null;
		}

		base.Format ();
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get ("header_team_strategy_facilitator");
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack ()
	{
		// Unlike MyTeamScene, back always leaves this scene.
		SceneManager.Instance.BackScene ();
	}
}

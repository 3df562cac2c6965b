/*
 * Drives the world selection step of registration. InitAsync sorts the master world list, picks
 * the saved or first world, rebuilds one image and one button per world, sizes the invite-code
 * input and sets the invite widgets' depths. A coroutine then waits for the invite-campaign layout
 * and all image loads before the base finishes. OnChangeWorld and OnChangeInviteCode switch
 * between picking a listed world and typing an invite code, keeping _currentWorldId and
 * _isInviteCodeMode in step. OnOkButtonClick stores either the picked world or the world of a
 * server-checked code and slides to avatar confirmation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Models.Data;

public class RegisterWorldScene : SceneRoot {

	/// <summary>
	/// Minimum length of a code: RegisterCode rejects shorter input, and the input's character
	/// limit adds the longest world code to it.
	/// </summary>
	const int USER_CODE_LENGTH = 8;

	[SerializeField] RegisterWorldImage _imagePrefab;
	[SerializeField] RegisterWorldButton _buttonPrefab;
	[SerializeField] Transform _imageRoot;
	[SerializeField] UITable _buttonTable;
	[SerializeField] GameObject _inviteCodeRoot;	// 招待コードを入力するルート
	[SerializeField] SelectEffect _inviteCodeSelectEffect;
	[SerializeField] UIInput _inputCode;
	[SerializeField] GameObject _inviteGuardPanel;
	[SerializeField] GameObject _inviteGuardButton;
	[SerializeField] UIWidget[] _inviteObjects;
	[SerializeField] UIAnchor _buttonTableAnchor;

	RegisterScene _registerScene;

	List<RegisterWorldImage> _images = new List<RegisterWorldImage>();
	List<RegisterWorldButton> _buttons = new List<RegisterWorldButton>();
	/// <summary>
	/// Id of the highlighted world, or 0 while no listed world is picked, as in invite-code mode.
	/// </summary>
	int _currentWorldId;
	/// <summary>
	/// Depth step between world images; each image uses the depths from its offset plus 2 to its
	/// offset plus 4.
	/// </summary>
	int _worldImageDepthOffset = 3;
	bool _isInviteCodeMode;
	/// <summary>
	/// Images still loading; set to the world count in InitAsync and decremented by each image's
	/// load callback.
	/// </summary>
	int _loadWorldImageCount;

	public override void Awake() {
		base.Awake();
		// as the scene file wired: the invite code's button
		WireTaps(new GameObject[] { _inviteGuardButton }, new string[] { "OnChangeInviteCode" });
	}

	public override void InitAsync(System.Action onComplete) {

		var worlds = MasterDataManager.worlds;
		SortOrderExt.ExecuteSortByOrder(worlds);
		var state = TutorialService.New().GetFirstTutorialState();
		// A saved id of 0 or less means no choice yet, so the first sorted world is used, or 0
		// when the list is empty.
		if(state.worldId <= 0) {
			_currentWorldId = (worlds.Count > 0) ? worlds[0].id : 0;
		}
		else {
			_currentWorldId = state.worldId;
		}

		// Previous clones are destroyed and the lists cleared so that a repeated InitAsync does
		// not add duplicates.
		foreach(RegisterWorldImage image in _images) {
			Destroy(image.gameObject);
		}
		_images.Clear();

		foreach(RegisterWorldButton button in _buttons) {
			Destroy(button.gameObject);
		}
		_buttons.Clear ();

		_loadWorldImageCount = worlds.Count;
		foreach(WorldData world in worlds) {
			RegisterWorldImage image = _imagePrefab.CloneGameObject(_imageRoot);
			// The offset grows by three per image, so with three worlds the offsets are 0, 3 and
			// 6.
			image.Setup(world, _images.Count * _worldImageDepthOffset);
			image.name = string.Format("{00:0}.worldimage", world.sortOrder);
			image.SetWorldImage(() => { _loadWorldImageCount--; });
			_images.Add(image);
			
			RegisterWorldButton button = _buttonPrefab.CloneGameObject(_buttonTable.transform);
			button.Setup(OnChangeWorld, world);
			button.name = string.Format("{00:0}.worldbutton", world.sortOrder);
			_buttons.Add(button);
		}

		int maxWorldCodeLength = 0;
		foreach(var world in MasterDataManager.worlds) {
			if(maxWorldCodeLength < world.worldCode.Length) {
				maxWorldCodeLength = world.worldCode.Length;
			}
		}
		// Puts the invite widgets above every image: with three worlds they start at depth 12,
		// while the last image's highest depth is 6 + 4 = 10.
		int worldImageDepth = (_images.Count + 1) * _worldImageDepthOffset;
		for(int i = 0; i < _inviteObjects.Length; i++) {
			_inviteObjects[i].depth = worldImageDepth + i;
		}

		// With a longest world code of 3 characters, the limit is 8 + 3 = 11.
		_inputCode.characterLimit = USER_CODE_LENGTH + maxWorldCodeLength;
		_inviteCodeRoot.gameObject.SetActive(false);

		SetInvitationCampaignButton(() => {
			base.InitAsync(onComplete);
		});
	}

	/// <summary>
	/// 招待キャンペーンのボタンを表示
	/// </summary>
	public void SetInvitationCampaignButton(System.Action onComplete) {
		StartCoroutine(CoSetInvitationCampaignButton(onComplete));
	}

	/// <summary>
	/// 招待キャンペーンのボタンを表示するコルーチン
	/// </summary>
	public IEnumerator CoSetInvitationCampaignButton(System.Action onComplete) {

		// キャンペーンのデータを取得
		var campaign = MasterDataManager.GetInvitationCampaign();
		// The invite option shows only when the Apple guard is off, the campaign function is
		// enabled and a campaign exists.
		bool isEnabledCode = !ApplicationLogic.Instance.isAppleGuard &&
			ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Invitation_Campaign) &&
			campaign != null;
		_inviteGuardPanel.SetActive(isEnabledCode);
		_inviteGuardButton.SetActive(isEnabledCode);
		if(MasterDataManager.worlds.Count == 2 && !isEnabledCode) {
			_buttonTableAnchor.enabled = true;
		}

		// 配置を更新
		yield return null;
		_buttonTable.Reposition();

		// ワールド画像のロードが終わってから行う
		while(_loadWorldImageCount > 0) {
			yield return null;
		}

		if(onComplete != null) {
			onComplete();
		}
	}

	public override void StartScene() {
		base.StartScene();

		string message = Localization.instance.Get("tut_button_select_world");
		_registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
		_registerScene.SetOkButtonLabel(message);
		_registerScene.SetOkButtonEnable(true);
		_registerScene.SetButtonEvents(OnOkButtonClick, OnBackButtonClick);
		_registerScene.SlideInContents(SlideObject.SlideDirection.Right);

		SlideObject.onCompleteOnce += OnSlideComplete;

		// Selects the current world at once; OnSlideComplete repeats this after the slide ends and
		// also shows the prompt text.
		OnChangeWorld(MasterDataManager.GetWorld(_currentWorldId));
	}

	void OnChangeInviteCode() {
		if(_isInviteCodeMode) {
			return;
		}

		// Clears the world selection first, because OnChangeWorld also resets _isInviteCodeMode,
		// which must then be set true after it.
		OnChangeWorld(null);
		_isInviteCodeMode = true;
		_inviteCodeSelectEffect.Select(true);
		_inviteCodeRoot.gameObject.SetActive(true);
	}

	void OnChangeWorld(WorldData world) {
		_isInviteCodeMode = false;
		_inviteCodeSelectEffect.Select(false);
		_inviteCodeRoot.gameObject.SetActive(false);

		// A null world hides every image, deselects every button and sets the id to 0.
		_currentWorldId = (world != null) ? world.id : 0;
		foreach(RegisterWorldImage image in _images) {
			image.Select(world);
		}

		foreach(RegisterWorldButton button in _buttons) {
			button.Select(world);
		}
	}

	void OnSlideComplete() {
		string message = Localization.instance.Get("register_select_world_message");
		_registerScene.AppearText(message);

		OnChangeWorld(MasterDataManager.GetWorld(_currentWorldId));
	}

	void OnBackButtonClick() {
		this.SlideToScene<RegisterNameScene>(SlideObject.SlideDirection.Right);
	}

	public void OnOkButtonClick() {
		if(_isInviteCodeMode) {
			RegisterCode();
		}
		else {
			TutorialService.New().SetInviteCode(string.Empty);
			TutorialService.New().SetWorldId(_currentWorldId);
			this.SlideToScene<RegisterAvatarConfirmScene>(SlideObject.SlideDirection.Left);
		}
	}

	void RegisterCode() {
		string code = _inputCode.value;
		// Checks run in order: empty input, fewer than USER_CODE_LENGTH characters, then no world
		// matching the code. Each failed check opens a dialog and stops.
		if(string.IsNullOrEmpty(code)) {
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("register_invite_fail_title"),
				Localization.instance.Get("register_invite_fail_empty"),
				SystemMessageManager.DialogButtonType.Ok);
			return;
		}
		if(code.Length < USER_CODE_LENGTH) {
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("register_invite_fail_title"),
				Localization.instance.Get("register_invite_fail_shortage"),
				SystemMessageManager.DialogButtonType.Ok);
			return;
		}

		WorldData codeOwnerWorld = MasterDataManager.GetWorldFromUserCode(code);
		if(codeOwnerWorld == null) {
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("register_invite_fail_title"),
				Localization.instance.Get("register_invite_fail_not_found_match_world"),
				SystemMessageManager.DialogButtonType.Ok);
			return;
		}

		// The code and its world id are stored, and the scene advances, only after the server
		// confirms the code exists and the player accepts the confirmation dialog.
		RootService.New().CheckExistUserCode(
			code,
			onSuccess: () => {
				RegisterCodeConfirmDialogWindow.Open(
					codeOwnerWorld.worldCode,
					() => {
						TutorialService.New().SetInviteCode(code);
						TutorialService.New().SetWorldId(codeOwnerWorld.id);
						this.SlideToScene<RegisterAvatarConfirmScene>(SlideObject.SlideDirection.Left);
					}
				);
			},
			onFailure: (meta) => {
				Singleton<SystemMessageManager>.Instance.HandleError(meta);
			}
		);
	}
}

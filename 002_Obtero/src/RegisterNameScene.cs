/*
 * Handles the name-entry step of registration inside the active RegisterScene host. InitAsync sets
 * up all avatars and only finishes loading when that setup calls back. StartScene shows the stored
 * avatar, or the first one, sets up the host's label and OK/back handlers, and restores any stored
 * name. Once the slide completes, it shows the prompt and plays the stand animation. OK stays tied
 * to InputValidator.isValid on every input change. Pressing OK saves the name, then slides to
 * world selection, or records the current world id and slides to avatar confirmation when worlds
 * are disabled.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class RegisterNameScene : SceneRoot
{
	public RegisterNameInfo nameInfoMain;

	[UnityEngine.SerializeField]
	private UIInput _nameInput;

	private AvatarData _currentAvatar;

	private RegisterScene registerScene;

	private InputValidator _inputValidator;

	public override void Awake()
	{
		// The scene file listed its content as slide objects; the avatar view slides here.
		if (slideObjects.Length == 0) slideObjects = new SlideObject[] { nameInfoMain.gameObject.AddComponent<SlideObject>() };
		base.Awake();
		// The scene file's name input carried an InputValidator.
		if (_nameInput.GetComponent<InputValidator>() == null) _nameInput.gameObject.AddComponent<InputValidator>();
	}

	public override void Init()
	{
		base.Init();

		_inputValidator = _nameInput.GetComponent<InputValidator>();
		_inputValidator.maxWidth = 6;

		// This handler is added in Init and removed in Format, so each init adds only one
		// subscription.
		EventDelegate.Add(_nameInput.onChange, UpdateButtonState);
	}

	public override void InitAsync (Action onComplete)
	{
		TutorialService service = TutorialServiceGenerated.New ();
		List<AvatarData> avatars = service.GetAvatars ();
		FirstTutorialState state = service.GetFirstTutorialState();
		nameInfoMain.AllAvatarSetUp (avatars, state.positionType, () => {
			base.InitAsync (onComplete);
		});
	}

	public override void StartScene()
	{
		base.StartScene();

		TutorialService service = TutorialServiceGenerated.New ();
		List<AvatarData> avatars = service.GetAvatars ();
		FirstTutorialState state = service.GetFirstTutorialState();
		// With no stored avatar, the first one is used, which requires the avatar list to hold at
		// least one entry.
		this._currentAvatar = ((state.avatar == null) ? avatars [0] : state.avatar);

		nameInfoMain.SetUp (_currentAvatar, state.positionType);
		nameInfoMain.AvatarChange (_currentAvatar);

		string okButtonLabel = Localization.instance.Get ("tut_button_select_name");
		registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
		registerScene.SetOkButtonLabel(okButtonLabel);
		registerScene.SetOkButtonEnable(true);
		registerScene.SetButtonEvents(OnOkButtonClick, OnBackButtonClick);
		registerScene.SlideInContents(SlideObject.SlideDirection.Right);

		// A restored name is validated again. An empty name leaves OK disabled and coloured as
		// disabled.
		if (!string.IsNullOrEmpty(state.userName))
		{
			_nameInput.value = state.userName;
			UpdateButtonState();
		}
		else
		{
			SetButtonState(false);
		}

		SlideObject.onCompleteOnce += OnSlideComplete;
	}

	public override void Format()
	{
		base.Format();

		EventDelegate.Remove(_nameInput.onChange, UpdateButtonState);
	}

	void UpdateButtonState()
	{
		// Both the enabled state and the colour of OK follow the validator.
		SetButtonState(_inputValidator.isValid);
	}

	void SetButtonState(bool isValid)
	{
		this.registerScene.SetOkButtonEnable(isValid);
		this.registerScene.SetOkButtonColor(isValid ? ColorSelector.GetColorByName("btn_default") : ColorSelector.GetColorByName("btn_disable"));
	}

	void OnSlideComplete()
	{
		string message = Localization.instance.Get("register_select_name_message");
		registerScene.AppearText(message);

		nameInfoMain.avatarDisplay.currentAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
	} 

	void OnSelectAvatar(AvatarData avatar)
	{
		if(_currentAvatar == avatar)
		{
			return;
		}

		_currentAvatar = avatar;

		var state = TutorialServiceGenerated.New().GetFirstTutorialState ();
		nameInfoMain.SetUp (avatar, state.positionType);
		nameInfoMain.AvatarChange (avatar);
		nameInfoMain.avatarDisplay.currentAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
	}

	void OnBackButtonClick()
	{
		// Restores the enabled look of OK before sliding back to the position step.
		SetButtonState(true);
		
		this.SlideToScene<RegisterPositionScene>(SlideObject.SlideDirection.Right);
	}

	public void OnOkButtonClick()
	{
		// Checks validity again, so a tap does nothing while the name is invalid.
		if (_inputValidator.isValid)
		{
			TutorialServiceGenerated.New().SetUserName(_nameInput.value, () => {

				if (Obtero.Logic.ApplicationLogic.IsEnableWorld ()) {
					this.SlideToScene<RegisterWorldScene> (SlideObject.SlideDirection.Left);
				} else {
					FirstTutorialState state = TutorialServiceGenerated.New ().GetFirstTutorialState ();
					// When there is no current world, the world id is set to 0.
					state.worldId = MyUserData.Instance.currentWorld != null ? MyUserData.Instance.currentWorld.id : 0;
					this.SlideToScene<RegisterAvatarConfirmScene> (SlideObject.SlideDirection.Left);
				}
			}, Singleton<SystemMessageManager>.Instance.HandleError);
		}
	}
}

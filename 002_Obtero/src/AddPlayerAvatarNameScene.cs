/*
 * Name-entry page of the add-player flow, shown inside AddPlayerScene's frame. InitAsync shows the
 * avatar held in the AvatarState from AvatarService. StartScene takes over the frame's OK and back
 * buttons and restores any name typed earlier, and every edit re-checks the InputValidator to
 * enable or disable OK. OK sends the name to AvatarService and slides on to the check page only
 * when that call succeeds; back slides to the position page.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using System.Collections.Generic;

using MasterData				  		= Obtero.Common.MasterDataManager;

using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class AddPlayerAvatarNameScene : SceneRoot 
{
	public override void Awake()
	{
		// The page slides inside the add-player frame, which its scene file named as a parent scene.
		relativeScenes = new string[] { "AddPlayerScene" };
		base.Awake();
		// The scene file's name input carried an InputValidator.
		_nameInput.gameObject.AddComponent<InputValidator>();
	}

    [SerializeField] private AvatarDisplay			_avatarDisplay;
    [SerializeField] private UIInput				_nameInput;

	private AddPlayerScene							_addPlayerScene;
	private InputValidator							_inputValidator;

    public override void InitAsync(System.Action onComplete)
    {
    	AvatarState avatarState = AvatarService.New().GetState();

        var avatarData = new System.Collections.Generic.List<AvatarData>();
        avatarData.Add(MasterData.GetAvatar(avatarState.avatarId));

        // Only the stored avatar is loaded, as a one-item list, and it is displayed at once.
        _avatarDisplay.AllAvatarSetUp(avatarData, avatarState.positionType, null);
        _avatarDisplay.DisplayAvatarChange(avatarData[0]);

		base.InitAsync(onComplete);
    }
	
	public override void StartScene()
	{
		base.StartScene();

		_addPlayerScene = SceneManager.Instance.GetActiveScene<AddPlayerScene>();

		AvatarState avatarState = AvatarService.New().GetState();
		if(!string.IsNullOrEmpty(avatarState.playerName))
		{
			// 戻ってきた場合は、入っていた名前をセット
			_nameInput.value = avatarState.playerName;
		}
		else
		{
			// 来た場合、デフォルトの名前(空)をセット
			_nameInput.value = string.Empty;
		}

		// _inputValidator is assigned in Init, so this line depends on Init having run before
		// StartScene.
		_addPlayerScene.SetOkButtonEnable(_inputValidator.isValid);

		string spriteName = "btn_yellow_txt_select2";
		_addPlayerScene.SetOkButtonLabel(spriteName);

		_addPlayerScene.SetButtonEvents(OnOkButtonClick, OnBackButtonClick);

		SlideObject.onCompleteOnce += OnSlideComplete;
	}

	private void OnSlideComplete()
	{
		_addPlayerScene.AppearText("add_player_input_name_message");
	}

	public override void Init()
	{
		base.Init();
		// Picks up the component Awake added; without it GetComponent returns null and every later
		// isValid read throws.
		_inputValidator = _nameInput.GetComponent<InputValidator>();
		_inputValidator.maxWidth = 6;
		
		// Format removes this handler again, so repeated Init and Format cycles don't stack copies
		// of it.
		EventDelegate.Add(_nameInput.onChange, onNameChange);
	}

	public override void Format()
	{
		base.Format();

		SlideObject.onCompleteOnce -= OnSlideComplete;

		EventDelegate.Remove(_nameInput.onChange, onNameChange);
	}

	public void onNameChange()
	{
		_addPlayerScene.SetOkButtonEnable(_inputValidator.isValid);
	}

	private void OnOkButtonClick()
	{
		// An invalid name makes the click do nothing, even if the button was somehow pressed.
		if(_inputValidator.isValid)
		{
			// The slide to the check page waits for the service to accept the name; on failure the
			// page stays put and the error goes to the system message handler.
			AvatarService.New().SetPlayerName(_nameInput.value,
				delegate
				{
					this.SlideToScene<AddPlayerCheckScene>(SlideObject.SlideDirection.Left, null);
				},
				delegate (Metadata metadata) 
				{
					SystemMessageManager.Instance.HandleError(metadata);
				}
			);
		}
	}

	public void OnBackButtonClick()
	{
		this.SlideToScene<AddPlayerPositionScene>(SlideObject.SlideDirection.Right);
	}
}

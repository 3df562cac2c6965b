/*
 * Handles the position step of registration, where the player picks pitcher or fielder, and writes
 * the pick straight into FirstTutorialState.positionType. InitAsync shows the stored avatar and
 * passes the RegisterPosition checkpoint, finishing loading whether that call succeeds or fails.
 * StartScene fetches the host RegisterScene before anything else uses it, applies the stored
 * position, and locks any position the state cannot register. SetPosition updates the toggles,
 * name, description, icon, avatar, animation and OK state together.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero;
using Obtero.Models.State;

public class RegisterPositionScene : SceneRoot
{
	[UnityEngine.SerializeField]
	private SelectEffect[] _positionSelects;

	[UnityEngine.SerializeField]
	private UILabel _positionName;

	[UnityEngine.SerializeField]
	private UISprite _positionIcon;

	[UnityEngine.SerializeField]
	private UILabel _positionDescription;

	[UnityEngine.SerializeField]
	private Button _pitcherButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _pitcherLimit;

	[UnityEngine.SerializeField]
	private Button _fielderButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _fielderLimit;

	[UnityEngine.SerializeField]
	private AvatarDisplay _avatarDisplay;

	private RegisterScene registerScene;

	private FieldingPositionType _currentPosition;

	public override void Awake ()
	{
		// The scene file listed its content as slide objects; the avatar view slides here.
		if (slideObjects.Length == 0) slideObjects = new SlideObject[] { _avatarDisplay.gameObject.AddComponent<SlideObject>() };
		base.Awake();
		// The scene file wired the two position buttons to these handlers.
		_pitcherButton.onClicked = OnPitcherButtonClick;
		_fielderButton.onClicked = OnFielderButtonClick;
	}

	public override void InitAsync (Action onComplete)
	{
		FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();
		List<AvatarData> avatars = new List<AvatarData>();
		// Only the avatar stored in the tutorial state is shown.
		avatars.Add(state.avatar);
		_avatarDisplay.AllAvatarSetUp(avatars, state.positionType, null);
		_avatarDisplay.DisplayAvatarChange (avatars[0]);

		TutorialServiceGenerated.New().PassCheckPoint(TutorialService.CheckPoint.RegisterPosition, () => {
			base.InitAsync(onComplete);
		}, (Obtero.Models.Data.Metadata metadata) => {
			base.InitAsync(onComplete);
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
	}

	public override void StartScene ()
	{
		base.StartScene();
		registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();

		FirstTutorialState state = TutorialServiceGenerated.New ().GetFirstTutorialState();
		// Runs before the two button checks so that _currentPosition already holds the stored
		// value when they test it.
		SetPosition(state.positionType);
		SetPitcherButton (state.CanRegister (FieldingPositionType.Pitcher));
		SetFielderButton (state.CanRegister (FieldingPositionType.Fielder));

		bool isValid = (state.positionType != FieldingPositionType.None);
		registerScene.SetOkButtonEnable(isValid);

		string okButtonLabel = Localization.instance.Get ("tut_button_select_position");
		registerScene.SetOkButtonLabel(okButtonLabel);
		registerScene.SetButtonEvents (OnOkButtonClick, OnBackButtonClick);

		SlideObject.onCompleteOnce += OnSlideComplete;
	}

	void OnSlideComplete()
	{
		string message = Localization.instance.Get("register_select_position_message");
		registerScene.AppearText(message);
	} 

	void OnPitcherButtonClick()
	{
		SetPosition (FieldingPositionType.Pitcher);
	}
	void OnFielderButtonClick()
	{
		SetPosition (FieldingPositionType.Fielder);
	}

	void SetPosition(FieldingPositionType positionType)
	{
		FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();
		state.positionType = positionType;
		_currentPosition = positionType;

		// The toggle index is the enum's integer value minus one. A value that gives an index
		// outside the array selects no toggle.
		var toggleId = (int)positionType - 1;
		for (var i = 0; i < _positionSelects.Length; ++i)
		{
			var isSelected = (i == toggleId);
			_positionSelects[i].Select(isSelected);
		}

		_positionName.text = positionType.GetName();
		_positionDescription.text = positionType.GetDescription();
		// The icon sprite name is "board_img_" followed by the position's label.
		_positionIcon.spriteName = "board_img_" + positionType.GetLabel();
		_positionIcon.MakePixelPerfect ();

		_avatarDisplay.DisplayAvatarChange (state.avatar);

		bool isValid = (positionType != FieldingPositionType.None);
		registerScene.SetOkButtonEnable(isValid);

		_avatarDisplay.PlayPositionAnimation (_currentPosition);
	}

	void SetPitcherButton(bool canRegister)
	{
		_pitcherLimit.SetActive(!canRegister);
		this._pitcherButton.IsEnabled = canRegister;

		// When pitcher is locked and currently selected, the selection moves to fielder.
		if (!canRegister && _currentPosition == FieldingPositionType.Pitcher) {
			this.SetPosition (FieldingPositionType.Fielder);
		}
	}

	void SetFielderButton(bool canRegister)
	{
		_fielderLimit.SetActive(!canRegister);
		this._fielderButton.IsEnabled = canRegister;

		if (!canRegister && _currentPosition == FieldingPositionType.Fielder) {
			this.SetPosition (FieldingPositionType.Pitcher);
		}
	}

	void OnOkButtonClick()
	{
		FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();
		// OK only advances once a position other than None has been chosen.
		if (state.positionType != FieldingPositionType.None)
		{
			this.SlideToScene<RegisterNameScene>(SlideObject.SlideDirection.Left);
		}
	}

	void OnBackButtonClick()
	{
		this.SlideToScene<RegisterAvatarScene>(SlideObject.SlideDirection.Right);
	}
}

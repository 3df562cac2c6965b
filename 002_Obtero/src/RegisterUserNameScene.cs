/*
 * Lets the player enter a user name during registration. Init ties the input's change event to
 * UpdateButtonState, which enables OK only while the InputValidator reports valid, and Format
 * removes that handler again. StartScene prefills any name kept in the tutorial state. Next sends
 * the name to the tutorial service and, on success, slides to RegisterCheckScene.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;

public class RegisterUserNameScene : SceneRoot {
	[SerializeField] UIInput _nameInput;
	[SerializeField] Button _okButton;

	InputValidator _inputValidator;

	public override void Init() {
		base.Init ();

		_inputValidator = _nameInput.GetComponent<InputValidator>();
		_inputValidator.maxWidth = 6;
		EventDelegate.Add(_nameInput.onChange, UpdateButtonState);
	}

	public override void InitAsync(System.Action onComplete) {

		// As in RegisterTopScene, base.InitAsync runs on both outcomes, so a failed checkpoint
		// still lets the scene finish loading.
		TutorialService.New().PassCheckPoint(
			TutorialService.CheckPoint.RegisterName,
			onSuccess: () => {
				base.InitAsync(onComplete);
			},
			onFailure: (Metadata metadata) => {
				base.InitAsync(onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			}
		);

	}

	public override void Format() {
		base.Format ();

		EventDelegate.Remove(_nameInput.onChange, UpdateButtonState);
	}

	void UpdateButtonState() {
		_okButton.IsEnabled = _inputValidator.isValid;
	}

	public override void StartScene() {
		base.StartScene();

		FirstTutorialState state = TutorialService.New().GetFirstTutorialState();
		if (!string.IsNullOrEmpty(state.userName)) {
			_nameInput.value = state.userName;
		}
		// Called right after the prefill so the OK button reflects the current input as soon as
		// the scene starts.
		UpdateButtonState();

		RegisterScene registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
		registerScene.SetActiveContents(true);
		registerScene.SetActiveButtons(false, false);

		string message = Localization.instance.Get("tut_serif_quest_username");
		registerScene.AppearText(message);
	}

	public void Next() {

		TutorialService.New().SetUserName(_nameInput.value,
			onSuccess: () => {
				this.SlideToScene<RegisterCheckScene>(SlideObject.SlideDirection.Left);
			},
			onFailure: Singleton<SystemMessageManager>.Instance.HandleError
		);

	}

}

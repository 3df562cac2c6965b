/*
 * Opens the registration flow's welcome talk. InitAsync builds a one-line story from localized
 * text, opens it in a large talk scene, and marks the avatar-registration tutorial checkpoint
 * before letting the base finish loading. StartScene slides the parent RegisterScene's contents
 * out. Closing the talk calls GotoRegisterAvatarScene, which resets the parent's text and buttons
 * and slides on to the avatar scene.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Service;

public class RegisterTopScene : SceneRoot {

	RegisterScene registerScene;

	public override void Awake() {
		// The scene file named RegisterScene as its parent scene.
		relativeScenes = new string[] { "RegisterScene" };
		base.Awake();
	}

	public override BgmId bgmId { 
		get {
			return BgmId.Common;
		}
	} 

	/// <summary>
	/// base.InitAsync runs in both the success and the failure callback, so loading completes even
	/// when the checkpoint call fails; a failure also hands its metadata to the error handler.
	/// </summary>
	public override void InitAsync(System.Action onComplete) {

		string serif = Localization.instance.Get("register_top_obtero_wellcome");
		string buttonLabel = Localization.instance.Get("tut_button_obtero_wellcome");
		StoryData story = StoryData.CreateStory(
			serif,
			201,
			Obtero.Const.CharacterType.Cutie,
			Obtero.Const.CharacterStanding.Left,
			Obtero.Const.CharacterExpression.Normal
		);

		TalkLargeScene.Open(
			story,
			GotoRegisterAvatarScene,
			closeType: TalkSceneBase.CloseType.Auto,
			shield: false,
			buttonParams: new Button.ButtonParamsForLabelText(buttonLabel)
			);

		TutorialService.New().PassCheckPoint(
			TutorialService.CheckPoint.RegisterAvatar,
			onSuccess: () => {
				base.InitAsync(onComplete);
			},
			onFailure: (Metadata metadata) => {
				base.InitAsync(onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			}
		);
	}

	public override void StartScene() {

		base.StartScene();

		registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
		registerScene.SlideOutContents(SlideObject.SlideDirection.Right);
	}

	void GotoRegisterAvatarScene () {

		// Returns early when the parent scene is already destroyed, because every following step
		// goes through it.
		if (IsDestroiedObject(registerScene)) {
			return;
		}

		registerScene.AppearText(string.Empty);
		registerScene.SetButtonEvents(null, null);
		registerScene.SetActiveButtons(true, true);

		Singleton<SceneManager>.Instance.RemoveScene<CharacterSerifScene>();
		this.SlideToScene<RegisterAvatarScene>(SlideObject.SlideDirection.Left);
	}
}

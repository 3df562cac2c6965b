/*
 * Lets the player choose between a farm path and a common path during registration, and keeps that
 * choice in RegisterState.selectedFarm. StartScene hides the choice. The choice is shown again
 * with the farm option preselected once any active large talk scene has been handed the completion
 * callback and removed, or at once when no talk scene is active. The two toggle buttons flip the
 * flag and redraw both panels. Decide hides the choice, shows the back button, and plays a
 * character talk whose button moves on to the scene for that path. Back brings the choice back and
 * keeps the earlier selection.
 */
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;
using UnityEngine;

public class RegisterFarmsSelectScene : SceneRoot
{
	[SerializeField]
	private GameObject _selectionRoot;

	[SerializeField]
	private TypingText _typingText;

	[SerializeField]
	private GameObject _farmPanel;

	[SerializeField]
	private GameObject _commonPanel;

	[SerializeField]
	private ToggleSelectButton _farmButton;

	[SerializeField]
	private ToggleSelectButton _commonButton;

	[SerializeField]
	private GameObject _backButton;

	private RegisterState _state;

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.Empty;
	}

	public override void Awake ()
	{
		base.Awake ();
		// The scene file wired these taps; its decide button sat in the selection.
		_farmButton.button.onClicked = OnTapFarmButton;
		_commonButton.button.onClicked = OnTapCommonButton;
		// Builds the decide button object under the selection root and points its UIButtonMessage
		// at OnTapDecideButton on this scene.
		GameObject decide = new GameObject ("_decideButton");
		decide.transform.parent = _selectionRoot.transform;
		UIButtonMessage m = decide.AddComponent<UIButtonMessage> (); m.target = gameObject; m.functionName = "OnTapDecideButton";
		m = _backButton.AddComponent<UIButtonMessage> (); m.target = gameObject; m.functionName = "OnTapBackButton";
	}

	public override void StartScene ()
	{
		base.StartScene ();
		// Every handler below reads _state, so they all depend on StartScene having run first.
		_state = RegisterServiceGenerated.New ().GetState();
		_selectionRoot.SetActive (false);
		_backButton.SetActive (false);

		TalkBase.TalkCompleteDelegate onCompleteTalk = delegate {
			_selectionRoot.SetActive(true);
			// Each time StartScene runs, the farm option becomes the default, even if the player
			// chose common earlier. The back flow does not reset the choice.
			_state.selectedFarm = true;
			UpdateFarmSelectDisplay();
			PlayHeaderTypingText();
		};

		// An active talk scene gets this completion callback and is then removed. Without one, the
		// choice is shown at once.
		TalkLargeScene talkLargeScene = Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
		if(talkLargeScene != null)
		{
			TalkLargeScene.TalkLargeSceneParam param = new TalkLargeScene.TalkLargeSceneParam ();
			param.onComplete = onCompleteTalk;
			talkLargeScene.InitWithParam(param);
			talkLargeScene.Remove(false);
		} else {
			onCompleteTalk.Invoke();
		}
	}

	/// <summary>
	/// With the farm option chosen, the farm panel and button are active and the common ones are
	/// off; the reverse holds otherwise. Exactly one panel of the pair is ever shown.
	/// </summary>
	private void UpdateFarmSelectDisplay()
	{
		var isFarmSelected = _state.selectedFarm;

		_farmPanel.SetActive (isFarmSelected);
		_farmButton.selectEffect.Select (isFarmSelected);

		_commonPanel.SetActive (!isFarmSelected);
		_commonButton.selectEffect.Select (!isFarmSelected);
	}

	private void OnTapCommonButton()
	{
		// Tapping the option that is already chosen does nothing.
		if (_state.selectedFarm == false) 
		{
			return;
		}

		_state.selectedFarm = false;	
		UpdateFarmSelectDisplay();
	}

	private void OnTapFarmButton()
	{
		if (_state.selectedFarm == true) 
		{
			return;
		}

		_state.selectedFarm = true;
		UpdateFarmSelectDisplay();
	}

	private void OnTapDecideButton()
	{
		_selectionRoot.SetActive (false);
		_backButton.SetActive (true);

		if (_state.selectedFarm) {
			FarmFlow ();
		} else {
			CommonFlow();
		}
	}

	private void OnTapBackButton()
	{
		_backButton.SetActive (false);

		TalkBase.TalkCompleteDelegate onCompletePlayTalk = delegate {
			_selectionRoot.SetActive(true);
			UpdateFarmSelectDisplay();
			PlayHeaderTypingText();
		};

		TalkLargeScene talkLargeScene = Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
		if(talkLargeScene != null)
		{
			TalkLargeScene.TalkLargeSceneParam param = new TalkLargeScene.TalkLargeSceneParam ();
			param.onComplete = onCompletePlayTalk;
			talkLargeScene.InitWithParam(param);
			talkLargeScene.Remove(false);
		} else {
			onCompletePlayTalk.Invoke();
		}
	}

	private void FarmFlow()
	{
		var message = Localization.instance.Get ("team_tutorial_beginner_questionnaire_cutie_message");
		var buttonText = Localization.instance.Get ("tut_button_questionnaire_ask");

		// Being in any of the three kickout tutorial phases makes the talk button do a full scene
		// change to the questionnaire. In every other case it slides right to the beginner
		// enquete.
		var isKickedOut = MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.TeamKickout) 
		                  || MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.FarmExpiredKickout)
		                  || MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.FarmKickout);

		if (isKickedOut) {
			ActiveTalkLargeScenePlay (buttonText, delegate {
				Singleton<SceneManager>.Instance.ChangeScene<RegisterQuestionnaireScene> (null, true);
			}, null, message);

		} else {
			ActiveTalkLargeScenePlay (buttonText, delegate {
			    this.SlideToScene<RegisterBeginnerEnqueteScene>(SlideObject.SlideDirection.Right, null, true);
			}, null, message);
		}
	}

	/// <summary>
	/// The common path leads to RegisterFarmTeamRecommendScene with selectedFarm false, so that
	/// scene loads position-based team recommendations.
	/// </summary>
	private void CommonFlow()
	{
		var message = Localization.instance.Get ("team_tutorial_selected_normal_cutie_message");
		var buttonText = Localization.instance.Get ("tut_button_obtero_wellcome");
		ActiveTalkLargeScenePlay (buttonText, delegate {
			this.SlideToScene<RegisterFarmTeamRecommendScene>(SlideObject.SlideDirection.Left, null, true);
		}, null, message);
	}

	private void PlayHeaderTypingText()
	{
		var text = Localization.instance.Get ("team_tutorial_farm_header_text");
		// Clears the text first so the header types out from empty rather than from the previous
		// text.
		_typingText.text = string.Empty;
		_typingText.ChangeText (text, 0.5f);
	}

	/// <summary>
	/// Builds a Cutie story from the given lines. It plays the story on the active large talk
	/// scene, or opens a new one when none is active, and labels the talk's button with buttonText.
	/// Every caller here passes null for onClickedTalkButton.
	/// </summary>
	private void ActiveTalkLargeScenePlay(string buttonText, TalkBase.TalkCompleteDelegate onComplete, Action onClickedTalkButton, params string[] serifs) 
	{
		var story = StoryData.CreateStory (serifs, 201, CharacterType.Cutie);
		var activeScene = Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
		if(activeScene == null)
		{
			TalkLargeScene.Open (story, onComplete, null, TalkSceneBase.CloseType.Auto, false, new Button.ButtonParamsForLabelText(buttonText, null, onClickedTalkButton));
		} else {
			activeScene.Play(story, onComplete,null,TalkSceneBase.CloseType.Auto, false, new Button.ButtonParamsForLabelText(buttonText, null, onClickedTalkButton));
		}
	}
}

/*
 * Runs the farm questionnaire step of registration. StartScene loads the questions into
 * RegisterTeamFarmEnquete and shows them with a back button. The enquete's confirm button calls
 * OnTapConfirm by name. That method hides the form, stores the answers in the register state so
 * they come back if the form is shown again, plays a short talk and then slides to the farm team
 * recommendation. Back returns to farm selection.
 */
using UnityEngine;
using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class RegisterQuestionnaireScene : SceneRoot
{
    #region Properties
    [SerializeField]
    private GameObject _enqueteRoot;
    [SerializeField]
    private RegisterTeamFarmEnquete _farmEnquete;
    [SerializeField]
    private GameObject _backButton;
    #endregion //Properties

    #region Private Methods
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the back button
        WireTaps(new GameObject[] { _backButton }, new string[] { "OnTapBackButton" });
    }

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}

    public override void StartScene ()
	{
		base.StartScene ();
        // Passes 1 as the farm league id and false for isAppealOrAnswer; answers saved earlier are
        // reloaded inside SetQuestions.
        _farmEnquete.SetQuestions(1, false);
        _enqueteRoot.SetActive(true);
        _backButton.SetActive(true);
    }

    /// <summary>
    /// Not called from this class; the confirm button's UIButtonMessage sends this method name, so
    /// renaming it breaks the tap.
    /// </summary>
    private void OnTapConfirm()
    {
        _enqueteRoot.SetActive(false);
        _backButton.SetActive(false);
        RegisterServiceGenerated.New().GetState().oldAnswers = _farmEnquete.choices;

        StoryData story = StoryData.CreateStory(new string[] { Localization.instance.Get("team_tutorial_beginner_answer_cutie_message") },
                                                     201,
                                                     CharacterType.Cutie,
                                                     CharacterStanding.Left,
                                                     CharacterExpression.Normal);

        // The talk's onComplete does the navigation; the button carries no handler of its own.
        TalkLargeScene.Open( story,
                             onComplete: () =>
                             {
                                 this.SlideToScene<RegisterFarmTeamRecommendScene>(SlideObject.SlideDirection.Left, null, true);
                             },
                             closeType: TalkSceneBase.CloseType.Auto,
                             buttonParams: new Button.ButtonParamsForLabelText( Localization.instance.Get( "team_kickout_team_transfer_button_text" ), null, null, SeId.Button ) );
    }
    
    /// <summary>
    /// Referenced by its name string in Awake's WireTaps call.
    /// </summary>
    private void OnTapBackButton()
    {
        Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
        SlideToScene<RegisterFarmsSelectScene>( SlideObject.SlideDirection.Left, null, true );
    }
    #endregion //Private Methods
}

/*
 * Handles the return to registration after a kickout tutorial phase. InitAsync crossfades to the
 * common music and only then lets the base init run. Init reads the current tutorial phase class
 * and opens a talk whose completion slides to the next step. Team kickouts and expired beginner
 * farms go to the farm team recommendation, and farm kickouts go to farm selection. Any other
 * phase logs an error and goes to the top scene.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;

public class RegisterTeamKickoutScene : SceneRoot
{
    #region Properties
    #endregion

    #region Private Methods
    /// <summary>
    /// Read from the user's league in Init and written to the log.
    /// </summary>
    private int _leagueId;

    protected override CommonScene.NaviType GetNaviType()
    {
		return CommonScene.NaviType.Empty;
	}

    public override void InitAsync( System.Action onComplete )
	{
        Beltelio.Singleton<SoundManager>.Instance.Crossfade(BgmId.Common, 1, 
            () => {
                // The crossfade callback is what completes the scene's init, so the scene is not
                // ready until the crossfade reports back.
                base.InitAsync( onComplete );
        });
    }

	public override void Init()
	{
		base.Init();
        _leagueId = MyUserData.Instance.league.id;

        var state = RegisterServiceGenerated.New().GetState();
        var tutorialPhase = MasterDataManager.GetTutorialPhase(MyUserData.Instance.userTutorialPhase.tutorialPhaseId);

        Debug.Log("Tutorial phase: " + tutorialPhase.phaseClass);
        Debug.Log("League ID: " + _leagueId);

        // Matches on the phase class string, so these case labels must equal that text exactly.
        switch (tutorialPhase.phaseClass)
        {
            case "TeamKickout":
            {
                // Clears the farm flag so the later team confirmation uses JoinNewTeam rather than
                // JoinNewTeamInFarm.
                state.selectedFarm = false;
                var story = StoryData.CreateStory(
                    new string[] { Localization.instance.Get("team_kickout_back_cutie_message"),
                        Localization.instance.Get("team_kickout_selection_cutie_message_common_not_enable_farm") },
                        201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
                ProcessInternal(story, GotoRegisterFarmTeamRecommendScene);
            }
            break;
            case "FarmExpiredKickout":
            {
                var story = StoryData.CreateStory(
                    new string[] { Localization.instance.Get("team_kickout_back_cutie_message"),
                        Localization.instance.Get("team_kickout_selection_cutie_message_beginner") },
                        201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
                // true switches the button to the beginner-farm-expired label; selectedFarm keeps
                // whatever value the state already holds.
                ProcessInternal(story, GotoRegisterFarmTeamRecommendScene, true);
            }
            break;
            case "FarmKickout":
            {
                var story = StoryData.CreateStory(
                    new string[] { Localization.instance.Get("team_kickout_back_cutie_message") },
                    201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
                ProcessInternal(story, GotoRegisterFarmSelectScene);
            }
            break;
            default:
            {
                Debug.LogErrorFormat("Entered a error phase:D {0}", tutorialPhase.phaseClass);
                // For an unknown phase, it goes straight to the top scene without a talk.
                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TopScene>(null, false);
            }
            break;
        }
      }

      private void ProcessInternal(StoryData story, TalkBase.TalkCompleteDelegate onComplete, bool isBeginnerFarmExpired = false)
      {
          string buttonText = isBeginnerFarmExpired ? Localization.instance.Get("tut_button_beginner_farm_expired") 
                                                    : Localization.instance.Get("team_kickout_back_button_text");
          // The button has no handler of its own; the talk's onComplete does the navigation.
          TalkLargeScene.Open( story,
              onComplete: onComplete,
              onTalkComplete: null,
              closeType: TalkSceneBase.CloseType.Auto,
              buttonParams: new Button.ButtonParamsForLabelText(buttonText, onClicked:null),
              panelDepth: 9
              );
      }
    

    private void GotoRegisterFarmTeamRecommendScene()
    {
        SlideToScene<RegisterFarmTeamRecommendScene>( SlideObject.SlideDirection.Left, null, true );
    }

    private void GotoRegisterFarmSelectScene()
    {
        SlideToScene<RegisterFarmsSelectScene>( SlideObject.SlideDirection.Left, null, true );
    }


	#endregion
}

/*
 * Confirms the team chosen during registration and joins it through a talk window whose OK button
 * starts the join. Init picks one of four join calls: users in a kickout tutorial phase transfer
 * to a new team, others make a first join, and state.selectedFarm chooses the farm variant of
 * each. On success, a handler marks the join complete, refreshes the navi and plays a follow-up
 * story in the same TalkLargeScene. A first join then leads to the tutorial movie or the demo
 * game, while a transfer goes through TopSceneChangeProcess to the top scene. Until a join
 * succeeds, the back navi closes the talk and returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;

public class RegisterTeamConfirmScene : SceneRoot
{
	#region Properties

	#endregion //Properties

	#region Private Methods

	// SceneRoot Methods
    private bool _isJoinTeamCompleted = false;
    protected override CommonScene.NaviType GetNaviType ()
	{
		return _isJoinTeamCompleted ? CommonScene.NaviType.NoneBackGold 
        : CommonScene.NaviType.Empty;
	}

	public override void Init ()
	{
		base.Init();
		// Reset on every init so a reopened scene starts with back enabled.
		_isJoinTeamCompleted = false;

		StoryData story = null;
		Button.ButtonParamsForLabelText okButton = null;

        // True in any of the three kickout phases; the join is then a transfer rather than a first
        // join.
        var isKickout = MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamKickout) || MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmExpiredKickout) || MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmKickout);
		var state = RegisterServiceGenerated.New().GetState();
		if (isKickout)
        {
			story = StoryData.CreateStory(Localization.instance.Get("team_kickout_team_confirm_cutie_message"),
				201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
            
            // The label is the same either way; only the join call differs by selectedFarm.
            okButton = state.selectedFarm
                     ? new Button.ButtonParamsForLabelText(Localization.instance.Get("team_kickout_team_confirm_button_text"), onClicked: JoinNewTeamInFarm)
                     : new Button.ButtonParamsForLabelText(Localization.instance.Get("team_kickout_team_confirm_button_text"), onClicked: JoinNewTeam);
        }
        else
        {
            var team = state.team;
		    // The localized text is a format string, and the team name fills its first
		    // placeholder.
		    story = StoryData.CreateStory(string.Format(Localization.instance.Get("tut_serif_confirm_join_team"), team.name),
			    201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);

            okButton = state.selectedFarm 
                     ? new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_tutton_confirm_join_team"), onClicked: JoinFirstTeamInFarm )
                     : new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_tutton_confirm_join_team"), onClicked: JoinFirstTeam);
        }

		// Opened with manual close; the success handlers later look this window up as the active
		// TalkLargeScene and play the next story in it.
		TalkLargeScene.Open( story,
				onComplete: null,
				onTalkComplete: null,
				closeType: TalkSceneBase.CloseType.Manual,
				buttonParams: okButton );
	}

	private void JoinFirstTeam()
	{
		var team = RegisterServiceGenerated.New().GetState().team;
		RegisterServiceGenerated.New().JoinFirstTeam( team.id , JoinFirstTeamSuccess, Beltelio.Singleton<SystemMessageManager>.Instance.HandleError );
	}

	private void JoinFirstTeamInFarm()
	{
		var team = RegisterServiceGenerated.New().GetState().team;
		// The farm variant of the first join shares JoinFirstTeamSuccess with the plain one.
		RegisterServiceGenerated.New().JoinFirstTeamAsFarm( team.id , JoinFirstTeamSuccess, Beltelio.Singleton<SystemMessageManager>.Instance.HandleError );
	}
	
    private void JoinNewTeam()
	{
		var team = RegisterServiceGenerated.New().GetState().team;
		TeamServiceGenerated.New().Transfer(team.id , JoinNewTeamSuccess,  Beltelio.Singleton<SystemMessageManager>.Instance.HandleError );
	}

	private void JoinNewTeamInFarm()
	{
		var team = RegisterServiceGenerated.New().GetState().team;
		// A farm transfer reports success through JoinNewTeamInFarmSuccess, which does the same
		// follow-up as JoinNewTeamSuccess.
		TeamFarmServiceGenerated.New().FarmTransfer(team.id, JoinNewTeamInFarmSuccess, Beltelio.Singleton<SystemMessageManager>.Instance.HandleError );
	}

	private void JoinFirstTeamSuccess()
	{
        _isJoinTeamCompleted = true;
        // Rebuilds the navi now that GetNaviType returns NoneBackGold.
        SetupGlobalNavi();

        string resultText = Localization.instance.Get("tut_tutton_join_team_after");
        StoryData story = null;

		story = StoryData.CreateStory(Localization.instance.Get("tut_serif_join_team_after"),
				201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Joy);
        
        // Reuses the talk window opened in Init instead of opening a new one.
        var talkScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();

        talkScene.Play(story, onComplete: () => {

            // The movie scene is used only when the tutorial manager has a movie file; otherwise
            // the movie load is stopped and the demo game plays.
            if(Beltelio.Singleton<TutorialManager>.Instance.hasMovieFile == true){
                StartCoroutine(CoToTutorialMovieScene());
            }
            else{
                Beltelio.Singleton<TutorialManager>.Instance.StopLoadTutorialMovie();
                StartCoroutine(CoToTutorialDemoGameScene());
            }
        },
			onTalkComplete: null,
			closeType: TalkSceneBase.CloseType.Auto,
			buttonParams: new Button.ButtonParamsForLabelText(resultText, onClicked: null) );
	}

    /// <summary>
    /// Loads the tutorial game constants, then the alternate data for the main player's fielding
    /// position. Only after both succeed does it change to TownScene with a loading screen; a
    /// failure at either step goes to the error handler and ends the chain.
    /// </summary>
    private void ChangeToTownScene()
    {   
        TutorialServiceGenerated.New().TutorialGameConstJson(
            onSuccess: () => {
                TutorialServiceGenerated.New().TutorialGameAltJson(
                    MyUserData.Instance.mainPlayer.fieldingPositionType,
                    onSuccess: () => {
                        ChangeWithLoadingScene(typeof(TownScene), true);
                    },
                    onFailure: ( Obtero.Models.Data.Metadata meta ) => {
                        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( meta );
                    }
                );
            },
            onFailure: ( Obtero.Models.Data.Metadata meta ) => {
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( meta );
            }
        ); 
    }

	private void JoinNewTeamSuccess ( TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, 
        ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber,int? hasTeamQuestionnaire )
	{
        _isJoinTeamCompleted = true;
        SetupGlobalNavi();

		StoryData story = StoryData.CreateStory(Localization.instance.Get("team_kickout_team_transfer_cutie_message"),
		    201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Joy);

		var talkScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
		talkScene.Play( story,
				onComplete : ChangeSceneByKickout,
				onTalkComplete: null,
				closeType : TalkSceneBase.CloseType.Auto,
				buttonParams : new Button.ButtonParamsForLabelText( Localization.instance.Get( "team_kickout_team_transfer_button_text" ), onClicked: null) );
	}

	private void JoinNewTeamInFarmSuccess ( TeamLargeData team, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, 
        ProfileService.TeamMemberRequestStatus status, int backgroundImageNumber, int? hasTeamQuestionnaire )
	{
        _isJoinTeamCompleted = true;
        SetupGlobalNavi();

        StoryData story = StoryData.CreateStory(Localization.instance.Get("team_kickout_team_transfer_cutie_message"),
                201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Joy);

        var talkScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
        talkScene.Play( story,
                onComplete : ChangeSceneByKickout,
                onTalkComplete: null,
				closeType : TalkSceneBase.CloseType.Auto,
                buttonParams : new Button.ButtonParamsForLabelText( Localization.instance.Get( "team_kickout_team_transfer_button_text" ), onClicked: null) );
    }

	/// <summary>
	/// チームキックアウト時のシーン切替
	/// </summary>
	private void ChangeSceneByKickout()
	{
		// Hands the scene change to TopSceneChangeProcess, with ChangeWithLoadingScene for changes
		// and OnResumeGame for resumes.
		TopSceneChangeProcess.StartProcess( ChangeWithLoadingScene, OnResumeGame );
	}

	private void OnResumeGame( TopSceneChangeProcess.ResumeScene resumeScene )
	{
		// The requested resumeScene is ignored, and every resume goes to TopScene.
		ChangeToTopScene();
	}

	private void ChangeToTopScene()
	{
		ChangeWithLoadingScene( typeof( TopScene ), true );
	}
	#endregion //Private Methods

	#region Top Navi
	
	public override void OnGlobalNaviBack ()
	{
		// After a join, the back navi does nothing, so the user cannot leave during the follow-up.
		if ( !_isJoinTeamCompleted )
		{
			Beltelio.Singleton<SceneManager>.Instance.RemoveScene<TalkLargeScene>( false );
			BackScene();
		}
	}

	private IEnumerator CoToTutorialDemoGameScene(){
		// Starts a 2-second music fade and waits 1 second of it before changing scene.
		Beltelio.Singleton<SoundManager>.Instance.StopFade(2.0f);
		yield return new WaitForSeconds(1.0f);
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TutorialDemoGameScene>();
	}

	/// <summary>
	/// Same timing as CoToTutorialDemoGameScene, ending in the movie scene instead.
	/// </summary>
	private IEnumerator CoToTutorialMovieScene(){
		Beltelio.Singleton<SoundManager>.Instance.StopFade(2.0f);
		yield return new WaitForSeconds(1.0f);
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TutorialMovieScene>();
	}
	#endregion
}

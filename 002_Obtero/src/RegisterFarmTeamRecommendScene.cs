/*
 * Lists recommended teams during registration and lets the player pick one. InitAsync picks the
 * source from RegisterState.selectedFarm. With a farm, it runs a questionnaire farm search and
 * takes at most the first three appeal boards. Otherwise, it asks the registration service for
 * teams that suit the main player's position. Both success paths fill the list through
 * OnGetTeamsFinish, which then calls base InitAsync so that loading completes. Both failure paths
 * also call base InitAsync before showing the error. Picking a team stores it and slides to the
 * confirmation scene.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using UnityEngine.Serialization;

public class RegisterFarmTeamRecommendScene : SceneRoot
{
	[SerializeField]
	private GameObject _selectTeamRoot;
	[FormerlySerializedAs("teamListContent"), SerializeField]
	private ListContainer _teamListContent;
	[SerializeField]
	private GameObject _backButton;
	private bool _showBackButton;

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.Empty;
	}

	public override void Awake ()
	{
		// The scene file's list held a TeamFarmListItem prefab.
		_teamListContent.SetListItemPrefab (Resources.Load<TeamFarmListItem> ("TeamFarmListItem"));
		// as the scene file wired: the back and other-team buttons
		WireTaps (new GameObject[] { _backButton }, new string[] { "OnTapBack" });
		WireTaps ("OnOtherTeamButtonClick");
		base.Awake ();
	}

	public override void Init ()
	{
		base.Init ();
		// SetBackButton is registered for the end of the next scene change, and it removes itself
		// when it runs.
		Singleton<SceneManager>.Instance.AddOnFinishChangeScene (new SceneManager.OnFinishChangeScene (this.SetBackButton));
	}

	public override void InitAsync (Action onComplete)
	{
		RegisterState state = RegisterServiceGenerated.New ().GetState ();

		//Check if user has from a farm team
		if (state.selectedFarm) {
			FarmService farmService = new FarmService ();
			var appealState = TeamAppealBoardServiceGenerated.New ().GetState ();
			// The success callback takes no arguments, so it reads the teams from the appeal-board
			// state object fetched above.
			farmService.FarmSearchByQuestionnaire (1, state.oldAnswers, 1, new FarmServiceGenerated.OnSuccessFarmSearchByQuestionnaire (() => {
				var teams = new List<TeamLargeData> (3);
				// With five boards, indices 0 to 2 are added. With two boards, both are added and
				// a warning is logged.
				if(appealState.farmTeamAppealBoards.Count >= 3)
				{
					for (int i = 0; i < 3; ++i)
					{
						teams.Add(appealState.farmTeamAppealBoards[i].team);
					}
				} else {
					Debug.LogWarning("Appeal Team less than 3! Team count: " + appealState.farmTeamAppealBoards.Count);
					foreach(var team in appealState.farmTeamAppealBoards)
					{
						teams.Add(team.team);
					}
				}
				OnGetTeamsFinish (onComplete, teams);
			}), new AbstractService.OnFailure ((Metadata metadata) => {
				base.InitAsync (onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError (metadata);
			}));
		} else {
			RegisterServiceGenerated.New ().TeamRecommend (MyUserData.Instance.mainPlayer.positionType, new RegisterServiceGenerated.OnSuccessTeamRecommend ((List<TeamLargeData> teams) => {
				OnGetTeamsFinish (onComplete, teams);
			}), new AbstractService.OnFailure ((Metadata metadata) => {
				base.InitAsync (onComplete);
				Singleton<SystemMessageManager>.Instance.HandleError (metadata);
			}));
		}
	}

	private void OnGetTeamsFinish (Action onComplete, List<TeamLargeData> teams)
	{
		foreach (TeamLargeData team in teams) {
			this._teamListContent.Add<TeamFarmListItem> (new ListItemParam (team, new Action<object> (OnItemSelect), null), false);
		}
		// Repositions once, after every item has been added.
		this._teamListContent.Reposition (true, true, 0);
		base.InitAsync (onComplete);
	}

	private void SetBackButton ()
	{
		Singleton<SceneManager>.Instance.RemoveOnFinishChangeScene (new SceneManager.OnFinishChangeScene (this.SetBackButton));
		System.Type previousMainScene = Singleton<SceneManager>.Instance.previousMainScene;
		// Hides the back button when the previous main scene was the kickout scene or the top
		// scene, or when there was none.
		this._showBackButton = (
			previousMainScene != typeof(RegisterTeamKickoutScene) &&
			previousMainScene != typeof(TopScene) &&
			previousMainScene != null);
		if (previousMainScene != null) {
			Debug.Log ("Previous Scene: " + previousMainScene);
		}
		Debug.Log ("Show backbutton: " + this._showBackButton);
		this._backButton.SetActive (this._showBackButton);
	}

	public override void Format ()
	{
		base.Format ();
		// Empties the list so that the next InitAsync adds its teams to an empty container.
		this._teamListContent.Clear ();
	}

	private void OnItemSelect (object val)
	{
		TeamLargeData team = (TeamLargeData)val;

		// Stores the chosen team in the registration service before sliding left to the
		// confirmation scene.
		RegisterServiceGenerated.New ().SetTeam (team);
		this.SlideToScene<RegisterTeamConfirmScene> (SlideObject.SlideDirection.Left, null, true, true);
	}

	private void OnOtherTeamButtonClick ()
	{		
		this.SlideToScene<RegisterPrefectureScene> (SlideObject.SlideDirection.Left, null, true, true);
	}

	private void OnTapBack ()
	{
		Singleton<SceneManager>.Instance.BackScene ();
	}
}

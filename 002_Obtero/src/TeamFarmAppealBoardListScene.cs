/*
 * Shows the farm appeal boards stored in TeamAppealBoardState for the farm league passed as the
 * scene parameter. StartScene builds the list from stored state, leaving out teams in the ignore
 * list. The footer's reload button fetches new boards through a league-specific service, then
 * rebuilds the list. Row detail opens that team's top. Row execute starts a transfer, and on
 * completion adds the team to the ignore list and opens the user's own team top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using Obtero.Common;

public class TeamFarmAppealBoardListScene : TeamFarmSceneBase
{
    [SerializeField]
    private ListContainer _listContainer;
    [SerializeField]
    private UIAtlas _buttonAtlas;

    /// <summary>
    /// Set only from an int scene parameter; any other league value makes a reload fetch nothing.
    /// </summary>
    private int _farmLeagueId;

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: the list's row prefab
        _listContainer.SetListItemPrefab(Resources.Load<TeamFarmAppealBoardListItem>("TeamFarmAppealBoardListItem"));
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam (sceneParam);
        if (sceneParam is int) 
        {
            _farmLeagueId = ( int ) sceneParam;
        }
    }

    public override void InitAsync (Action onComplete)
    {
        base.InitAsync (onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();

        // No fetch happens here; the list comes from whatever boards the state already holds.
        SetTeamAppealList();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_appeal_board_list");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    private void ExecuteTeamAppealBoard(FarmTeamAppealNormalData teamAppeal)
    {
        // OnTransfer runs when the transfer process completes.
        TeamTransferProcess.Instanse.StartProcess(teamAppeal.team.GetLeagueId(), teamAppeal.teamId, teamAppeal.team.fullName, OnTransfer, true);
    }

    private void OnTransfer(
        TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players,
        ProfileService.TeamMemberRequestStatus teamMemberRequestStatus,
        int backgroundImageNumber, int? hasQuestionnaire)
    {
        ProfileState profileState = ProfileService.New().GetState();
        TeamAppealBoardState teamAppealBoardState = TeamAppealBoardService.New().GetState();

        // Adding the team to the ignore list keeps it out of later rebuilds of this list.
        teamAppealBoardState.ignoreTeamAppealBoardIds.Add(teamData.id);
        profileState.ChangeSceneToTeamTop(MyUserData.Instance.team.id);
    }

    private void OnRequest(int teamId)
    {
        TeamAppealBoardState teamAppealBoardState = TeamAppealBoardService.New().GetState();
        // The team is filtered out of the list as it is rebuilt right away.
        teamAppealBoardState.ignoreTeamAppealBoardIds.Add(teamId);

        SetTeamAppealList();
    }

    private void GetTeamAppealList()
    {
        // League 1 searches by the stored beginner answers and sends nothing when those are null.
        // Leagues 2 and 3 load the farm appeal list. Any other id sends no request.
        switch (_farmLeagueId) 
        {
        case 1:
            TeamAppealBoardState teamAppealBoardState = TeamAppealBoardService.New().GetState();

            if (teamAppealBoardState.beginnerAnswers != null)
            {
                FarmService.New().FarmSearchByQuestionnaire(_farmLeagueId,teamAppealBoardState.beginnerAnswers,0,
                () =>  
                {
                    SetTeamAppealList();
                }
                ,meta => {SystemMessageManager.Instance.HandleError(meta); });

            }

            break;
        case 2:
        case 3:
            TeamFarmService.New().FarmAppealListInfo(_farmLeagueId, onSuccess: () => SetTeamAppealList(), 
                onFailure: meta => SystemMessageManager.Instance.HandleError(meta));
            break;
        }
 
        // Hides the empty-list view as soon as the requests are sent, before any reply arrives.
        _listContainer.NoItemRootSetActive(false);
    }

    private void SetTeamAppealList()
    {
        // Cleared first so the empty case leaves no old rows.
        _listContainer.Clear();

        TeamAppealBoardState teamAppealBoardState = TeamAppealBoardService.New().GetState();
        // A null or empty board list shows the empty-list view with no coroutine.
        if (teamAppealBoardState.farmTeamAppealBoards == null || teamAppealBoardState.farmTeamAppealBoards.Count == 0)
        {
            _listContainer.NoItemRootSetActive(true);
            return;
        }

        StartCoroutine(CoSetTeamAppealList());
    }

    private IEnumerator CoSetTeamAppealList()
    {
        _listContainer.NoItemRootSetActive(false );

        // Listを削除したあともdestroyイベントがきちんと呼ばれるように1frameまつ
        yield return new WaitForEndOfFrame();

        List<ListItemParam> paramList = new List<ListItemParam>();
        TeamAppealBoardState state = TeamAppealBoardService.New().GetState();
        List<FarmTeamAppealNormalData> teamAppealList = state.farmTeamAppealBoards;

        foreach (var teamAppeal in teamAppealList)
        {
            // Ignored teams are skipped, so paramList can end up empty even when boards exist.
            if (state.ignoreTeamAppealBoardIds != null && state.ignoreTeamAppealBoardIds.Contains(teamAppeal.teamId) )continue;
            var item = new TeamFarmAppealBoardListItem.Param(teamAppeal, OnListItemDetail, OnListItemExecute);
            paramList.Add(item);
        }

        _listContainer.NoItemRootSetActive(true );
        _listContainer.Set<TeamFarmAppealBoardListItem>(paramList);
        _listContainer.StartSlide(SlideObject.SlideDirection.Left,3, true);
    }

    private void OnListItemDetail(FarmTeamAppealNormalData teamAppeal)
    {
        ProfileState profileState = ProfileService.New().GetState();
        profileState.ChangeSceneToTeamTop(teamAppeal.teamId);
    }

    private void OnListItemExecute(FarmTeamAppealNormalData teamAppeal)
    {
        ExecuteTeamAppealBoard(teamAppeal);
    }

    private void OnTapShuffle()
    {
        GetTeamAppealList();
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
         // One footer button, bound to OnTapShuffle, reloads the boards.
         return new SceneRoot.FooterParam(CommonScene.FooterType.OneButton, true,
            new Button.ButtonParams("btn_sub_txt_team_reload", OnTapShuffle, SeId.Button, false, _buttonAtlas));
    }
}

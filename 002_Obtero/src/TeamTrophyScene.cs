/*
 * Shows one team's trophies a page at a time, reading each page from the shared trophy state and
 * asking the team trophy service only when that page is not cached. Init sets up the service and
 * state, empties the cached team list and subscribes to trophy selection. InitWithParam takes the
 * team id, InitAsync loads the first view, and Format unsubscribes again.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

public class TeamTrophyScene : TrophySceneBase
{
    private Obtero.Service.TeamTrophyService _service;
    private Obtero.Models.State.TrophyState _state;
    private int _teamId;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_trophy");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Only a boxed int is accepted; otherwise _teamId stays 0, and that 0 is sent to List
        // unchanged because there is no fallback team.
        if (sceneParam is int)
        {
            _teamId = (int) sceneParam;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        GetTrophyList();
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        _service = Obtero.Service.TeamTrophyServiceGenerated.New();
        _state = _service.GetState();
        _state.ClearTeamTrophyList();
        _pagerCount.gameObject.SetActive(false);

        _trophyList.onSelectTeamTrophy += OnSelectTrophy;
    }

    public override void StartScene()
    {
        base.StartScene();
    }
    
    public override void Format()
    {
		_trophyList.Clear();
        // Balances the subscription made in Init.
        _trophyList.onSelectTeamTrophy -= OnSelectTrophy;
        base.Format();
    }

    protected override void GetTrophyList()
    {
        var trophyDataList = _state.GetTeamTrophyListPageData(_currentPage);
        // Null means this page has not been cached yet.
        if (trophyDataList == null)
        {
            _service.List(_currentPage, _teamId, OnSuccessGetTeamTrophyList,
                meta =>
                {
                    // Failure shows "0/0", locks paging and passes meta to the system error
                    // handler.
                    _pagerCount.text = "0/0";
                    _pagerCount.gameObject.SetActive(true);
                    _nextButton.IsEnabled = false;
                    _prevButton.IsEnabled = false;
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
        }
        else
        {
            PagerUpdate();
            _trophyList.SetUp(trophyDataList);
        }
    }


    private void OnSuccessGetTeamTrophyList(PagerData pager)
    {
        var trophyDataList = _state.GetTeamTrophyListPageData(pager.currentPage);

        // _tailPageNo is filled once, from the first response, while it still holds -1.
        if (_tailPageNo == -1)
            _tailPageNo = pager.lastPage;
        
        _pagerCount.gameObject.SetActive(true);
        PagerUpdate();
        _trophyList.SetUp(trophyDataList);
    }

    private void OnSelectTrophy(TeamTrophyLargeData teamTrophy)
    {
        TrophyDetailDialogWindow.Open(teamTrophy);
    }
}

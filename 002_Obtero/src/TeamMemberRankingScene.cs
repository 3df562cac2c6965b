/*
 * Shows the team's member ranking in a pitcher tab and a fielder tab, with the main player's own
 * rank and score in a header. InitAsync stores its completion callback, opens the tab for the main
 * player's position and requests that position's ranking without drawing it. The first reply,
 * success or failure, releases base.InitAsync through CallCompleteInitAsync, and StartScene then
 * draws whatever ranking was stored. Later tab selections request again and draw as soon as each
 * reply arrives. _positionType and _rankings hold the last reply and are shared by GetRanking and
 * SetRanking.
 */
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using Obtero.Service;
using Obtero;
using UnityEngine;

public class TeamMemberRankingScene : SceneRoot
{
    [SerializeField]
    ListContainer _listContainer;
    [SerializeField]
    TabController _tabController;
    [SerializeField]
    UILabel _mainPlayerPlayerTypeName;
    [SerializeField]
    NumberImage _mainPlayerPlayerTypeRank;
    [SerializeField]
    NumberImage _mainPlayerPlayerTypeScore;
    [SerializeField]
    UILabel _noticeLabel;

    /// <summary>
    /// Tab index of the ranking last drawn; SetRanking compares the next tab with it to pick a
    /// slide direction. It starts at 0, the pitcher tab.
    /// </summary>
    int _currentTabIndex;
    /// <summary>
    /// Held from InitAsync until the first ranking reply, then set to null, so base.InitAsync runs
    /// once however many replies follow.
    /// </summary>
    System.Action _onCompleteAtInitAsync = null;

    private TeamMemberRankingService _svc;
    private int _targetTeamId;
    private long _mainPlayerId;
    private Obtero.Const.FieldingPositionType _mainPlayerPositionType = Obtero.Const.FieldingPositionType.Fielder;
    /// <summary>
    /// Position type sent back with the last reply, kept as an int; SetRanking casts it back, so
    /// the drawn tab follows the reply and not the request.
    /// </summary>
    private int _positionType;
    private List<TeamMemberRankingDetailData> _rankings;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file filled the list's row prefab.
        _listContainer.SetListItemPrefab(Resources.Load<TeamMemberRankingListItem>("TeamMemberRankingListItem"));

        _noticeLabel.text = Localization.instance.Get("team_member_ranking_notice");
    }

    public override void InitAsync(Action onComplete)
    {
        _onCompleteAtInitAsync = onComplete;

		// Service生成
        _svc = TeamMemberRankingServiceGenerated.New();

        ClearList();

        _targetTeamId = MyUserData.Instance.teamId;
        var player = MyUserData.Instance.mainPlayer;
        _mainPlayerId = player.id;
        _mainPlayerPositionType = player.fieldingPositionType;

        _mainPlayerPlayerTypeName.text = _mainPlayerPositionType.GetName();
        // Fielder opens tab 1 and every other position opens tab 0, matching
        // GetTabIndexByFieldingPositionType.
        _tabController.ChangeTabView(GetTabIndexByFieldingPositionType(_mainPlayerPositionType), true);
        // With afterSet false the reply only stores the data, and StartScene draws it.
        GetRanking(_mainPlayerPositionType, false);
    }


    public override void StartScene()
    {
        base.StartScene();
        // _rankings stays null when the first request failed, and then nothing is drawn.
        if (_rankings != null) { SetRanking(); }
    }

    public override void Format()
    {
        _svc = null;
        ClearList();
        base.Format();
    }

    void ClearList()
    {
        _listContainer.Clear();
    }

    private void CallCompleteInitAsync()
    {
        if (_onCompleteAtInitAsync != null)
        {
            // The stored callback is cleared after use, so replies from later tab switches do not
            // call base.InitAsync again.
            base.InitAsync(_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    private void GetRanking(Obtero.Const.FieldingPositionType fieldingPositionType, bool afterSet = true)
    {
        // Old rows go and the empty-list view is hidden while the request is pending; the reply
        // refills the list.
        ClearList();
        _listContainer.NoItemRootSetActive(false);
        _svc.List(_targetTeamId, (int)fieldingPositionType,
            (positionType, rankings) =>
            {
                _positionType = positionType;
                _rankings = rankings;
                CallCompleteInitAsync();
                if (afterSet) { SetRanking(); }
            },
            OnFailureRanking);
    }


    private void SetRanking()
    {
        var positionType = (Obtero.Const.FieldingPositionType)_positionType;
        var tabIndex = GetTabIndexByFieldingPositionType(positionType);
        List<ListItemParam> itemParams = new List<ListItemParam>();

        // The header rank and score change only for a ranking of the main player's own position; a
        // ranking of the other position leaves them as they were.
        if (positionType == _mainPlayerPositionType)
        {
            //mainplayerの情報を取得する
            var mainPlayerInfo = _rankings.Find(m => m.player.id == _mainPlayerId);
            // When the main player is not in the list, the header keeps its earlier numbers.
            if (mainPlayerInfo != null)
            {
                _mainPlayerPlayerTypeRank.SetNumber(mainPlayerInfo.rank);
                _mainPlayerPlayerTypeScore.SetNumber(mainPlayerInfo.score);
            }
        }

        foreach (var ranking in _rankings)
        {
            itemParams.Add(new TeamMemberRankingListItem.RankingParam(OnSelectListItem, ranking));
        }
        // A tab with an equal or higher index slides Left, a lower one slides Right: going from 0
        // to 1 slides Left, and from 1 to 0 slides Right.
        SlideObject.slideDirection = (_currentTabIndex <= tabIndex) ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
        _currentTabIndex = tabIndex;

        _listContainer.Set<TeamMemberRankingListItem>(itemParams);
        _listContainer.StartSlide();

    }

    private void OnFailureRanking(Metadata meta)
    {
        // Failure also completes the scene's init, and _rankings keeps its earlier value.
        CallCompleteInitAsync();
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
    }

    //===========================================
    // 以下通信・遷移系
    //===========================================

    void OnSelectTab(int index)
    {
        GetRanking(GetFieldingPositionTypeByTabIndex(index));
    }

    /// <summary>
    /// Only index 1 gives Fielder; every other index, including out-of-range ones, gives Pitcher.
    /// </summary>
    Obtero.Const.FieldingPositionType GetFieldingPositionTypeByTabIndex(int index)
    {
        if (index == 1)                 { return Obtero.Const.FieldingPositionType.Fielder; }
        return Obtero.Const.FieldingPositionType.Pitcher;
    }

    /// <summary>
    /// Fielder gives 1 and every other type gives 0, the reverse of the mapping above.
    /// </summary>
    int GetTabIndexByFieldingPositionType(Obtero.Const.FieldingPositionType type)
    {
        if (type == Obtero.Const.FieldingPositionType.Fielder) { return 1; }
        return 0;
    }

    void OnSelectListItem(object data)
    {
        // Rows send their ranking entry, and any other object is ignored; the profile dialog opens
        // for that entry's player.
        if (data != null && data is TeamMemberRankingDetailData)
        {
            var d = (TeamMemberRankingDetailData)data;
            var setting = new ProfileDialogWindow.ProfileDialogSetting(0,d.player.id, ProfileDialogWindow.ProfileDialogButtonSet.Default);
            Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null, setting);
        }
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_member_ranking");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
}

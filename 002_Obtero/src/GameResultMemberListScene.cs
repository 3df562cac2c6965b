/*
 * Scene listing one game's participants and their scores, with one tab per team. Init reads the
 * selected game detail, fills the date and game line and both team names, and opens tab 0.
 * InitAsync subscribes to member taps and builds the list, which is rebuilt on every tab change.
 * Tapping a member opens a profile dialog except in tutorial games, and Format removes the tap
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class GameResultMemberListScene : SceneRoot
{
    [SerializeField]
    private UILabel _gameDataLabel;

    [SerializeField]
    private UILabel _myTeamName;

    [SerializeField]
    private UILabel _enemyTeamName;

    [SerializeField]
    private UILabel _selectTeamName;

    [SerializeField]
    private GameResultMemberScoreList _memberScoreList;

    [SerializeField]
    private TabController _tabController;

    [SerializeField]
    private UISprite _lastBanner;

    private GameState.GameDetailData _detail;

    private GameInningType _myTeamInningType = GameInningType.BattingFirst;

    /// <summary>
    /// Index 0 holds the user's own team name and index 1 the opponent's, matching the tab indices
    /// passed to OnSelectTab.
    /// </summary>
    private string[] _teamNames = new string[2];

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // as the scene file held and wired: the two teams' tabs reporting to OnSelectTab, and the trailing banner going back
        _tabController.AddLabelTabs("_myTeamTab", "_enemyTeamTab");
        _tabController.SetReceiver(gameObject, "OnSelectTab");
        WireTaps(new GameObject[] { _lastBanner.gameObject }, new string[] { "OnTapBanner" });
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_game_result_member_list");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.OnlyBack;
    }

    public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    public override void InitAsync(Action onComplete)
    {
        _memberScoreList.onSelect += OnSelectMember;
        MemberScoreListSetUp();
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        _detail = GameServiceGenerated.New().GetSelectedGameDetail();
        if (_detail != null)
        {
            _myTeamInningType = _detail.identityGameInningType;
            _teamNames[0] = _detail.GetTeamName(_myTeamInningType);
            // Reverse gives the opposite inning type, so the opponent is found from the user's
            // side.
            _teamNames[1] = _detail.GetTeamName(_myTeamInningType.Reverse());
            CultureInfo provider = new CultureInfo("zh-TW");
            string empty = string.Empty;
            // Showcase games take the showcase label first, then interleague games take the
            // interleague label; all other games use the block name.
            empty = ((!_detail.isInterleagueShowcase) ? ((!_detail.isInterleague) ? _detail.block.name : Localization.instance.Get("interleague_game_name_interleague_label")) : Localization.instance.Get("interleague_game_name_showcase_label"));
            // The date uses the zh-TW culture, so the day-of-week token follows that culture. The
            // line reads date, game label, then game index.
            _gameDataLabel.text = string.Format("{0} {1} 第{2}試合", _detail.data.playAt.ToString("yyyy年M月d日(ddd)", provider), empty, _detail.data.gameIndex);
            _myTeamName.text = _teamNames[0];
            _enemyTeamName.text = _teamNames[1];
            _selectTeamName.text = _teamNames[0];
            _tabController.ChangeTabView(0, true);
        }
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void Format()
    {
        // Removes the handler added in InitAsync, so a later InitAsync does not attach it a second
        // time.
        _memberScoreList.onSelect -= OnSelectMember;
        base.Format();
    }

    private void MemberScoreListSetUp()
    {
        // Without a selected game detail, the list is never built.
        if (_detail == null)
        {
            return;
        }
        // Tab 0 lists the user's side; any other tab lists the opposite side.
        List<GamePlayerData> list = ((_tabController.CurrentTab == 0) ? _detail.GetParticipantMember(_detail.identityGameInningType) : _detail.GetParticipantMember(_detail.identityGameInningType.Reverse()));
        _memberScoreList.RefreshList(_detail.data, list);
        // The trailing banner appears only for more than 11 participants: 12 members show it, 11
        // hide it.
        _lastBanner.gameObject.SetActive(list.Count > 11);
    }

    private void OnSelectTab(int index)
    {
        _selectTeamName.text = _teamNames[index];
        MemberScoreListSetUp();
    }

    private void OnTapBanner()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    private void OnSelectMember(GamePlayerData gamePlayerData)
    {
        // Tutorial games ignore member taps. Otherwise the profile dialog opens over the scene for
        // that player id and game position.
        if (!_detail.data.isTutorialGame)
        {
            SceneManager instance = Beltelio.Singleton<SceneManager>.Instance;
            long playerId = gamePlayerData.playerId;
            instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0L, playerId, ProfileDialogWindow.ProfileDialogButtonSet.Default, null, null, null, null, null, null, gamePlayerData.position), false);
        }
    }
}

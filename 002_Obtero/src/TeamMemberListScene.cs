/*
 * Shows a team's members under a pitcher tab and a fielder tab, and each tab sets its own three
 * stat column titles. The scene param supplies the team. InitAsync reads the members from the
 * profile service state and builds one list param per member into _allList, once. A coroutine then
 * filters that list by the current tab's position, hands the matches to the container and slides
 * them in. The completion callback saved in InitAsync reaches the base InitAsync only after this
 * first filter and a reposition finish, and later tab changes filter the same _allList again.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class TeamMemberListScene : SceneRoot 
{
    [SerializeField] private FilterableListContainer _teamMemberListContainer;
    [SerializeField] private UILabel _label1;
    [SerializeField] private UILabel _label2;
    [SerializeField] private UILabel _label3;

    #region Other Tab
    [SerializeField] private UILabel _labelStamina;
    [SerializeField] private UILabel _labelYell;
    [SerializeField] private UILabel _labelRecovery;
    #endregion

    [SerializeField] private TabController _tabController;
    /// <summary>
    /// Index of the last tab the list was built for; it starts at 0, the pitcher tab, and is
    /// compared with the next tab to choose the slide direction.
    /// </summary>
    private int _currentTabIndex;
    /// <summary>
    /// Held from InitAsync until CoSetUpMemberList finishes, then passed to the base InitAsync;
    /// Format clears it.
    /// </summary>
    private System.Action _onCompleteInitAsync;
    /// <summary>
    /// Set only when the scene param is a TeamLargeData; InitAsync and the list update compare its
    /// id with the user's team id.
    /// </summary>
    private TeamLargeData _teamData;

    /// <summary>
    /// Every member's param, built once per InitAsync; tab changes only flip hideFlag and pick a
    /// subset from it.
    /// </summary>
    private List<ListItemParam> _allList = new List<ListItemParam>();

    private List<TeamPlayerMinimumData> _memberDatas = new List<TeamPlayerMinimumData>();


    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file held the pitcher and fielder tabs, reporting to OnTabChange, and the list's item prefab.
        _tabController.AddLabelTabs("_pitcherTab", "_fielderTab");
        _tabController.SetReceiver(gameObject, "OnTabChange");
        _teamMemberListContainer.SetListItemPrefab(Resources.Load<TeamMemberListItem>("TeamMemberListItem"));
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        if (sceneParam is TeamLargeData)
        {
            _teamData = (TeamLargeData)sceneParam;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        _onCompleteInitAsync = onComplete;

        // The tab view is set first, and the column titles then follow the controller's current
        // tab.
        _tabController.ChangeTabView(_currentTabIndex, true);
        SetColumnByFieldingPosition(GetCurrentSelectedPosition());

        // Members are read from the service's state object, not from the team param.
        var service = ProfileServiceGenerated.New();
        var trainingState = service.GetState();
        _memberDatas = trainingState.teamPlayerDatas;

        SetUpMemberList(_memberDatas, _teamData);

        // タイトルロジック更新ではチーム作成者以外のユーザのタイトルは
        // ドロップ処理で保存されないので、自分のチームではない場合に
        // タイトルは表示しないようにしました。
        if (_teamData.id != MyUserData.Instance.teamId)
        {
            SetDetailTitlesDisplay(false);
        }
    }

    private void SetUpMemberList( List<TeamPlayerMinimumData> players, TeamLargeData teamData )
    {
        StartCoroutine( CoSetUpMemberList( players, teamData ) );
    }

    private IEnumerator CoSetUpMemberList( List<TeamPlayerMinimumData> players, TeamLargeData teamData )
    {
        // With a null list no rows are built, and init completes at once through the base call
        // below.
        if ( players != null )
        {
            _allList.Clear();

            foreach ( TeamPlayerMinimumData player in players )
            {

                // Each entry must really be the derived yell/stamina/recovery type, or the
                // explicit cast throws; every param gets the same team data.
                TeamMemberListItem.TeamMemberListItemParam param = new TeamMemberListItem.TeamMemberListItemParam( (TeamPlayerWithYellStaminaRecoveryData)player , OnSelect, null, teamData);
                // OnSelect casts the object it receives to this param type, so val points back at
                // the param itself.
                param.val = param;

                _allList.Add( param );
            }

            // Waiting on both coroutines holds back the base InitAsync, and so the completion
            // callback, until the first tab's rows are set and repositioned.
            yield return StartCoroutine(CoUpDateMemberList(_currentTabIndex));

            yield return StartCoroutine(CoDelayReposition());
        }

        base.InitAsync(_onCompleteInitAsync);
    }

    /// <summary>
    /// Drops the team and the pending callback so a later visit cannot reuse them.
    /// </summary>
    public override void Format()
    {
        _teamData = null;
        _onCompleteInitAsync = null;
        base.Format();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_member_list");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    private void OnTabChange(int tabIndex)
    {
        // The index only decides the slide direction; the position filter reads the controller's
        // current tab.
        StartCoroutine(CoUpDateMemberList(tabIndex));
    }

    private IEnumerator CoWaitForStopDraggable()
    {

        // SpringPanel stays enabled while the list springs back after a drag, so this yields one
        // frame at a time until it stops; with no panel, or an inactive one, it returns at once.
        var springPanel = _teamMemberListContainer.GetComponent<SpringPanel>();
        if (springPanel != null && springPanel.gameObject.activeSelf)
        {
            while (springPanel.enabled)
            {
                yield return 0;
            }
        }

    }

    private IEnumerator CoUpDateMemberList(int tabIndex)
    {

        //ドラッグ中はスクロールされないように
        yield return StartCoroutine(CoWaitForStopDraggable());


        var newPosition = GetCurrentSelectedPosition();
        var newTabIndex = tabIndex;
        SetColumnByFieldingPosition(newPosition);


        List<ListItemParam> selectedMemberList = new List<ListItemParam>();

        // Non-matching rows are flagged hidden and left out of the subset, and matching ones are
        // unflagged, so a row hidden on one tab shows again on the other.
        foreach (TeamMemberListItem.TeamMemberListItemParam item in _allList)
        {
            if (newPosition != item.fieldingPositionType)
            {
                item.hideFlag = true;
                continue;
            }

            item.hideFlag = false;
            selectedMemberList.Add(item);

        }
        // Direction is chosen before _currentTabIndex is updated: tab 0 to 1 slides Right, 1 to 0
        // slides Left, and staying on the same tab also gives Right.
        SlideObject.slideDirection = _currentTabIndex <= newTabIndex ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;


        // The container receives only the matching params, and their slide starts straight after.
        _teamMemberListContainer.Set<TeamMemberListItem>(selectedMemberList);
        _teamMemberListContainer.StartSlide(10);
        _currentTabIndex = newTabIndex;


        // タイトルロジック更新ではチーム作成者以外のユーザのタイトルは
        // ドロップ処理で保存されないので、自分のチームではない場合に
        // タイトルは表示しないようにしました。
        if (_teamData.id != MyUserData.Instance.teamId)
        {
            SetDetailTitlesDisplay(false);
        }
    }
    
    /// <summary>
    /// Pitcher gets the pitching titles (wins, ERA, strikeouts); every other value, Fielder and
    /// None included, falls to the default batting titles.
    /// </summary>
    private void SetColumnByFieldingPosition(FieldingPositionType position)
    {
        switch ( position )
        {
            default:
                _label1.text = "打率";
                _label2.text = "HR";
                _label3.text = "打点";
                break;
            case FieldingPositionType.Pitcher:
                _label1.text = "勝利";
                _label2.text = "防御率";
                _label3.text = "奪三振";
                break;
        }
    }

    /// <summary>
    /// Maps the controller's current tab: 0 to Pitcher, 1 to Fielder, any other index to None.
    /// </summary>
    private FieldingPositionType GetCurrentSelectedPosition()
    {
        FieldingPositionType position = FieldingPositionType.None;
        switch (_tabController.CurrentTab)
        {
            case 0:
                position = FieldingPositionType.Pitcher;
                break;
            case 1:
                position = FieldingPositionType.Fielder;
                break;
        }
        return position;
    }

    private IEnumerator CoDelayReposition()
    {
      
        // Waits for the end of the frame so the rows set this frame exist before the container
        // repositions them.
        yield return new WaitForEndOfFrame();
        _teamMemberListContainer.Reposition(true, true);

    }

    private void OnSelect(object obj)
    {
        // The argument is the param itself, because of the val assignment; its playerID opens the
        // profile dialog with 0 as the first setting.
        TeamMemberListItem.TeamMemberListItemParam param = obj as TeamMemberListItem.TeamMemberListItemParam;
        SceneManager.Instance.AddScene<ProfileDialogWindow>
        (
            null,
            new ProfileDialogWindow.ProfileDialogSetting( 0, param.playerID )
        );
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }


    /// <summary>
    /// Each label is null-checked, so a layout that lacks one is skipped; the shown callers only
    /// ever pass false.
    /// </summary>
    private void SetDetailTitlesDisplay(bool isShow)
    {
        if (_labelStamina != null)
        {
            _labelStamina.gameObject.SetActive(isShow);
        }
        if (_labelRecovery != null)
        {
            _labelRecovery.gameObject.SetActive(isShow);
        }
        if (_labelYell != null)
        {
            _labelYell.gameObject.SetActive(isShow);
        }
    }
}

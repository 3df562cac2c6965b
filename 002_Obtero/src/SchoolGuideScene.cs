/*
 * Runs the school guide menu scene. Each menu button's tap is bound to a handler on this scene,
 * and team-management buttons show or hide depending on whether the user is the team admin, in a
 * private team, or in a farm league. A character speech bar opens with a greeting. Awake adds the
 * tap bindings and records the expel button's position. Init then sets button visibility and asks
 * the grid to lay out again, and StartScene decides the expel button and may move the facilitator
 * button into the recorded slot. Each tap handler switches scenes through the SceneManager, and
 * for farm-league users some first show a dialog.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class SchoolGuideScene : SceneRoot
{
    [SerializeField]
    private GameObject _leaderTopButtonObj;

    [SerializeField]
    private GameObject _expelPlayerButtonObj;

    [SerializeField]
    private GameObject _changeTeamAdminButtonObj;

    [SerializeField]
    private GameObject _facilitatorPlayerButtonObj;
    
    [SerializeField]
    private GameObject _facilitatorFarmLimit;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private CharacterSerifScene.Param _characterParam;

    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;
    
    [SerializeField]
    private GameObject _farmOfferBalloon;

    private CharacterSerifScene _characterSerifScene;

    private Vector3 _expelPlayerButtonOriginPosition;

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        // The scene file wired each button's tap to its handler; those no field names sat in the grid (each named after it here).
        GameObject[] buttons = { _leaderTopButtonObj, _expelPlayerButtonObj, _changeTeamAdminButtonObj, _facilitatorPlayerButtonObj, null, null, null };
        string[] handlers = { "OnTapLeaderTop", "OnTapExpelPlayerButton", "OnTapTeamAdminChange", "OnTapTeamStrategyFacilitator", "OnTapTeamTransfer", "OnTapLeagueChange", "OnTapTeamCreate" };
        // The two arrays are paired by index, so they must stay the same length and order.
        // UIButtonMessage calls the handler by name through SendMessage, which is why the handlers
        // can stay private, and renaming a handler silently unbinds its button.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == null) { buttons[i] = new GameObject(handlers[i]); buttons[i].transform.parent = _grid.transform; }
            UIButtonMessage m = buttons[i].AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i];
        }
        base.Awake();

        // Recorded once here, before any layout changes. StartScene uses this slot for the expel
        // button, or for the facilitator button when both the admin-change and expel buttons are
        // hidden.
        _expelPlayerButtonOriginPosition = _expelPlayerButtonObj.transform.localPosition;
    }

    public override void Init ()
	{
        base.Init();

        // リーダー所属情報表示用
        MyUserData myUser = MyUserData.Instance;
        // The leader button is hidden only for a private team whose admin is someone else; in a
        // public team it always shows.
        bool showBottomLeaderButton = true;
        if (myUser.team.isPrivate)
        {
            // 非公開チームでチーム管理者でない場合は表示しない
            if (myUser.team.adminUserId != myUser.id)
            {
                showBottomLeaderButton = false;
            }
        }
        _leaderTopButtonObj.SetActive(showBottomLeaderButton);
        //チーム管理者の場合、チーム管理者変更ボタンを押下し遷移する
        bool isTopButtonActive = (myUser.team.adminUserId == myUser.id);
        // Only the team's admin sees the admin-change button. StartScene later reads this state
        // through activeInHierarchy, so Init must run before it.
        _changeTeamAdminButtonObj.SetActive(isTopButtonActive);

        // Flags the UIGrid to lay out its children again on its next update, after the visibility
        // changes above.
        _grid.repositionNow = true;

        // CharacterSerifScene is one of the relative scenes named in Awake. It is fetched and
        // configured here, and StartScene makes it speak.
        _characterSerifScene = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        _characterSerifScene.Setup(_characterParam, _barWithTitleParam);

        // 説明がまだならポップアップを始める
        TutorialManager.Explanation explanation = TutorialManager.Explanation.SchoolGuide; 
        // The explanation board opens only the first time, until the tutorial manager records that
        // it has been read.
        bool hasRead = Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);
        if(!hasRead)
        {
            ExplanationBoardScene.Open(explanation);
        }
        
        // Farmリーグではチーム戦略施設は利用出来ない
        _facilitatorFarmLimit.SetActive(MyUserData.Instance.IsInFarmLeague());
    }

    public override void StartScene()
    {
        // 機能が有効かつ非公開チームで、リーダーでもないとき
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout) && MyUserData.Instance.team.isPrivate && !MyUserData.Instance.isPrivateLeader)
        {
            // The expel button shows only when early kickout is enabled and the user is in a
            // private team without being its private leader.
            _expelPlayerButtonObj.SetActive(true);
            // Put back at the position recorded in Awake.
            _expelPlayerButtonObj.transform.localPosition = _expelPlayerButtonOriginPosition;
        }
        else
        {
            // The facilitator button is moved only in this branch, so it keeps its own place
            // whenever the expel button is visible.
            _expelPlayerButtonObj.SetActive(false);

            // チーム管理者変更ボタンと除籍ボタンがともに非表示の場合
            if (!_changeTeamAdminButtonObj.activeInHierarchy)
            {
                // ボタンの位置が一段下にくるので戻しておく
                _facilitatorPlayerButtonObj.transform.localPosition = _expelPlayerButtonOriginPosition;
            }
        }
        
        // The localized greeting is a format string; its first placeholder receives the main
        // player's name.
        _characterSerifScene.Appear(string.Format(Localization.instance.Get("school_guide_header_serif_top"), MyUserData.Instance.mainPlayer.name), null);

        // ファームからの移籍申請中の場合は再申請用のバルーン出現
        _farmOfferBalloon.SetActive(MyUserData.Instance.farmOfferLeagueId > 0);

        base.StartScene();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_school_guide");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
	
    /// <summary>
    /// Farm-league players go to the transfer selection scene; everyone else goes to the transfer
    /// top scene.
    /// </summary>
    private void OnTapTeamTransfer()
    {
        // Farmリーグプレイヤーは移籍条件なしの移籍希望申請画面に遷移させる
        if (MyUserData.Instance.IsInFarmLeague())
        {
            Singleton<SceneManager>.Instance.ChangeScene<TeamTransferSelectScene>(null);
        }
        else
        {
            Singleton<SceneManager>.Instance.ChangeScene<TeamTransferTopScene>(null);
        }
    }

    private void OnTapLeaderTop()
    {
        Singleton<SceneManager>.Instance.ChangeScene<LeaderTopScene>(null);
    }

    private void OnTapLeagueChange()
    {
        Singleton<SceneManager>.Instance.ChangeScene<LeagueChangeSelectLeagueScene>(null);
    }

    /// <summary>
    /// Farm-league users must confirm first. Cancel only closes the dialog, and yes switches to
    /// team creation. Other users switch straight away.
    /// </summary>
    private void OnTapTeamCreate()
    {
        //Farmリーグのトップチームから抜けると前のリーグがファームチームのチームが非公開になってしまうので注意！の一文を追加
        if (MyUserData.Instance.IsInFarmLeague())
        {
            DialogWindow.Open(
                Localization.instance.Get("team_farm_create_team_confirm_title"),
                Localization.instance.Get("team_farm_create_team_confirm_message"),
                new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel),
                new Button.ButtonParams("btn_txt_yes", () =>
                {
                    Singleton<SceneManager>.Instance.ChangeScene<TeamCreateSelectScene>(null);
                },
                SeId.OK));
        }
        else
        {
            Singleton<SceneManager>.Instance.ChangeScene<TeamCreateSelectScene>(null);
        }
    }
	
    private void OnTapTeamAdminChange()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamAdminChangeMemberListScene>(null);
    }

    /// <summary>
    /// Farm-league users get an information dialog and stay on this scene. Only other users reach
    /// the facilitator scene, matching the limit overlay Init shows.
    /// </summary>
    private void OnTapTeamStrategyFacilitator()
    {
        //ファーム中はチーム戦略施設の使用不可
        if (MyUserData.Instance.IsInFarmLeague())
        {
            DialogWindow.Open(
                Localization.instance.Get("team_strategy_facilitator_farm_cannot_use_title"),
                Localization.instance.Get("team_strategy_facilitator_farm_cannot_use_message")
            );
        }
        else
        {
            Singleton<SceneManager>.Instance.ChangeScene<TeamStrategyFacilitatorScene>(null);
        }
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// The back button returns to the previous scene rather than to a fixed one.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    /// <summary>
    /// Bound to the expel button, which StartScene shows only for eligible private-team members.
    /// </summary>
    private void OnTapExpelPlayerButton()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamKickoutScene>(null);
    }
}

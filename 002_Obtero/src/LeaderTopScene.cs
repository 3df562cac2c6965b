/*
 * Team leader's menu scene. Each button tap is sent to a handler that changes to another scene.
 * Init shows the transfer wish list button only to the admin of a private team and moves the expel
 * button to match. It then sets up the character speech bar, which StartScene makes appear with a
 * greeting. The farm invitation entry is blocked by a dialog for league ids above 1.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

public class LeaderTopScene : SceneRoot
{
    [Header("Leader Top")]
    [SerializeField]
    private GameObject _transferWishListButtonObj;
    [SerializeField]
    private GameObject _scoutBoardButtonObj;
    [SerializeField]
    private GameObject _expelPlayerButtonObj;
    /// <summary>
    /// Position used for the expel button when the transfer wish list button beside it is hidden.
    /// </summary>
    [SerializeField]
    private Vector3 _expelPlayerButtonCenterPosition;
    private Vector3 _expelPlayerButtonOriginPosition;

    private CharacterSerifScene _characterSerif;
    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }
    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        // The scene file wired each button's tap to its handler; those no field names are made here, each named after it.
        GameObject[] buttons = { _transferWishListButtonObj, _scoutBoardButtonObj, _expelPlayerButtonObj, null, null, null };
        string[] handlers = { "OnTapTransferWishList", "OnTapScoutBoard", "OnTapExpelPlayerButton", "OnTapScout", "OnTapScoutList", "OnTapFarmInvitationButton" };
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == null) { buttons[i] = new GameObject(handlers[i]); buttons[i].transform.parent = transform; }
            UIButtonMessage m = buttons[i].AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i];
        }
        base.Awake();

        // This is recorded once, at its scene file position, so Init can put the button back when
        // the same scene later serves an admin.
        this._expelPlayerButtonOriginPosition = this._expelPlayerButtonObj.transform.localPosition;
    }
    public override void Init()
    {
        base.Init();

        // Admin means the team is private and its admin user id equals this user's id. A public
        // team never counts, whoever runs it.
        var isTeamAdmin = MyUserData.Instance.team.isPrivate && (MyUserData.Instance.team.adminUserId == MyUserData.Instance.id);

        if (isTeamAdmin)
        {
            // 移籍希望者一覧
            this._transferWishListButtonObj.SetActive(true);
            this._expelPlayerButtonObj.transform.localPosition = this._expelPlayerButtonOriginPosition;

        }
        else
        {
            this._transferWishListButtonObj.SetActive(false);
            this._expelPlayerButtonObj.transform.localPosition = this._expelPlayerButtonCenterPosition;
        }

        // The speech bar scene is loaded alongside through relativeScenes. It must be set up here,
        // before StartScene calls Appear.
        this._characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        this._characterSerif.Setup(this._characterSerifParam, this._barWithTitleParam);
    }

    public override void StartScene()
    {
        this._characterSerif.Appear(Localization.instance.Get("leader_top_serif_default"));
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

    private void OnTapScout()
    {
        Singleton<SceneManager>.Instance.ChangeScene<ScoutAppealSearchScene>();
    }

    private void OnTapScoutList()
    {
        Singleton<SceneManager>.Instance.ChangeScene<ScoutListScene>();
    }

    private void OnTapScoutBoard()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamAppealBoardScene>();
    }

    private void OnTapTransferWishList()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamMemberRequestListScene>();
    }

    private void OnTapExpelPlayerButton()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamKickoutScene>();
    }

    private void OnTapFarmInvitationButton()
    {
        var leagueId = MyUserData.Instance.team.GetLeagueId();

        // Only league ids of 1 or below reach the register scene. Any higher id sees the dialog
        // with just a close button, and nothing else happens.
        if (leagueId > 1)
        {
            DialogWindow.Open(
                Localization.instance.Get("disable_function_access_title"),
                Localization.instance.Get("disable_function_access_message"),
                new Button.ButtonParams(
                    "btn_txt_close"
                ),
                null,
                null
            );
            return;
        }

        Singleton<SceneManager>.Instance.ChangeScene<TeamFarmAppealRegisterScene>();
    }


    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        // No fallback scene is given if going back does not happen.
        Singleton<SceneManager>.Instance.BackScene();
    }
}

/*
 * Shows the team's kickout nominee list and lets the user agree to expel a member or withdraw that
 * agreement. The Enable_Early_Kickout game function picks one of two modes: the voting services,
 * keyed by user id, or the older kickout services, keyed by nomination id. InitAsync picks the row
 * prefab and fetches the list, and StartScene builds the rows from the service state. A row's
 * button calls OnKickout or OnCancelKickout, which store the nominee and row in the selected
 * fields. After the server answers, the success handlers read those fields and either refresh that
 * row or refetch the whole list, while HandleError chooses per error id between a dialog, a reload
 * or the system handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Logic;
using Beltelio.Util;

public class TeamKickoutScene : SceneRoot
{
    [SerializeField]
    ListContainer _listContainer;
    [SerializeField]
    TeamKickoutListItemNormal _normalListItemPrefab;
    [SerializeField]
    TeamKickoutListItemPrivate _privateListItemPrefab;
    [SerializeField]
    TeamVotingKickoutListItemNormal _normalVotingListItemPrefab;
    [SerializeField]
    TeamVotingKickoutListItemPrivate _privateVotingListItemPrefab;
    [SerializeField]
    PlayerAvatarAnimation _avatarAnimationPrefab;

    /// <summary>
    /// Copied from MyUserData in InitAsync. It picks the private row prefab when early kickout is
    /// off, chooses the leader texts and result in OnKickout and OnKickoutSuccess, and blocks
    /// cancelling in the older mode.
    /// </summary>
    bool _isPrivateLeader;
    /// <summary>
    /// Selection for the older mode. OnKickout and OnCancelKickout set it before the server call,
    /// and the success handlers and UpdateSelectedListItem read it once the server answers.
    /// </summary>
    TeamKickoutNomineeData _selectedNominee;
    TeamKickoutListItemBase _selectedListItem;
    /// <summary>
    /// Same role for the voting mode; ClearSelectedData resets only the pair that matches the
    /// current Enable_Early_Kickout setting.
    /// </summary>
    TeamVotingKickoutNomineeData _selectedVotingNominee;
    TeamVotingKickoutListItemBase _selectedVotingListItem;

    [SerializeField]
    GameObject _header;
    [SerializeField]
    UILabel _headerLabel;
    [SerializeField]
    GameObject _zeroPadding;
    [SerializeField]
    GameObject _zeroPaddingPrivate;

    delegate void OnComplete();

    /// <summary>
    /// Error ids after which HandleError shows the server message and refetches the list once the
    /// dialog closes, unless the id is also in _popupOnlyErrors.
    /// </summary>
    private static readonly HashSet<int> _resetListErrors = new HashSet<int>()
        {
            1002
            , 8020
            , 8021
            , 8022
            , 8023
        };

    /// <summary>
    /// Error ids that only show the server message, with no reload. HandleError checks this set
    /// first, so it wins over _resetListErrors and over ActionType.ApplicationDecide.
    /// </summary>
    private static readonly HashSet<int> _popupOnlyErrors = new HashSet<int>()
    {
        8024
        ,8025
        ,8026
        ,8027
    };

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file filled the row prefabs (those without early kickout).
        _normalListItemPrefab = Resources.Load<TeamKickoutListItemNormal>("TeamKickoutListItemNormal");
        _privateListItemPrefab = Resources.Load<TeamKickoutListItemPrivate>("TeamKickoutListItemPrivate");
        // and those of the voting kickout
        _normalVotingListItemPrefab = Resources.Load<TeamVotingKickoutListItemNormal>("TeamVotingKickoutListItemNormal");
        _privateVotingListItemPrefab = Resources.Load<TeamVotingKickoutListItemPrivate>("TeamVotingKickoutListItemPrivate");
        // as the scene file wired
        WireTaps("OnHelpButtonClick");
    }

    /// <summary>
    /// The title comes from this localization key. CommonScene shows it as a plain title with a
    /// back button in the navigation and the Town tab selected.
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_kickout");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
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
        SceneManager.Instance.BackScene();
    }

    protected override FooterParam GetFooterParam()
    {
        return new FooterParam(CommonScene.FooterType.Empty);
    }

    /// <summary>
    /// Prepares the avatar pool and the row prefab, clears any old selection, then fetches the
    /// nominee list. base.InitAsync(onComplete) runs in both the success and the error callback, so
    /// initialisation completes whichever one the service invokes.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        //ポーリングに登録
        if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
        {
            // Registered only when no PlayerAvatarAnimation pool exists yet, so entering the scene
            // again does not add a second pool.
            PoolingManager.Instance.AddPoolingObject<PlayerAvatarAnimation>(_avatarAnimationPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
        }
        
        //監督かどうか
        _isPrivateLeader = MyUserData.Instance.isPrivateLeader;
        //リストアイテムのセット
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout)
            && MyUserData.Instance.team.isPrivate)
        {
            // With early kickout on, the team's isPrivate flag picks the row type; with it off,
            // whether this user is the private leader decides. For example, early kickout off and
            // a non-leader in a private team gets the normal row.
            _listContainer.SetListItemPrefab(_privateVotingListItemPrefab);
        }
        else if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout)
            && !MyUserData.Instance.team.isPrivate)
        {
            _listContainer.SetListItemPrefab(_normalVotingListItemPrefab);
        }
        else if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout)
            && _isPrivateLeader)
        {
            _listContainer.SetListItemPrefab(_privateListItemPrefab);
        }
        else
        {
            _listContainer.SetListItemPrefab(_normalListItemPrefab);
        }

        //選択情報の初期化
        ClearSelectedData();

        //リストコンテナの初期化
        _listContainer.NoItemRootSetActive(false);

        //追放希望者リストの取得
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            TeamVotingKickoutServiceGenerated.New().KickoutNomineeList(
                () => 
                {
                    base.InitAsync(onComplete);
                },
                (metaData) => 
                {
                    // Initialisation completes first and the error is reported after, so the scene
                    // still opens.
                    base.InitAsync(onComplete);
                    SystemMessageManager.Instance.HandleError(metaData);
                }
            );
        }
        else 
        {
            TeamKickoutServiceGenerated.New().KickoutNomineeList(
                () =>
                {
                    base.InitAsync(onComplete);
                },
                (metaData) =>
                {
                    base.InitAsync(onComplete);
                    SystemMessageManager.Instance.HandleError(metaData);
                }
            );
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        // The header with the member count and the private padding are shown only for a private
        // team with early kickout on. The padding object that is not used is destroyed rather than
        // hidden.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout)
            && MyUserData.Instance.team.isPrivate)
        {
            _header.SetActive(true);
            Destroy(_zeroPadding);
            _zeroPaddingPrivate.SetActive(true);
            var state = TeamVotingKickoutServiceGenerated.New().GetState();
            var text = Localization.instance.Get("team_kickout_scene_header_label");
            // The early condition's member count fills the first format placeholder of the
            // localized header text.
            text = string.Format(text, state.teamVotingKickoutCondition.early.member);
            _headerLabel.text = text;
        }
        else
        {
            _header.SetActive(false);
            _zeroPadding.SetActive(true);
            Destroy(_zeroPaddingPrivate);
        }
        
        // Builds the rows with the slide-in animation from the state that the fetch in InitAsync
        // filled.
        SetList(true);
    }

    /// <summary>
    /// Clears only the selection pair of the mode that is currently enabled.
    /// </summary>
    void ClearSelectedData()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            _selectedVotingNominee = null;
            _selectedVotingListItem = null;
        }
        else
        {
            _selectedNominee = null;
            _selectedListItem = null;
        }
    }

    /// <summary>
    /// Refreshes only the selected row after a server call. It looks the nominee up again in the
    /// service state, by user id in the voting mode or by nomination id in the older mode, and
    /// hands the result to the row's UpdateNomineeStatus. It returns early with a warning only when
    /// both the row and the nominee are unset. It reads the selected fields, so the dialog close
    /// callbacks call it before ClearSelectedData.
    /// </summary>
    void UpdateSelectedListItem()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            if (_selectedVotingListItem == null
            && _selectedVotingNominee == null)
            {
                Debug.LogWarning("UpdateSelectedListItem() fail: _selectedListItem: " + (_selectedVotingListItem != null) +
                    "_selectedNominee: " + (_selectedVotingNominee != null));
                return;
            }

            var state = TeamVotingKickoutServiceGenerated.New().GetState();
            var nominee = state.GetTeamVotingKickoutNominee(_selectedVotingNominee.player.userId);
            _selectedVotingListItem.UpdateNomineeStatus(nominee);
        }
        else
        {
            if (_selectedListItem == null
            && _selectedNominee == null)
            {
                Debug.LogWarning("UpdateSelectedListItem() fail: _selectedListItem: " + (_selectedListItem != null) +
                    "_selectedNominee: " + (_selectedNominee != null));
                return;
            }

            var state = TeamKickoutServiceGenerated.New().GetState();
            var nominee = state.GetTeamKickoutNominee(_selectedNominee.teamKickoutNominationId);
            _selectedListItem.UpdateNomineeStatus(nominee);
        }
    }

    /// <summary>
    /// Refetches the list and rebuilds all rows with the slide. A failed fetch goes straight to
    /// SystemMessageManager and not to HandleError, so a failed reload cannot start another reload.
    /// </summary>
    void ReloadList()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            TeamVotingKickoutServiceGenerated.New().KickoutNomineeList(
                () =>
                {
                    SetList(true);
                },
                SystemMessageManager.Instance.HandleError
            );
        }
        else
        {
            TeamKickoutServiceGenerated.New().KickoutNomineeList(
                () =>
                {
                    SetList(true);
                },
                SystemMessageManager.Instance.HandleError
            );
        }
    }

    /// <summary>
    /// Runs the rebuild as a coroutine because CoSetList waits for the end of a frame between
    /// clearing and filling the container.
    /// </summary>
    void SetList(bool isSlide, bool? isReposition = null)
    {
        StartCoroutine(CoSetList(isSlide, isReposition));
    }

    /// <summary>
    /// Builds one Param per nominee, in the order of the service state. Each Param carries the
    /// leader flag and this scene's OnDetail, OnKickout and OnCancelKickout overloads for the
    /// current mode. The coroutine then clears the container, waits, and fills it.
    /// </summary>
    IEnumerator CoSetList(bool isSlide, bool? isReposition = null)
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            var state = TeamVotingKickoutServiceGenerated.New().GetState();

            var listParams = new List<ListItemParam>();
            for (int i = 0; i < state.teamVotingKickoutNominees.Count; i++)
            {
                var nominee = state.teamVotingKickoutNominees[i];
                var param = new TeamVotingKickoutListItemBase.Param(_isPrivateLeader, nominee, OnDetail, OnKickout, OnCancelKickout);
                listParams.Add(param);
            }

            _listContainer.Clear();
            // The container is filled only after the frame in which it was cleared has ended.
            yield return new WaitForEndOfFrame();

            // reposition is false whenever isSlide is true; otherwise it is isReposition, and true
            // when that is null. For example, SetList(false) gives true, SetList(false, false)
            // gives false and SetList(true, true) gives false.
            var reposition = isSlide ? false : isReposition.HasValue ? isReposition.Value : true;
            _listContainer.Set<TeamVotingKickoutListItemBase>(listParams, reposition);

            if (isSlide)
            {
                // The rows slide in only when isSlide is set, which is also when reposition was
                // turned off above.
                _listContainer.StartSlide(SlideObject.SlideDirection.Left, 4, false);
            }
        }
        else 
        {
            // Same steps for the older mode, with TeamKickoutListItemBase rows built from
            // teamKickoutNominees.
            var state = TeamKickoutServiceGenerated.New().GetState();

            var listParams = new List<ListItemParam>();
            for (int i = 0; i < state.teamKickoutNominees.Count; i++)
            {
                var nominee = state.teamKickoutNominees[i];
                var param = new TeamKickoutListItemBase.Param(_isPrivateLeader, nominee, OnDetail, OnKickout, OnCancelKickout);
                listParams.Add(param);
            }

            _listContainer.Clear();
            yield return new WaitForEndOfFrame();

            var reposition = isSlide ? false : isReposition.HasValue ? isReposition.Value : true;
            _listContainer.Set<TeamKickoutListItemBase>(listParams, reposition);

            if (isSlide)
            {
                _listContainer.StartSlide(SlideObject.SlideDirection.Left, 4, false);
            }
        }
    }

    /// <summary>
    /// Opens the nominee's profile as a dialog scene over this one. The older data gives the id
    /// directly, while the voting overload reads it from player.id.
    /// </summary>
    void OnDetail(TeamKickoutNomineeData nominee)
    {
        ProfileDialogWindow.ProfileDialogSetting setting;
        var userId = nominee.id;
        setting = new ProfileDialogWindow.ProfileDialogSetting(0, userId);
        SceneManager.Instance.AddScene<ProfileDialogWindow>(null, setting);
    }

    void OnDetail(TeamVotingKickoutNomineeData nominee)
    {
        ProfileDialogWindow.ProfileDialogSetting setting;
        var userId = nominee.player.id;
        setting = new ProfileDialogWindow.ProfileDialogSetting(0, userId);
        SceneManager.Instance.AddScene<ProfileDialogWindow>(null, setting);
    }

    /// <summary>
    /// Stores the nominee and row for OnKickoutSuccess, then asks for confirmation; the server call
    /// happens only when Yes is pressed. A private leader gets the leader text, and anyone else
    /// gets text formatted with the state's totalAcceptCount.
    /// </summary>
    void OnKickout(TeamKickoutNomineeData nominee, TeamKickoutListItemBase listItem)
    {
        _selectedNominee = nominee;
        _selectedListItem = listItem;

        var title = string.Empty;
        var text = string.Empty;

        if (_isPrivateLeader)
        {
            title = Localization.instance.Get("team_kickout_leader_confirm_title");
            text = Localization.instance.Get("team_kickout_leader_confirm_message");
        }
        else
        {
            var state = TeamKickoutServiceGenerated.New().GetState();

            title = Localization.instance.Get("team_kickout_normal_confirm_title");
            text = Localization.instance.Get("team_kickout_normal_confirm_message");
            text = string.Format(text, state.totalAcceptCount);
        }

        var noBtnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.No);
        // The Yes lambda captures this nominee, so the request targets it even if the selected
        // fields change before the tap.
        var yesBtnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => DoKickout(nominee));
        DialogWindow.Open(title, text, noBtnParams, yesBtnParams, null, true);
    }

    /// <summary>
    /// Picks the confirmation text from the agreements still needed. For example, member 0 or null
    /// with admin 1 gives the leader-only text, member 3 with admin 1 gives the leader-and-member
    /// text with 3, and member 3 with admin 0 gives the member text with 3. When no branch matches,
    /// only a log entry is written and the title and text keep their empty start values.
    /// </summary>
    void OnKickout(TeamVotingKickoutNomineeData nominee, TeamVotingKickoutListItemBase listItem)
    {
        _selectedVotingNominee = nominee;
        _selectedVotingListItem = listItem;

        var title = string.Empty;
       var text = string.Empty;

        // admin is compared directly with 1 while member goes through GetValueOrDefault, so a null
        // admin matches neither of the first two branches.
        if (nominee.remainAcceptInfo.member.GetValueOrDefault() == 0 && nominee.remainAcceptInfo.admin == 1)
        {
            title = Localization.instance.Get("team_kickout_remain_expel_confirm_title");
            text = Localization.instance.Get("team_kickout_remain_expel_confirm_message_leader");
        }
        else if (nominee.remainAcceptInfo.admin == 1)
        {
            title = Localization.instance.Get("team_kickout_remain_expel_confirm_title");
            text = Localization.instance.Get("team_kickout_remain_expel_confirm_message_leader_member");
            text = string.Format(text, nominee.remainAcceptInfo.member);
        } 
        else if (nominee.remainAcceptInfo.member != 0)
        {
            title = Localization.instance.Get("team_kickout_remain_expel_confirm_title");
            text = Localization.instance.Get("team_kickout_remain_expel_confirm_message_member");
            text = string.Format(text, nominee.remainAcceptInfo.member);
        }
        else 
        {
            Debug.Log("Whose agreement is not necessary");
        }

        var noBtnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.No);
        var yesBtnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => DoKickout(nominee));
        DialogWindow.Open(title, text, noBtnParams, yesBtnParams, null, true);
    }

    /// <summary>
    /// Sends the agreement by nomination id; success goes to OnKickoutSuccess and failure to this
    /// scene's HandleError.
    /// </summary>
    void DoKickout(TeamKickoutNomineeData nominee)
    {
        TeamKickoutServiceGenerated.New().KickoutAccept(nominee.teamKickoutNominationId, OnKickoutSuccess, HandleError);
    }

    void DoKickout(TeamVotingKickoutNomineeData nominee)
    {
        // The voting service takes the player's userId instead of a nomination id.
        TeamVotingKickoutServiceGenerated.New().KickoutAccept(nominee.player.userId, OnVotingKickoutSuccess, HandleError);
    }

    /// <summary>
    /// Reads the refreshed state and picks one of two outcomes. If the member was expelled, the
    /// selection is cleared at once and the list is refetched when the dialog closes. If more
    /// agreements are needed, only the selected row is refreshed on close. A private leader's
    /// agreement always counts as an expulsion. For example, remainingAcceptedCount 2 shows the
    /// success text with 2 and the name, while a nominee missing from the state or a count of 0 or
    /// null shows the expelled text.
    /// </summary>
    void OnKickoutSuccess()
    {
        var title = string.Empty;
        var text = string.Empty;
        
        bool isResetList = false;

        var state = TeamKickoutServiceGenerated.New().GetState();

        if (_isPrivateLeader)
        {
            isResetList = true;

            title = Localization.instance.Get("team_kickout_leader_result_expelled_title");
            text = Localization.instance.Get("team_kickout_leader_result_expelled_message");
            // The name comes from the stored selection, not the state, which need not hold the
            // nominee any more (see the null check below).
            text = string.Format(text, _selectedNominee.name);
        }
        else
        {
            var nominee = state.GetTeamKickoutNominee(_selectedNominee.teamKickoutNominationId);
            if (nominee != null 
                && nominee.remainingAcceptedCount.HasValue
                && nominee.remainingAcceptedCount.Value > 0)
            {
                isResetList = false;

                title = Localization.instance.Get("team_kickout_normal_result_success_title");
                text = Localization.instance.Get("team_kickout_normal_result_success_message");
                text = string.Format(text, nominee.remainingAcceptedCount, _selectedNominee.name);
            }
            else 
            {
                isResetList = true;

                title = Localization.instance.Get("team_kickout_normal_result_expelled_title");
                text = Localization.instance.Get("team_kickout_normal_result_expelled_message");
                text = string.Format(text, state.totalAcceptCount, _selectedNominee.name);
            }
        }

        var btnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Close);
        DialogWindowParamsBase.OnCloseComplete closeCallback = null;
        if (isResetList)
        {
            // Cleared at once, because the close callback only refetches and does not read the
            // selection.
            ClearSelectedData();
            closeCallback = ReloadList;
        }
        else
        {
            // UpdateSelectedListItem runs before ClearSelectedData because it reads the selected
            // fields.
            closeCallback = () =>
            {
                UpdateSelectedListItem();
                ClearSelectedData();
            };
        }

        DialogWindow.Open(title, text, btnParams, null, closeCallback, false);
    }

    /// <summary>
    /// Looks the nominee up again by user id and maps the remaining agreements to a result. With
    /// none left (both 0 or null) the member is expelled and the list is refetched on close;
    /// otherwise only the row is refreshed. For example, a private team with member 0 and admin 1
    /// gets the need-leader text, member 2 with admin 1 gets leader and 2 members, and member 2 in
    /// a normal team gets 2 members.
    /// </summary>
    void OnVotingKickoutSuccess()
    {
        var title = string.Empty;
        var text = string.Empty;

        bool isResetList = false;

        var state = TeamVotingKickoutServiceGenerated.New().GetState();
        // The nominee is used without a null check, so the state must still hold it after the
        // agreement.
        var nominee = state.GetTeamVotingKickoutNominee(_selectedVotingNominee.player.userId);
        Debug.Log("admin : " + nominee.remainAcceptInfo.admin + " member : " + nominee.remainAcceptInfo.member);
        if (nominee.remainAcceptInfo.member.GetValueOrDefault() == 0
            && nominee.remainAcceptInfo.admin.GetValueOrDefault() == 0)
        {
            isResetList = true;

            title = Localization.instance.Get("team_kickout_remain_expel_result_expelled_title");
            text = Localization.instance.Get("team_kickout_remain_expel_result_expelled_message");
            text = string.Format(text, nominee.player.name);
        }
        else if (nominee.remainAcceptInfo.member == 0
            && nominee.remainAcceptInfo.admin != 0
            && MyUserData.Instance.team.isPrivate)
        {
            isResetList = false;

            title = Localization.instance.Get("team_kickout_remain_expel_result_success_title");
            text = Localization.instance.Get("team_kickout_remain_expel_result_success_need_leader");
        }
        else if (nominee.remainAcceptInfo.member != 0 
            && nominee.remainAcceptInfo.admin != 0
            && MyUserData.Instance.team.isPrivate)
        {
            isResetList = false;
            title = Localization.instance.Get("team_kickout_remain_expel_result_success_title");
            text = Localization.instance.Get("team_kickout_remain_expel_result_success_need_leader_member");
            text = string.Format(text, nominee.remainAcceptInfo.member);
        }
        else if (nominee.remainAcceptInfo.member != 0)
        {
            isResetList = false;
            title = Localization.instance.Get("team_kickout_remain_expel_result_success_title");
            text = Localization.instance.Get("team_kickout_reamin_expel_result_success_need_member");
            text = string.Format(text, nominee.remainAcceptInfo.member);
        }
        else 
        {
            Debug.Log("Whose agreement is not necessary");
        }

        var btnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Close);
        DialogWindowParamsBase.OnCloseComplete closeCallback = null;
        if (isResetList)
        {
            ClearSelectedData();
            closeCallback = ReloadList;
        }
        else
        {
            closeCallback = () =>
            {
                UpdateSelectedListItem();
                ClearSelectedData();
            };
        }

        DialogWindow.Open(title, text, btnParams, null, closeCallback, false);
    }

    /// <summary>
    /// In the older mode a private leader cannot withdraw: the call only logs an error, and nothing
    /// is stored or sent. Otherwise the selection is stored so that OnCancelSuccess can refresh the
    /// row.
    /// </summary>
    void OnCancelKickout(TeamKickoutNomineeData nominee, TeamKickoutListItemBase listItem)
    {
        if (_isPrivateLeader)
        {
            Debug.LogError("Can not cancel kickout in private leader mode");
            return;
        }

        _selectedNominee = nominee;
        _selectedListItem = listItem;
        TeamKickoutServiceGenerated.New().KickoutCancel(nominee.teamKickoutNominationId, OnCancelSuccess, HandleError);
    }

    void OnCancelKickout(TeamVotingKickoutNomineeData nominee, TeamVotingKickoutListItemBase listItem)
    {
        // The voting overload has no leader check and cancels by user id.
        _selectedVotingNominee = nominee;
        _selectedVotingListItem = listItem;
        TeamVotingKickoutServiceGenerated.New().KickoutCancel(nominee.player.userId, OnCancelSuccess, HandleError);
    }

    /// <summary>
    /// Shared by both modes. On close it refreshes the selected row from the state and clears the
    /// selection, with no list refetch.
    /// </summary>
    void OnCancelSuccess()
    {
        var title = Localization.instance.Get("team_kickout_normal_cancel_success_title");
        var text = Localization.instance.Get("team_kickout_normal_cancel_success_message");
        var btnParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Close);
        DialogWindow.Open(title, text, btnParams, null, 
            () =>
            {
                UpdateSelectedListItem();
                ClearSelectedData();
            },
            false
        );
    }

    /// <summary>
    /// Opens the help page at the AboutLeave section; Awake wires it to a tap.
    /// </summary>
    public void OnHelpButtonClick()
    {
        SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutLeave, true);
    }

    /// <summary>
    /// Clears the selection first, whatever the error. Popup-only ids show the server message and
    /// nothing more. Reset ids, or any error whose actionType is ApplicationDecide, show the
    /// message and refetch the list on close. Every other case, including a null error, goes to
    /// SystemMessageManager. For example, 8024 is popup-only even with ApplicationDecide, and 1002
    /// shows a popup followed by a reload.
    /// </summary>
    void HandleError(Metadata metadata)
    {
        ClearSelectedData();
        
        bool isResetList = false;
        bool popup = false;

        if (metadata.error != null)
        {
            popup = _popupOnlyErrors.Contains(metadata.error.id);
            isResetList = !popup && (_resetListErrors.Contains(metadata.error.id) || metadata.error.actionType == ErrorData.ActionType.ApplicationDecide);
        }
        
        if (isResetList || popup)
        {
            string title = Localization.instance.Get("error_title");
            DialogWindow.Open(title, metadata.message, null, null, 
                () =>
                {
                    // The lambda captures isResetList, which is not reassigned after this point,
                    // so the callback sees the value decided above.
                    if(isResetList) ReloadList();
                },
                false
            );
        }
        else
        {
            SystemMessageManager.Instance.HandleError(metadata);
        }
    }

    /// <summary>
    /// Drops the stored selection before the base class formats the scene.
    /// </summary>
    public override void Format()
    {
        ClearSelectedData();
        base.Format();
    }
}

/*
 * Drives a team's top screen. InitWithParam records which team to open, either a bare int id or a
 * Param that also carries game data and a farm flag. InitAsync asks the profile service for that
 * team. The success callback picks one of two layouts: the farm layout when the farm game function
 * is enabled and the league id is 1, otherwise the plain one. It then fills the labels, ranking
 * and locker, builds the footer buttons from the member request status, and loads the background
 * before init completes. The fields _requestStatus, _teamData, _leagueId, _teamId, _isPrivateTeam
 * and _adminUserId are shared state read later by the tap handlers, and the request, transfer and
 * cancel flows change the status and then call SetUpButtons followed by SetupFooter to redraw the
 * footer.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Logic;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class TeamTopScene : SceneRoot {
    /// <summary>
    /// Scene argument for callers that need more than a team id. Its defaults give team id 0 rather
    /// than null, no game data, and the farm flag off.
    /// </summary>
    public class Param {
        public Param(int teamId = 0, GameData gameData = null, bool isFarm = false) {
            this.teamId = teamId;
            this.gameData = gameData;
            this.isFarm = isFarm;
        }

        public int teamId { get; set; }

        public GameData gameData { get; set; }

        public bool isFarm { get; set; }
    }

    /// <summary>
    /// The two information buttons use _defaultButtonName on the player's own team and
    /// _smallButtonName on any other team; _requestedButtonName is used only for the
    /// pending-request button.
    /// </summary>
    private readonly string _smallButtonName = "btn_m-sub_brown";
    private readonly string _defaultButtonName = "btn_m";
    private readonly string _requestedButtonName = "btn_m-sub_brown_wait";

    /// <summary>
    /// Each label name is the first argument of a footer button. SetUpButtons picks between the
    /// request and transfer labels from the request status and the farm flag.
    /// </summary>
    private readonly string _labelNameTeamData = "btn_sub_green_txt_teamdata";
    private readonly string _labelNameTeamMember = "btn_sub_green_txt_member";
    private readonly string _labelNameRequest = "btn_sub_txt_demand";
    private readonly string _labelNameRequested = "btn_sub_green_txt_wish_transfer";
    private readonly string _labelNameTransfer = "btn_sub_txt_transfer_school";

    /// <summary>
    /// After SetUp exactly one of these two roots is active, chosen by _isEnableFarm.
    /// </summary>
    [SerializeField]
    private GameObject _farmRoot;

    [SerializeField]
    private GameObject _noFarmRoot;

    #region Farm

    [Header("Farm")]
    [SerializeField]
    private GameObject _privateTeamRoot;

    [SerializeField]
    private TeamTopLockerControl _lockerCtrl;

    [SerializeField]
    private GameObject _inviteFarmButton;

    [SerializeField]
    private GameObject _inviteNotice;

    /// <summary>
    /// Farm layout count in the form "members/limit", tinted with a color tag once the limit is
    /// reached.
    /// </summary>
    [SerializeField]
    private UILabel _numTeamMebers;

    /// <summary>
    /// Farm layout count of farm members, shown out of 3.
    /// </summary>
    [SerializeField]
    private UILabel _farmNumTeamMembers;

    [SerializeField]
    private GameObject _rankNoObj;

    [SerializeField]
    private NumberImage _rankNo;

    [SerializeField]
    private UILabel _outOfRangeLabel;

    [SerializeField]
    private NumberImage _winNumber;

    [SerializeField]
    private NumberImage _loseNumber;

    /// <summary>
    /// Besides showing the syllable, its isActiveAndEnabled tells the syllable code which layout is
    /// currently live.
    /// </summary>
    [SerializeField]
    private SlideAnimatingText _animatingText;

    [SerializeField]
    private UISprite _background;
    #endregion

    #region NoFarm

    [Header("No Farm")]
    [SerializeField]
    private GameObject _noFarmPrivateTeamRoot;

    [SerializeField]
    private TeamTopLockerControl _noFarmLockerCtrl;

    [SerializeField]
    private UILabel _noFarmNumTeamMebers;

    [SerializeField]
    private GameObject _noFarmRankNoObj;

    [SerializeField]
    private NumberImage _noFarmRankNo;

    [SerializeField]
    private UILabel _noFarmOutOfRangeLabel;

    [SerializeField]
    private NumberImage _noFarmFarmWinNumber;

    [SerializeField]
    private NumberImage _noFarmLoseNumber;

    [SerializeField]
    private SlideAnimatingText _noFarmAnimatingText;

    [SerializeField]
    private UISprite _noFarmBackground;
    #endregion

    /// <summary>
    /// Repositioned at the end of the matching SetUp…Internal, after every label in that layout has
    /// its text.
    /// </summary>
    [SerializeField]
    private AlignObject[] _alignObjects = new AlignObject[0];

    [SerializeField]
    private AlignObject[] _noFarmAlignObjects = new AlignObject[0];

    [SerializeField]
    private UIAtlas _buttonAtlas;

    /// <summary>
    /// relativeScenes is assigned before base.Awake so it is already set when the base class runs.
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file wired the syllable, ranking and farm invite taps.
        WireTaps("OnTapTeamSyllable", "OnTapTeamRanking");
        WireTaps(new GameObject[] { _inviteFarmButton }, new string[] { "OnTapInviteFarmButton" });
        // The farm's locker shows only with the farm, as the scene file held it.
        _lockerCtrl.transform.parent = _farmRoot.transform;
    }

    /// <summary>
    /// Completion callback type for SetupBackground; it may be null.
    /// </summary>
    private delegate void OnCompleteSetupBackground();

    /// <summary>
    /// Held from InitAsync until CompleteInitAsync passes it to base.InitAsync. Format clears it.
    /// </summary>
    private System.Action _onCompleteAtInitAsync;

    /// <summary>
    /// Null until the profile arrives. The request and transfer flows read it with .Value, and they
    /// can only run from footer buttons that SetUpButtons creates after it is set.
    /// </summary>
    private int? _leagueId;

    /// <summary>
    /// Starts as the requested id and is then overwritten with the id the server returns. It is
    /// passed to the service as-is, even when null.
    /// </summary>
    private int? _teamId;

    /// <summary>
    /// Non-null means the scene was opened from a running game. This switches the navi to Back and
    /// makes OnGlobalNaviBack return to that game.
    /// </summary>
    private GameData _gameData;

    /// <summary>
    /// Set only from a Param. Combined with league id 1, it turns the request action into a direct
    /// transfer.
    /// </summary>
    private bool _isFarm;

    private ProfileService _svc;
    /// <summary>
    /// Starts as an empty footer with no buttons. SetUpButtons replaces it and GetFooterParam
    /// returns whatever it currently holds.
    /// </summary>
    private SceneRoot.FooterParam _footerParam = new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false, new object[0]);

    private bool _isPrivateTeam;

    private TeamLargeData _teamData;

    private bool _isEnableFarm;

    /// <summary>
    /// -1 when the team has no admin. It is compared with the local user's id to decide admin-only
    /// actions.
    /// </summary>
    private long _adminUserId;

    private string _teamName = string.Empty;

    private string _kanaName = string.Empty;

    /// <summary>
    /// Comes from the server on load, then changes locally: CanRequest becomes Requested after a
    /// request, Requested becomes CanRequest after a cancel, and a transfer takes whatever status
    /// its callback returns.
    /// </summary>
    private ProfileService.TeamMemberRequestStatus _requestStatus = ProfileService.TeamMemberRequestStatus.MyTeam;

    public override BgmId bgmId {
        get {
            return BgmId.Common;
        }
    }

    public override bool triggerGC {
        get {
            return true;
        }
    }

    /// <summary>
    /// Clears the id, league and game data so a reused scene does not keep the previous team.
    /// _isFarm is not cleared here; InitWithParam overwrites it only when a Param arrives.
    /// </summary>
    public override void Init() {
        base.Init();
        _leagueId = null;
        _teamId = null;
        _gameData = null;
    }

    public override void InitWithParam(object sceneParam) {
        base.InitWithParam(sceneParam);

        // Any other argument type leaves the fields as Init left them, so _teamId stays null.
        if (sceneParam is int) {
            _teamId = (int)sceneParam;
        } else if (sceneParam is Param) {
            var param = (Param)sceneParam;
            _teamId = param.teamId;
            _gameData = param.gameData;
            _isFarm = param.isFarm;
        }
    }

    /// <summary>
    /// base.InitAsync is deferred. The callback is stored and handed on by CompleteInitAsync, which
    /// runs only after the background loads or the request fails.
    /// </summary>
    public override void InitAsync(System.Action onComplete) {
        _onCompleteAtInitAsync = onComplete;

        _svc = ProfileServiceGenerated.New();
        _svc.Team(_teamId, OnSuccessGetTeamProfile, OnFailedGetTeamProfile);
    }

    /// <summary>
    /// The status and _isEnableFarm must be set before SetUp, because SetUp reads them to choose
    /// the layout and the buttons. A null league id compares unequal to 1, so, for example, league
    /// 2 or a missing league both give the plain layout.
    /// </summary>
    private void OnSuccessGetTeamProfile(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire) {
        _leagueId = teamData.GetLeagueId();
        _teamId = teamData.id;
        _requestStatus = teamMemberRequestStatus;
        _isEnableFarm = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Farm_Beginner) && _leagueId == 1;
        Debug.Log("顯示育成社員:" + _isEnableFarm);

        SetUp(teamData, teamRanking, players, hasTeamQuestionnaire);
        // Init completes only when the background sprite reports that its load has finished.
        SetupBackground(backgroundImageNumber, CompleteInitAsync);
    }

    /// <summary>
    /// Both branches load the same asset and differ only in which layout's sprite receives it.
    /// TeamTransfer calls this with no callback because init is already done by then.
    /// </summary>
    private void SetupBackground(int backgroundImageNumber, OnCompleteSetupBackground onComplete = null) {
        AssetInfo bgAsset = AssetInfo.GetTeamTopBackground(backgroundImageNumber);
        if (_isEnableFarm) {
            _background.Show(bgAsset.AssetBundleName, bgAsset.AssetName, SpriteNameUtil.GetTeamTopBackgroundName(backgroundImageNumber)).OnCompleted(operation => {
                if (onComplete != null) {
                    onComplete();
                }
            });
        } else {
            _noFarmBackground.Show(bgAsset.AssetBundleName, bgAsset.AssetName, SpriteNameUtil.GetTeamTopBackgroundName(backgroundImageNumber)).OnCompleted(operation => {
                if (onComplete != null) {
                    onComplete();
                }
            });
        }
    }

    /// <summary>
    /// CompleteInitAsync runs before the error handler, so the scene finishes opening with its
    /// footer still empty.
    /// </summary>
    private void OnFailedGetTeamProfile(Metadata metadata) {
        CompleteInitAsync(); // 開く時にエラーだったらとりあえずスルー
        SystemMessageManager.Instance.HandleError(metadata);
    }

    /// <summary>
    /// Shared by the first load and by TeamTransfer. The invite button and notice are hidden first
    /// so that only the farm path can show them again; the buttons are built last, once _teamData
    /// is in place.
    /// </summary>
    private void SetUp(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, int? hasTeamQuestionnaire) {
        _farmRoot.SetActive(_isEnableFarm);
        _noFarmRoot.SetActive(!_isEnableFarm);

        _inviteFarmButton.SetActive(false);
        _inviteNotice.SetActive(false);
        if (_isEnableFarm) {
            SetUpFarmInternal(teamData, teamRanking, players, hasTeamQuestionnaire);
        } else {
            SetUpNoFarmInternal(teamData, teamRanking, players, hasTeamQuestionnaire);
        }
        SetUpButtons();
    }

    private void SetUpFarmInternal(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, int? hasTeamQuestionnaire) {
        _teamData = teamData;
        if (teamData != null) {
            // For example, 18 of 20 members gives "18/20", while 20 of 20 wraps the 20 in a color
            // tag.
            if (teamData.userNum < teamData.GetUserLimit()) {
                _numTeamMebers.supportEncoding = true;
                _numTeamMebers.text = string.Format("{0}/{1}", teamData.userNum, teamData.GetUserLimit());
            } else {
                _numTeamMebers.text = string.Format("[FF7700]{0}[-]/{1}", teamData.userNum, teamData.GetUserLimit());
            }

            SetUpTeamSyllable(teamData.syllable);

            _isPrivateTeam = teamData.isPrivate;
            _privateTeamRoot.SetActive(teamData.isPrivate);
            _adminUserId = teamData.adminUserId.HasValue ? teamData.adminUserId.Value : -1;

            if (teamData.farmUserNum.HasValue) {
                // For example, 2 farm members gives "2/3", and 3 or more is tinted.
                if (teamData.farmUserNum.Value < 3) {
                    _farmNumTeamMembers.text = string.Format("{0}/{1}", teamData.farmUserNum.Value, 3);
                } else {
                    _farmNumTeamMembers.text = string.Format("[FF7700]{0}[-]/{1}", teamData.farmUserNum.Value, 3);
                }
            }

            // 自チーム
            if (_requestStatus == ProfileService.TeamMemberRequestStatus.MyTeam) {
                // On an open team the invite button shows for every member. On a private team only
                // the admin sees it. In both cases the notice needs a questionnaire value that is
                // present and equal to 0.
                if (!_isPrivateTeam) {
                    _inviteFarmButton.SetActive(true);
                    _inviteNotice.SetActive(hasTeamQuestionnaire.HasValue && hasTeamQuestionnaire.GetValueOrDefault() == 0);
                } else {
                    var isAdmin = _adminUserId == MyUserData.Instance.id;
                    _inviteFarmButton.SetActive(isAdmin);
                    if (isAdmin && hasTeamQuestionnaire.HasValue && hasTeamQuestionnaire.GetValueOrDefault() == 0) {
                        _inviteNotice.SetActive(isAdmin);
                    }
                }
            }
        } else if (players != null) {
            // Without team data, players count as farm members when farmLeagueId is above 0. For
            // example, the values 5, null and 0 give one farm member and two others.
            var farmCount = 0;
            var notFarmCount = 0;
            foreach (var player in players) {
                if (player.farmLeagueId.HasValue && player.farmLeagueId.Value > 0) {
                    farmCount++;
                } else {
                    notFarmCount++;
                }
            }
            _numTeamMebers.text = notFarmCount.ToString();
            _farmNumTeamMembers.text = farmCount.ToString();
        } else {
            _numTeamMebers.text = "0";
            _farmNumTeamMembers.text = "0";
        }
        // A rank of 0 or below hides the number and shows the out-of-ranking label instead.
        if (teamRanking.rank <= 0) {
            _rankNoObj.gameObject.SetActive(false);
            _outOfRangeLabel.gameObject.SetActive(true);
            _outOfRangeLabel.text = Localization.instance.Get("out_of_ranking");
        } else {
            _rankNoObj.gameObject.SetActive(true);
            _outOfRangeLabel.gameObject.SetActive(false);
            _rankNo.SetNumber(teamRanking.rank);
        }
        _winNumber.SetNumber(teamRanking.win);
        _loseNumber.SetNumber(teamRanking.lose);
        // _teamName feeds the header title and the dialogs, and _kanaName feeds the sub header.
        _teamName = teamData.fullName;
        _kanaName = teamData.kana;

        // The locker receives the team only when the team is private; the member list is always
        // passed.
        _lockerCtrl.teamData = teamData.isPrivate ? teamData : null;
        _lockerCtrl.membersData = players;

        foreach (var alignObject in _alignObjects) {
            alignObject.Reposition();
        }
    }

    /// <summary>
    /// Same steps as the farm version, but the count is never tinted, the syllable is played
    /// directly, and the fallback counts every player in the list.
    /// </summary>
    private void SetUpNoFarmInternal(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, int? hasTeamQuestionnaire) {
        _teamData = teamData;
        if (teamData != null) {
            _noFarmNumTeamMebers.text = string.Format("{0}/{1}", teamData.userNum, teamData.GetUserLimit());

            _noFarmAnimatingText.text = teamData.syllable;
            _noFarmAnimatingText.Play();

            _isPrivateTeam = teamData.isPrivate;
            _noFarmPrivateTeamRoot.SetActive(teamData.isPrivate);
            _adminUserId = teamData.adminUserId.HasValue ? teamData.adminUserId.Value : -1;
        } else if (players != null) {
            _noFarmNumTeamMebers.text = players.Count.ToString();
        } else {
            _noFarmNumTeamMebers.text = "0";
        }
        if (teamRanking.rank <= 0) {
            _noFarmRankNoObj.gameObject.SetActive(false);
            _noFarmOutOfRangeLabel.gameObject.SetActive(true);
            _noFarmOutOfRangeLabel.text = Localization.instance.Get("out_of_ranking");
        } else {
            _noFarmRankNoObj.gameObject.SetActive(true);
            _noFarmOutOfRangeLabel.gameObject.SetActive(false);
            _noFarmRankNo.SetNumber(teamRanking.rank);
        }
        _noFarmFarmWinNumber.SetNumber(teamRanking.win);
        _noFarmLoseNumber.SetNumber(teamRanking.lose);
        _teamName = teamData.fullName;
        _kanaName = teamData.kana;

        _noFarmLockerCtrl.teamData = teamData.isPrivate ? teamData : null;
        _noFarmLockerCtrl.membersData = players;

        foreach (var alignObject in _noFarmAlignObjects) {
            alignObject.Reposition();
        }
    }

    #region Header
    /// <summary>
    /// Ignores its arguments and always shows the sub header with the kana name.
    /// </summary>
    protected override void ChangeHeader(bool isShowSubHeader = false, string subHeaderText = "") {
        base.ChangeHeader(true, _kanaName);
    }
    #endregion

    #region Footer
    /// <summary>
    /// Only stores the footer; the tap flows call SetupFooter afterwards to show it. The team data
    /// and members buttons are always present. A third button depends on the status: none on the
    /// player's own team, request or transfer when a request is possible, cancel when a request is
    /// pending, and transfer for any other value.
    /// </summary>
    private void SetUpButtons() {
        var bs = new List<object>();
        var subRootButtonSpriteName = _requestStatus == ProfileService.TeamMemberRequestStatus.MyTeam ? _defaultButtonName : _smallButtonName;
        bs.Add(new Button.ButtonParams(_labelNameTeamData, OnTapShowTeamData, SeId.Button, false, _buttonAtlas, subRootButtonSpriteName, _buttonAtlas));
        bs.Add(new Button.ButtonParams(_labelNameTeamMember, OnTapShowMemberes, SeId.Button, false, _buttonAtlas, subRootButtonSpriteName, _buttonAtlas));

        switch (_requestStatus) {
        case ProfileService.TeamMemberRequestStatus.MyTeam:
            break;
        case ProfileService.TeamMemberRequestStatus.CanRequest: {
                // For example, _isFarm with league 1 shows the transfer label; any other
                // combination shows the request label.
                var label = (_isFarm && _leagueId == 1) ? _labelNameTransfer : _labelNameRequest;
                bs.Add(new Button.ButtonParams(label, OnTapTeamTransfer, SeId.Button, false, _buttonAtlas, subRootButtonSpriteName, _buttonAtlas));
            }
            break;
        case ProfileService.TeamMemberRequestStatus.Requested:
            bs.Add(new Button.ButtonParams(_labelNameRequested, OnTapMemberRequestCancel, SeId.Button, false, _buttonAtlas, _requestedButtonName, _buttonAtlas));
            break;
        case ProfileService.TeamMemberRequestStatus.Disabled: {
                // A private team gets the request label and an open team the transfer label,
                // unless the farm case below overrides it. _teamData was set by SetUp just before
                // this runs.
                var label = _teamData.isPrivate ? _labelNameRequest : _labelNameTransfer;
                if (_isFarm && _leagueId == 1) {
                    label = _labelNameTransfer;
                }
                bs.Add(new Button.ButtonParams(label, OnTapTeamTransfer, SeId.Button, false, _buttonAtlas, subRootButtonSpriteName, _buttonAtlas, false));
            }
            break;
        default:
            bs.Add(new Button.ButtonParams(_labelNameTransfer, OnTapTeamTransfer, SeId.Button, false, _buttonAtlas, subRootButtonSpriteName, _buttonAtlas));
            break;
        }
        _footerParam = new SceneRoot.FooterParam(CommonScene.FooterType.HighWithoutBackground, false, bs.ToArray());
    }

    protected override SceneRoot.FooterParam GetFooterParam() {
        return _footerParam;
    }
    #endregion

    #region HeaderType
    public override CommonScene.HeaderType GetHeaderType() {
        return CommonScene.HeaderType.Title;
    }
    public override string GetHeader() {
        return _teamName;
    }
    #endregion

    public override void Format() {
        // Clear the callback so a reused scene cannot complete init twice. The team data stays: the
        // footer built from it is kept by the screens opened from here that set none of their own
        // (the score, the members; SceneRoot.SetupFooter), and its members button hands it on.
        _onCompleteAtInitAsync = null;
        base.Format();
    }

    /// <summary>
    /// Reached either from the background load or from the failure path; it gives the stored
    /// callback to the base implementation.
    /// </summary>
    private void CompleteInitAsync() {
        base.InitAsync(_onCompleteAtInitAsync);
    }

    private void OnTapShowMemberes() {
        SceneManager.Instance.ChangeScene<TeamMemberListScene>(_teamData);
    }

    private void OnTapTeamRanking() {
        SceneManager.Instance.ChangeScene<TeamRankingScene>(_teamData);
    }

    /// <summary>
    /// _teamId has a value here because this button only exists after the profile load has set it.
    /// </summary>
    private void OnTapShowTeamData() {
        SceneManager.Instance.ChangeScene<TeamScoreScene>(_teamId.Value);
    }

    #region Navi

    // 間借り状態のゲームでは戻るボタンを出す
    protected override CommonScene.NaviType GetNaviType() {
        return _gameData == null ? CommonScene.NaviType.Bottom : CommonScene.NaviType.Back;
    }

    // マイページタブ
    public override CommonScene.NaviTab GetNaviTab() {
        return CommonScene.NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack() {
        // 間借り状態でゲーム開始している場合
        if (_gameData != null) {
            CommonScene.BackToPlayGameScene(_gameData);
        } else {
            SceneManager.Instance.BackScene();
        }
    }
    #endregion

    #region Syllable
    /// <summary>
    /// Not on the player's own team: read-only with no notice. On an open team any member may edit.
    /// On a private team only the admin may edit, and everyone else sees the notice without the
    /// length line.
    /// </summary>
    private void OnTapTeamSyllable() {
        string notice = null;
        bool editable = false;
        if (_requestStatus != ProfileService.TeamMemberRequestStatus.MyTeam) {
            // 自チームでない場合は表示なし
        } else if (!_isPrivateTeam) {
            notice = string.Format(Localization.instance.Get("syllable_edit_team_max_labels"), 68);
            editable = true;
        } else if (_adminUserId == MyUserData.Instance.id) {
            notice = Localization.instance.Get("syllable_edit_team_notice") + "\n" + string.Format(Localization.instance.Get("syllable_edit_team_max_labels"), 68);
            editable = true;
        } else {
            notice = Localization.instance.Get("syllable_edit_team_notice");
        }

        // Reads the syllable from whichever layout SetUp left active.
        var syllable = _animatingText.isActiveAndEnabled ? _animatingText.text : _noFarmAnimatingText.text;

        OpenTeamSyllableWindow(syllable, notice, editable);
    }

    private void OpenTeamSyllableWindow(string syllable, string notice, bool editable) {
        Button.ButtonParams closeButton = null;
        Button.ButtonParams sendButton = null;
        var title = string.Empty;
        // The read-only window gets a close button only, so sendButton stays null.
        if (editable) {
            closeButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel);
            sendButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Change, null, SeId.OK);
            title = Localization.instance.Get("syllable_edit_team_title");
        } else {
            closeButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Close);
            title = Localization.instance.Get("syllable_team_title");
        }

        // Shared by both callbacks. It becomes true only when the text is unchanged or the server
        // accepts the change, so closing without sending shows no success dialog.
        bool isSuccess = false;
        UserInputLimitMultilineWindow.Open(title, syllable, 68, notice, false, closeButton, sendButton, text => {
            // Unchanged text skips the server call but still closes the window and counts as a
            // success.
            if (text != syllable) {
                TeamService svc = TeamServiceGenerated.New();
                svc.ChangeSyllable(text, teamData => {
                    // Shows the syllable the server returns rather than the typed text.
                    SetUpTeamSyllable(teamData.syllable);
                    isSuccess = true;
                    UserInputLimitMultilineWindow.CloseWindow();
                }, SystemMessageManager.Instance.HandleError);
            } else {
                isSuccess = true;
                UserInputLimitMultilineWindow.CloseWindow();
            }
        }, () => {
            if (isSuccess) {
                DialogWindow.Open(Localization.instance.Get("syllable_edit_team_title"), Localization.instance.Get("syllable_edit_team_success"));
            }
        });
    }

    /// <summary>
    /// Writes to whichever layout is active, the same test the tap handler uses.
    /// </summary>
    private void SetUpTeamSyllable(string syllable) {
        if (_animatingText.isActiveAndEnabled) {
            _animatingText.text = syllable;
            _animatingText.Play();
        } else {
            _noFarmAnimatingText.text = syllable;
            _noFarmAnimatingText.Play();
        }
    }

    #endregion

    #region Transfer

    // 転校アクション
    private void OnTapTeamTransfer() {
        switch (_requestStatus) {
        case ProfileService.TeamMemberRequestStatus.MyTeam:
            // 自チームなので何にもしない
            break;
        // With the farm flag and league 1 this transfers directly. Otherwise it runs the request
        // process, and when that completes the status becomes Requested, so the rebuilt footer
        // shows the cancel button.
        case ProfileService.TeamMemberRequestStatus.CanRequest:
            if (_isFarm && _leagueId == 1) {
                TeamTransfer();
            } else {
                TeamMemberRequestProcess.Instanse.StartProcess(_leagueId.Value, _teamId.Value, _teamName, () => {
                    _requestStatus = ProfileService.TeamMemberRequestStatus.Requested;
                    SetUpButtons();
                    SetupFooter();
                });
            }
            break;
        // A private team, unless in the farm league 1 case, goes through the request flow;
        // everything else transfers. Both paths check capacity first: without the farm flag
        // userNum is compared with GetUserLimit, and with the farm flag farmUserNum is compared
        // with GetFarmUserLimit only when it has a value. For example, 20 of 20 without the flag
        // opens the refusal dialog.
        case ProfileService.TeamMemberRequestStatus.Disabled:
            // プライベートチーム
            if (_isPrivateTeam && !(_isFarm && _leagueId == 1)) {
                // チーム員数のチェック
                if (!_isFarm && _teamData.userNum >= _teamData.GetUserLimit()) {
                    DialogWindow.Open(Localization.instance.Get("team_member_request_prohibit_title"), string.Format(Localization.instance.Get("team_member_request_prohibit_message"), _teamName, Localization.instance.Get("team_member_request_disable_full_member")), new Button.ButtonParams("btn_txt_close"));
                } else if (_isFarm && _teamData.farmUserNum.HasValue && _teamData.farmUserNum.GetValueOrDefault() >= _teamData.GetFarmUserLimit()) {
                    // チーム員数のチェック
                    DialogWindow.Open(Localization.instance.Get("team_member_request_prohibit_title"), string.Format(Localization.instance.Get("team_member_request_prohibit_message"), _teamName, Localization.instance.Get("team_member_request_disable_full_farm_member")), new Button.ButtonParams("btn_txt_close"));
                } else {
                    TeamMemberRequestProcess.Instanse.StartProcess(_leagueId.Value, _teamId.Value, _teamName, () => {
                        _requestStatus = ProfileService.TeamMemberRequestStatus.Requested;
                        SetUpButtons();
                        SetupFooter();
                    });
                }
            } else {
                // オープンチーム
                if (!_isFarm && _teamData.userNum >= _teamData.GetUserLimit()) {
                    // The open-team refusal uses the transfer titles, where the private-team
                    // refusal uses the request titles.
                    DialogWindow.Open(Localization.instance.Get("team_transfer_prohibit_title"), string.Format(Localization.instance.Get("team_transfer_prohibit_message"), _teamName, Localization.instance.Get("team_member_request_disable_full_member")), new Button.ButtonParams("btn_txt_close"));
                } else if (_isFarm && _teamData.farmUserNum.HasValue && _teamData.farmUserNum.GetValueOrDefault() >= _teamData.GetFarmUserLimit()) {
                    DialogWindow.Open(Localization.instance.Get("team_transfer_prohibit_title"), string.Format(Localization.instance.Get("team_transfer_prohibit_message"), _teamName, Localization.instance.Get("team_member_request_disable_full_farm_member")), new Button.ButtonParams("btn_txt_close"));
                } else {
                    TeamTransfer();
                }
            }
            break;
        // Any other status transfers at once, without the capacity checks.
        default:
            TeamTransfer();
            break;
        }
    }

    /// <summary>
    /// 実際のチーム転校成功処理
    /// </summary>
    private void TeamTransfer() {
        // On success the returned team id is added to the appeal board's ignore list, and the
        // screen is refilled from the returned data. _isEnableFarm is not recomputed, so SetUp
        // refills the same layout, and the background is reloaded without a completion callback.
        TeamTransferProcess.Instanse.StartProcess(_leagueId.Value, _teamId.Value, _teamName, (baseTeamData, teamRanking, players, requestStatus, backgroundImageNumber, hasQuestionnaire) => {
            var appealBoardSvc = TeamAppealBoardServiceGenerated.New();
            TeamAppealBoardState state = appealBoardSvc.GetState();
            state.ignoreTeamAppealBoardIds.Add(baseTeamData.id);

            _requestStatus = requestStatus;
            SetUp(baseTeamData, teamRanking, players, hasQuestionnaire);
            SetupBackground(backgroundImageNumber);
            SetupFooter();
        }, _isFarm);
    }

    /// <summary>
    /// メンバー申請をやめる
    /// </summary>
    public void OnTapMemberRequestCancel() {
        // The Cancel button only closes the dialog; the Yes button runs CancelRequest.
        DialogWindow.Open(Localization.instance.Get("team_member_request_cancel_confirm_title"), string.Format(Localization.instance.Get("team_member_request_cancel_confirm_message"), _teamName), new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel), new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => {
            CancelRequest();
        }, SeId.OK), null, true);
    }

    /// <summary>
    /// Reachable only while SetUpFarmInternal has left the invite button active.
    /// </summary>
    private void OnTapInviteFarmButton() {
        SceneManager.Instance.ChangeScene<TeamFarmAppealRegisterScene>();
    }
    #endregion

    /// <summary>
    /// The status flips to CanRequest and the footer is rebuilt only when the completion dialog's
    /// close button is tapped. A failed call goes to the error handler and leaves the status
    /// unchanged.
    /// </summary>
    private void CancelRequest() {
        TeamMemberServiceGenerated.New().CancelRequest(() => {
            DialogWindow.Open(Localization.instance.Get("team_member_request_cancel_complete_title"), string.Format(Localization.instance.Get("team_member_request_cancel_complete_message"), _teamName), new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => {
                _requestStatus = ProfileService.TeamMemberRequestStatus.CanRequest;
                SetUpButtons();
                SetupFooter();
            }), null, null, true);
        }, metadata => SystemMessageManager.Instance.HandleError(metadata));
    }
}

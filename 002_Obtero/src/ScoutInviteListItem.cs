/*
 * Fills one row of a team scout invitation list from the TeamScoutDetailData inside its Param:
 * names, ribbons, avatar data, block and league info, member counts and the creation time. It also
 * sizes the row by whether a message is present. The four tap handlers only forward to the Param,
 * which calls the delegates supplied by the list owner with the same scout record. SetUp has to
 * run before any tap, because the handlers dereference _param.
 */
using Beltelio.Util;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

public class ScoutInviteListItem : PlayerAvatarListItemBase
{
    [SerializeField]
    private GameObject _leaderRibbonObj;

    [SerializeField]
    private GameObject _ownerRibbonObj;

    [SerializeField]
    private UILabel _playerNameLabel;

    [SerializeField]
    private UISprite _leagueIconSprite;

    [SerializeField]
    private UILabel _teamNameLabel;

    [SerializeField]
    private UISprite _privateTeamSprite;

    [SerializeField]
    private UILabel _blockLabel;

    [SerializeField]
    private UILabel _memberNumLabel;

    [SerializeField]
    private UILabel _dateLabel;

    [SerializeField]
    private UILabel _messageLabel;

    [SerializeField]
    private UISprite _backgroundSprite;

    [SerializeField]
    private Transform _buttonsRoot;

    [SerializeField]
    private GameObject _messageRoot;

    /// <summary>
    /// Assigned in SetUp; until then it is null.
    /// </summary>
    private Param _param = null;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps("OnTapDetail", "OnTapReject", "OnTapTransfer", "OnTapMessage");
    }

    /// <summary>
    /// タップ時の領域を返す
    /// </summary>
    public override Collider collider
    {
        // The tap area is the background sprite's collider, so it follows the height SetUp gives
        // that sprite.
        get { return _backgroundSprite.GetComponent<Collider>(); }
    }

    /// <summary>
    /// 設定
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        _param = (Param)listItemParam;
        var teamScout = _param.teamScout;

        _playerNameLabel.text = teamScout.player.name;
        // Leader requires a private team, a non-null adminUserId, and that id equal to the
        // player's userId. A public team always shows the owner ribbon. Exactly one of the two
        // ribbons is active.
        var isLeader = teamScout.team.isPrivate && teamScout.player.userId == teamScout.team.adminUserId.GetValueOrDefault() && teamScout.team.adminUserId != null;
        _leaderRibbonObj.SetActive(isLeader);
        _ownerRibbonObj.SetActive(!isLeader);

        _avatarAnimationData = PlayerAvatarAnimationData.Create<AppealPlayerData>(teamScout.player, PlayerAvatarAnimationData.CostumeType.Normal);

        _teamNameLabel.text = teamScout.team.fullName;
        _privateTeamSprite.gameObject.SetActive(teamScout.team.isPrivate);

        // The team's block in master data supplies both the block name and the league id used for
        // the icon.
        var blockData = MasterDataManager.GetBlockData(teamScout.team.blockId);
        _blockLabel.text = blockData.name;
        _leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
        _leagueIconSprite.MakePixelPerfect();

        var isEnableFarmBeginner = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Farm_Beginner);
        // The farm variant applies only when the beginner-farm function is enabled and the team's
        // league id is 1. It adds a third format argument, farmUserNum, with 0 when that has no
        // value. Otherwise the format gets only pitcher and fielder counts.
        var isBeginnerLeague = isEnableFarmBeginner && teamScout.team.GetLeagueId() == 1;
        if (!isBeginnerLeague)
        {
            var memberNumFormat = Localization.instance.Get("scout_invite_list_team_member_num");
            _memberNumLabel.text = string.Format(memberNumFormat, teamScout.team.pitcherNum, teamScout.team.fielderNum);
        }
        else
        {
            var memberNumFormat = Localization.instance.Get("scout_invite_list_team_member_num_farm_include");
            _memberNumLabel.text = string.Format(memberNumFormat, teamScout.team.pitcherNum, teamScout.team.fielderNum, teamScout.team.farmUserNum.HasValue ? teamScout.team.farmUserNum.Value : 0);
        }

        // The custom format writes the year with at least three digits, month and day without
        // padding, and a zero-padded 24-hour time.
        _dateLabel.text = teamScout.createdAt.ToString("yyy/M/d HH:mm");

        // These are the layout values without a message. With a message the background becomes 432
        // high (112 more) and the buttons move from -267 to -380 (113 lower), making room for the
        // message block.
        var backgroundSpriteHeight = 320;
        var buttonLabelY = -267;
        var isMessage = false;

        if (!string.IsNullOrEmpty(teamScout.message))
        {
            // The message is shortened with an ellipsis by StringUtil using 68. The full text
            // stays reachable through the message button, which calls MessageDetail.
            StringUtil.SetLabelUseEllipsis(teamScout.message, _messageLabel, 68);
            backgroundSpriteHeight = 432;
            buttonLabelY = -380;
            isMessage = true;
        }

        _backgroundSprite.height = backgroundSpriteHeight;
        _buttonsRoot.LocalY(buttonLabelY);
        _messageRoot.SetActive(isMessage);

        // アイテムタップを他にまで伝搬させないように、スクロール判定を親にしているものにしておく
        var dragScrollViews = GetComponentsInChildren<UIDragScrollView>();
        // Each UIDragScrollView under this row is pointed at the nearest UIScrollView found by
        // NGUITools.FindInParents from that child's own GameObject.
        foreach (var dragScrollView in dragScrollViews)
        {
            dragScrollView.scrollView = NGUITools.FindInParents<UIScrollView>(dragScrollView.gameObject);
        }
    }

    /// <summary>
    /// チームを見るボタンタップ時の処理
    /// </summary>
    private void OnTapDetail()
    {
        _param.Detail();
    }

    /// <summary>
    /// 引き抜き辞退ボタンタップ時の処理
    /// </summary>
    private void OnTapReject()
    {
        _param.Reject();
    }

    /// <summary>
    /// チーム参加ボタンタップ時の処理
    /// </summary>
    private void OnTapTransfer()
    {
        _param.Transfer();
    }

    /// <summary>
    /// メッセージ全文表示ボタンタップ時の処理
    /// </summary>
    private void OnTapMessage()
    {
        _param.MessageDetail();
    }

    /// <summary>
    /// Carries the scout record and four callbacks; the base parameters are all null. Each method
    /// calls its delegate only when it is non-null, so a null delegate turns that button into a
    /// no-op.
    /// </summary>
    public class Param : ListItemParam
    {
        public delegate void ButtonDelegate(TeamScoutDetailData teamScout);

        public TeamScoutDetailData teamScout { get; private set; }
        private ButtonDelegate _onDetail;
        private ButtonDelegate _onReject;
        private ButtonDelegate _onTransfer;
        private ButtonDelegate _onMessageDetail;

        public Param(TeamScoutDetailData teamScout, ButtonDelegate onDetail, ButtonDelegate onReject, ButtonDelegate onTransfer, ButtonDelegate onMessageDetail)
            : base(null, null, null)
        {
            this.teamScout = teamScout;
            this._onDetail = onDetail;
            this._onReject = onReject;
            this._onTransfer = onTransfer;
            this._onMessageDetail = onMessageDetail;
        }

        /// <summary>
        /// チームを見るを押した
        /// </summary>
        public void Detail()
        {
            if (_onDetail != null)
            {
                _onDetail(teamScout);
            }
        }

        /// <summary>
        /// 辞退を押した
        /// </summary>
        public void Reject()
        {
            if (_onReject != null)
            {
                _onReject(teamScout);
            }
        }

        /// <summary>
        /// 移籍するを押した
        /// </summary>
        public void Transfer()
        {
            if (_onTransfer != null)
            {
                _onTransfer(teamScout);
            }
        }

        /// <summary>
        /// 対決文を見るを押した
        /// </summary>
        public void MessageDetail()
        {
            if (_onMessageDetail != null)
            {
                _onMessageDetail(teamScout);
            }
        }
    }
}

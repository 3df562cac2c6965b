/*
 * Base row for the voting kickout list. SetUp fills the labels, position icon and avatar data from
 * the Param that TeamKickoutScene builds. The detail and expel taps call back into the scene
 * through that Param's delegates and pass this row along, so the scene can later refresh it with
 * UpdateNomineeStatus. Subclasses override UpdateNomineeStatus to redraw their own widgets and
 * OnExpelButtonClick to change what the button does.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio.Util;

public class TeamVotingKickoutListItemBase : PlayerAvatarListItemBase
{
    public delegate void KickoutDelegate(TeamVotingKickoutNomineeData nominee, TeamVotingKickoutListItemBase listItem);
    public delegate void CancelDelagate(TeamVotingKickoutNomineeData nominee, TeamVotingKickoutListItemBase listItem);
    public delegate void DetailDelegate(TeamVotingKickoutNomineeData nominee);

    public class Param : ListItemParam
    {
        public bool isLeader = false;
        public TeamVotingKickoutNomineeData nominee = null;
        public DetailDelegate onDetail = null;
        public KickoutDelegate onKickout = null;
        public CancelDelagate onCancel = null;

        public Param(
            bool isLeader,
            TeamVotingKickoutNomineeData nominee,
            DetailDelegate onDetail,
            KickoutDelegate onKickout,
            CancelDelagate onCancel
        )
        {
            this.isLeader = isLeader;
            this.nominee = nominee;
            this.onDetail = onDetail;
            this.onKickout = onKickout;
            this.onCancel = onCancel;
        }

        /// <summary>
        /// Agreements still needed from the admin and from members, with a null count read as 0.
        /// </summary>
        public int remainExpelAdmin
        {
            get
            {
                return nominee.remainAcceptInfo.admin ?? 0;
            }
        }
        public int remainExpelMember
        {
            get
            {
                return nominee.remainAcceptInfo.member ?? 0;
            }
        }
    }

    [SerializeField]
    protected UIWidget _avatarRenderTarget;
    [SerializeField]
    protected UISprite _positionIcon;
    [SerializeField]
    protected UILabel _playerName;
    [SerializeField]
    protected UILabel _teamName;
    [SerializeField]
    protected UILabel _lastLoginTime;

    protected Param _param;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps("OnDetailButtonClick", "OnExpelButtonClick");
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // The cast throws if another ListItemParam type is passed, so the container must be given
        // this class's Param.
        _param = (Param)listItemParam;

        _playerName.text = _param.nominee.player.name;
        // The team name is the current user's team, not a value read from the nominee.
        _teamName.text = MyUserData.Instance.team.fullName;
        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, _param.nominee.player.fieldingPositionType);
        var timeLabel = DateTimeUtil.ParseToGapString(_param.nominee.lastAccessedAt);
        _lastLoginTime.text = timeLabel;
        _avatarAnimationData = PlayerAvatarAnimationData.Create(_param.nominee.player, PlayerAvatarAnimationData.CostumeType.Normal);
        // Called last, so a subclass override finds _param already set.
        UpdateNomineeStatus(_param.nominee);
    }

    /// <summary>
    /// Stores the newer nominee data so that later taps send it; it only logs when SetUp has not
    /// run.
    /// </summary>
    public virtual void UpdateNomineeStatus(TeamVotingKickoutNomineeData nominee)
    {
        if (_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }
        _param.nominee = nominee;
    }

    void OnDetailButtonClick()
    {
        if (_param.onDetail != null)
        {
            _param.onDetail(_param.nominee);
        }
    }

    protected virtual void OnExpelButtonClick()
    {
        if (_param.onKickout != null)
        {
            _param.onKickout(_param.nominee, this);
        }
    }

    /// <summary>
    /// Left empty, so a tap on the row itself does nothing and only the two wired buttons act.
    /// </summary>
    public override void OnClick()
    {
    }
}

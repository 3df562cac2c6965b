/*
 * List row for a team kickout nominee. SetUp takes a Param holding the nominee and handlers; it
 * fills the name, team, position icon, last access text and avatar data, then calls the virtual
 * UpdateNomineeStatus so subclasses can redraw the nominee's state. The detail and expel buttons
 * forward the nominee to the handlers in Param, and tapping the row itself does nothing.
 */
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class TeamKickoutListItemBase : PlayerAvatarListItemBase
{
    public delegate void DetailDelegate(TeamKickoutNomineeData nominee);
    /// <summary>
    /// The kickout and cancel handlers also receive the row, so the caller can update that row.
    /// </summary>
    public delegate void KickoutDelegate(TeamKickoutNomineeData nominee, TeamKickoutListItemBase listItem);
    public delegate void CancelDelegate(TeamKickoutNomineeData nominee, TeamKickoutListItemBase listItem);
    public class Param : ListItemParam
    {
        public int remainExpel
        {
            // Zero for a leader or when there is no nominee; otherwise the nominee's
            // remainingAcceptedCount, or zero when that is null.
            get { return (isLeader || nominee == null) ? 0 : nominee.remainingAcceptedCount ?? 0; }
        }
        public bool isLeader;
        public TeamKickoutNomineeData nominee;
        public DetailDelegate onDetail;
        public KickoutDelegate onKickout;
        public CancelDelegate onCancel;

        public Param(bool isLeader, TeamKickoutNomineeData nominee, DetailDelegate onDetail, KickoutDelegate onKickout, CancelDelegate onCancel)
        {
            this.isLeader = isLeader;
            this.nominee = nominee;
            this.onDetail = onDetail;
            this.onKickout = onKickout;
            this.onCancel = onCancel;
        }
    }

    [SerializeField]
    private UIWidget _avatarRenderTarget;
    [SerializeField]
    private UISprite _positionIcon;
    [SerializeField]
    private UILabel _playerName;
    [SerializeField]
    private UILabel _teamName;
    [SerializeField]
    private UILabel _lastLoginTime;

    protected Param _param;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its detail and expel buttons to these handlers (each button named after its handler).
        WireTaps("OnDetailButtonClick", "OnExpelButtonClick");
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // The param must be a Param, because any other ListItemParam throws here.
        _param = (Param)listItemParam;

        // テキスト類の反映
        _playerName.text = _param.nominee.name;
        _teamName.text = _param.nominee.team.fullName;
        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, _param.nominee.fieldingPositionType);
        string lastAccessedAt = Beltelio.Util.DateTimeUtil.ParseToGapString(_param.nominee.lastAccessedAt);
        _lastLoginTime.text = lastAccessedAt;

        // アバター初期化
        _avatarAnimationData = PlayerAvatarAnimationData.Create(_param.nominee);

        // Called last, after the base fields are set, so overrides can rely on _param.
        UpdateNomineeStatus(_param.nominee);
    }

    public virtual void UpdateNomineeStatus(TeamKickoutNomineeData nominee)
    {
        // Logs an error and does nothing when SetUp has not yet stored a Param.
        if (_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }
        _param.nominee = nominee;
    }

    private void OnDetailButtonClick()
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
    /// Empty, so only the buttons act.
    /// </summary>
    override public void OnClick()
    {
    }
}

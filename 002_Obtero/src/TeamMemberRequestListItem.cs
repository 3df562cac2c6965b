/*
 * One row of the team join-request list. SetUp fills the player's name, rank, request time, block
 * and team names, position icon and avatar data from the request in its param. Each of the three
 * button handlers passes that same request back to the matching callback in the param, and does
 * nothing when that callback is null. The nested param class carries the request and the three
 * callbacks.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;

public class TeamMemberRequestListItem : PlayerAvatarListItemBase
{
    [SerializeField]
    private UILabel _playerNameLabel;

    [SerializeField]
    private NumberImage _playerRank;

    [SerializeField]
    private UILabel _blockNameLabel;

    [SerializeField]
    private UILabel _teamNameLabel;

    [SerializeField]
    private UILabel _createdAtLabel;

    [SerializeField]
    private UISprite _positionSprite;

    /// <summary>
    /// Param from the last SetUp; the button handlers read it, so they depend on SetUp having run
    /// first.
    /// </summary>
    private TeamMemberRequestListItemParam _param;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its three buttons to the row's handlers (each button named after its handler).
        WireTaps("OnDetailClicked", "OnRejectClicked", "OnAcceptClicked");
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        _param = (TeamMemberRequestListItemParam)listItemParam;
        _playerNameLabel.text = _param.request.mainPlayer.name;
        _playerRank.SetNumber(_param.request.mainPlayer.rank);
        // Custom format "yyy/M/d H:mm": the year has at least three digits, month and day have no
        // leading zero, and the hour uses the 24-hour clock.
        _createdAtLabel.text = _param.request.createdAt.ToString("yyy/M/d H:mm");
        // The block's display name comes from master data, looked up by the team's block id.
        _blockNameLabel.text = MasterDataManager.GetBlockData(_param.request.team.blockId).name;
        _teamNameLabel.text = _param.request.team.fullName;
        _positionSprite.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(35, _param.request.mainPlayer.fieldingPositionType);
        _avatarAnimationData = PlayerAvatarAnimationData.Create(_param.request.mainPlayer);
    }

    public void OnDetailClicked()
    {
        // A null callback makes this button a no-op. The same holds for reject and accept.
        if (_param.onDetailClicked != null)
        {
            _param.onDetailClicked(_param.request);
        }
    }

    public void OnRejectClicked()
    {
        if (_param.onRejectClicked != null)
        {
            _param.onRejectClicked(_param.request);
        }
    }

    public void OnAcceptClicked()
    {
        if (_param.onAcceptClicked != null)
        {
            _param.onAcceptClicked(_param.request);
        }
    }
    

    public class TeamMemberRequestListItemParam : ListItemParam
    {
        /// <summary>
        /// Each button hands the whole request to the scene, which reads its id and main player.
        /// </summary>
        public delegate void OnButtonClicked(TeamMemberRequestData teamMemberRequest);

        public TeamMemberRequestData request;
        public OnButtonClicked onDetailClicked;
        public OnButtonClicked onRejectClicked;
        public OnButtonClicked onAcceptClicked;

        /// <summary>
        /// All three base constructor arguments are null; this row's taps go only through its own
        /// three callbacks.
        /// </summary>
        public TeamMemberRequestListItemParam(TeamMemberRequestData request, OnButtonClicked onDetailClicked, OnButtonClicked onRejectClicked, OnButtonClicked onAcceptClicked)
            : base(null, null, null)
        {
            this.request = request;
            this.onDetailClicked = onDetailClicked;
            this.onRejectClicked = onRejectClicked;
            this.onAcceptClicked = onAcceptClicked;
        }
    }
    
}

/*
 * Draws one row of the farm appeal list from a Param that carries a FarmTeamAppealNormalData and
 * two callbacks from the owning scene. SetUp fills the player, team, block and member labels,
 * applies a fixed layout, and picks the execute button's caption. Taps on the row and on the
 * execute button are forwarded through the Param to those callbacks, so all actions are decided by
 * the scene that built the Param.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Logic;

public class TeamFarmAppealBoardListItem : PlayerAvatarListItemBase
{
    /// <summary>
    /// Fixed layout sizes, applied on every SetUp so a reused row always gets the same geometry.
    /// </summary>
    private const int BACKGROUND_HEIGHT = 550;

    private const int APPEAL_BACKGROUND_HEIGHT = 215;
    private const int BUTTONS_ROOT_Y = -496;

    private const string SPRITE_NAME_TRANSFER = "btn_sub_txt_transfer_school";
    private const string SPRITE_NAME_REQUEST = "btn_sub_txt_demand";

    [SerializeField]
    private UISprite _backgroundSprite;

    [SerializeField]
    private GameObject _leaderRibbonObj;
    [SerializeField]
    private GameObject _ownerRibbonObj;

    [SerializeField]
    private UILabel _userNameLabel;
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
    private UILabel _appealLabel;
    [SerializeField]
    private UISprite _appealBackgroundSprite;
    [SerializeField]
    private Transform _buttonsRoot;
    [SerializeField]
    private UISprite _executeButtonLabelSprite;

    private Param _param;
    /// <summary>
    /// Passes null to the base class and carries the appeal and both callbacks itself.
    /// </summary>
    public class Param : ListItemParam
    {
        public delegate void ButtonDelegate(FarmTeamAppealNormalData teamAppeal);

        private ButtonDelegate _onDetail;
        private ButtonDelegate _onExecute;

        public Param(FarmTeamAppealNormalData teamAppeal, ButtonDelegate onDetail, ButtonDelegate onExecute)
            : base(null, null)
        {
            this.teamAppeal = teamAppeal;

            _onDetail = onDetail;
            _onExecute = onExecute;
        }

        public FarmTeamAppealNormalData teamAppeal { get; private set; }

        /// <summary>
        /// With a null callback, the tap does nothing.
        /// </summary>
        public void Detail()
        {
            if (_onDetail != null)
            {
                _onDetail(this.teamAppeal);
            }
        }

        public void Execute()
        {
            if (_onExecute != null)
            {
                _onExecute(this.teamAppeal);
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the execute button and the detail tap
        WireTaps(new GameObject[] { _executeButtonLabelSprite.gameObject }, new string[] { "OnTapExecute" });
        WireTaps("OnTapDetail");
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // The cast throws InvalidCastException if given any ListItemParam that is not this Param.
        _param = (Param)listItemParam;
        var appeal = _param.teamAppeal;

        _userNameLabel.text = appeal.player.name;

        bool isLeader = appeal.team.isPrivate && appeal.player.userId == appeal.team.adminUserId;
        _leaderRibbonObj.SetActive(isLeader);
        _ownerRibbonObj.SetActive(!isLeader);

        // The field is set before ShowAvatar runs.
        _avatarAnimationData = PlayerAvatarAnimationData.Create(appeal.player);
        ShowAvatar();

        _teamNameLabel.text = appeal.team.fullName;
        _privateTeamSprite.gameObject.SetActive(appeal.team.isPrivate);

        var block = MasterDataManager.GetBlockData(appeal.team.blockId);
        _blockLabel.text = block.name;
        _leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon(block.leagueId);
        _leagueIconSprite.MakePixelPerfect();

        // In league 1 with the beginner farm function on, the format also shows the farm user
        // count, with null counted as 0.
        bool isFarmEnableBeginner = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Farm_Beginner) && (appeal.team.GetLeagueId() == 1);
        if (!isFarmEnableBeginner)
        {
            var teamMemberNum = Localization.instance.Get("scout_invite_list_team_member_num");
            _memberNumLabel.text = string.Format(teamMemberNum, appeal.team.pitcherNum, appeal.team.fielderNum);
        }
        else
        {
            var teamMemberNum = Localization.instance.Get("scout_invite_list_team_member_num_farm_include");
            _memberNumLabel.text = string.Format(teamMemberNum, appeal.team.pitcherNum, appeal.team.fielderNum, appeal.team.farmUserNum ?? 0);
        }

        _appealLabel.text = appeal.appeal;

        // Every row gets these same constant values.
        int appealBackgroundHeight = APPEAL_BACKGROUND_HEIGHT;
        int buttonsY = BUTTONS_ROOT_Y;
        int backgroundHeight = BACKGROUND_HEIGHT;

        _backgroundSprite.height = backgroundHeight;
        _appealBackgroundSprite.height = appealBackgroundHeight;
        _buttonsRoot.LocalY(buttonsY);

        // Rows without a caption sprite skip the caption choice.
        if (_executeButtonLabelSprite != null)
        {
            // A private team above league 1 shows the request caption; any other team shows
            // transfer. A private team in league 2 gets request, while a private team in league 1
            // or a public team in league 3 gets transfer.
            if (appeal.team.isPrivate && appeal.team.GetLeagueId() > 1)
            {
                _executeButtonLabelSprite.spriteName = SPRITE_NAME_REQUEST;
            }
            else
            {
                _executeButtonLabelSprite.spriteName = SPRITE_NAME_TRANSFER;
            }
            _executeButtonLabelSprite.MakePixelPerfect();
        }
    }

    private void OnTapDetail()
    {
        _param.Detail();
    }

    private void OnTapExecute()
    {
        _param.Execute();
    }

    /// <summary>
    /// Does nothing when the row's bounds state changes.
    /// </summary>
    public override void OnCheckWithInBounds(bool withinBounds)
    {
    }
}

/*
 * Shows one team appeal in a slide-in panel, using one of two layouts depending on whether the
 * Enable_V4_0_0 game function is on: a list item built from the appeal, or an older layout whose
 * avatar, ribbons, labels and league icon are filled one field at a time. The owning scene calls
 * Setup to hand over edit and cancel callbacks, and the tap handlers pass taps on to them. SetData
 * receives an untyped object and casts it to the appeal detail type before showing it.
 */
using UnityEngine;

[RequireComponent(typeof(SlideObject))]
public class TeamAppealBoardInfoView : ScoutProfileViewBase
{
    /// <summary>
    /// Returns the SlideObject cached in Awake, so it is null until Awake has run.
    /// </summary>
    public override SlideObject slide
    {
        get
        {
            return this._slide;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // RequireComponent makes Unity add a SlideObject alongside this view, so this lookup finds
        // one.
        this._slide = base.GetComponent<SlideObject>();
        // as the scene file wired: the posted appeal's edit and cancel
        WireTaps("OnTapEdit", "OnTapCancel");
    }

    public void Setup(TeamAppealBoardInfoView.InfoDelegate onEdit, TeamAppealBoardInfoView.InfoDelegate onCancel)
    {
        this._onEdit = onEdit;
        this._onCancel = onCancel;
    }

    public override void SetData(object data)
    {
        // The cast throws for any object that is not a TeamAppealBoardDetailData.
        this.ShowTeamAppealBoard((Obtero.Models.Data.TeamAppealBoardDetailData)data);
    }

    private void ShowTeamAppealBoard(Obtero.Models.Data.TeamAppealBoardDetailData appeal)
    {
        // Each branch turns off the other layout's root, so only one layout is visible even if the
        // view is filled again after the flag changes.
        if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Obtero.Logic.ApplicationLogic.GameFunction.Enable_V4_0_0))
        {
            this._oldViewRoot.SetActive(false);
            this._listItem.gameObject.SetActive(true);
            // The list item gets only the appeal; its two other parameters are passed as null.
            this._listItem.SetUp(new TeamAppealBoardListItem.Param(appeal, null, null));
        }
        else
        {
            this._oldViewRoot.SetActive(true);
            this._listItem.gameObject.SetActive(false);
            Obtero.Models.Data.PlayerAvatarAnimationData avatar = Obtero.Models.Data.PlayerAvatarAnimationData.Create<Obtero.Models.Data.AppealPlayerData>(appeal.player, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);
            this._avatar.Setup(avatar);
            // The leader ribbon shows only when the team is private and its admin is the appeal's
            // player, for example private team, admin 10, player 10. The next line negates the
            // same test, so exactly one ribbon is active.
            this._leaderRibbonObj.SetActive(appeal.team.isPrivate && appeal.team.adminUserId == appeal.player.userId);
            this._ownerRibbonObj.SetActive(!(appeal.team.isPrivate && appeal.team.adminUserId == appeal.player.userId));
            this._userNameLabel.text = appeal.player.name;
            // The block's master data supplies both the league icon and the block name shown
            // below.
            Obtero.Models.Data.BlockMinimumData blockData = Obtero.Common.MasterDataManager.GetBlockData(appeal.team.blockId);
            this._leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
            // Resizes the sprite to the new sprite's native size after its name changes.
            this._leagueIconSprite.MakePixelPerfect();
            this._teamNameLabel.text = appeal.team.fullName;
            this._playStyleLabel.text = appeal.playStyle.GetLabel();
            this._blockLabel.text = blockData.name;
            this._talkLabel.text = appeal.talkType.GetLabel();
            string format = Localization.instance.Get("scout_invite_list_team_member_num");
            // The pitcher count is format argument 0 and the fielder count is argument 1 of the
            // localized string.
            this._memberNumLabel.text = string.Format(format, appeal.team.pitcherNum, appeal.team.fielderNum);
            this._appealLabel.text = appeal.appeal;
        }
    }

    private void OnTapEdit()
    {
        // Taps that arrive before Setup has stored a callback do nothing.
        if (this._onEdit != null)
        {
            this._onEdit();
        }
    }

    private void OnTapCancel()
    {
        if (this._onCancel != null)
        {
            this._onCancel();
        }
    }

    [SerializeField]
    private ScoutProfilePlayerAvatar _avatar;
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
    private UILabel _playStyleLabel;
    [SerializeField]
    private UILabel _blockLabel;
    [SerializeField]
    private UILabel _talkLabel;
    [SerializeField]
    private UILabel _memberNumLabel;
    [SerializeField]
    private UILabel _appealLabel;
    [SerializeField]
    private GameObject _oldViewRoot;
    [SerializeField]
    private TeamAppealBoardListItem _listItem;
    /// <summary>
    /// Both callbacks are set only by Setup and stay null until it is called.
    /// </summary>
    private TeamAppealBoardInfoView.InfoDelegate _onEdit;
    private TeamAppealBoardInfoView.InfoDelegate _onCancel;
    private SlideObject _slide;

    /// <summary>
    /// Takes no arguments and returns nothing; used for both the edit and the cancel callbacks.
    /// </summary>
    public delegate void InfoDelegate();
}

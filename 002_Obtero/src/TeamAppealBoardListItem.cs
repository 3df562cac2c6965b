/*
 * Shows one team appeal board entry as a list row. The nested Param carries the appeal data plus
 * the detail and execute callbacks, and SetUp fills the labels, ribbons, avatar, league icon and
 * execute button image from it. Taps on the row and on the execute button are passed through the
 * param to those callbacks, which the scene supplies.
 */
using UnityEngine;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Logic;

public class TeamAppealBoardListItem : PlayerAvatarListItemBase {
	public class Param : ListItemParam {
		public Param(TeamAppealBoardDetailData teamAppeal, ButtonDelegate onDetail, ButtonDelegate onExecute) : base(null, null, null) {
			this.teamAppeal = teamAppeal;
			_onDetail = onDetail;
			_onExecute = onExecute;
		}

		public TeamAppealBoardDetailData teamAppeal { get; private set; }
		private ButtonDelegate _onDetail;
		private ButtonDelegate _onExecute;

		public delegate void ButtonDelegate(TeamAppealBoardDetailData teamAppeal);

		/// <summary>
		/// Either callback may be null, and Detail or Execute then does nothing.
		/// </summary>
		public void Detail() {
			if (_onDetail != null) {
				_onDetail(teamAppeal);
			}
		}

		public void Execute() {
			if (_onExecute != null) {
				_onExecute(teamAppeal);
			}
		}
	}

	[SerializeField]
	private GameObject _leaderRibbonObj;
	[SerializeField]
	private GameObject _ownerRibbonObj;
	[SerializeField] private UILabel _userNameLabel;
	[SerializeField]
	private UISprite _leagueIconSprite;
	[SerializeField] private UILabel _teamNameLabel;
	[SerializeField]
	private UISprite _privateTeamSprite;
	[SerializeField] private UILabel _playStyleLabel;
	[SerializeField] private UILabel _blockLabel;
	[SerializeField] private UILabel _talkLabel;
	[SerializeField] private UILabel _memberNumLabel;
	[SerializeField] private UILabel _appealLabel;
	[SerializeField]
	private UISprite _executeButtonLabelSprite;

	private const string SPRITE_NAME_TRANSFER = "btn_sub_txt_transfer_school";
	private const string SPRITE_NAME_REQUEST = "btn_sub_txt_demand";

	private Param _param;

	public override void Awake() {
		base.Awake();
		// The prefab wired the detail and execute buttons to these handlers.
		WireTaps( new GameObject[] { _executeButtonLabelSprite.gameObject }, new string[] { "OnTapExecute" } );
		WireTaps( "OnTapDetail" );
	}

	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp (listItemParam);
		this._param = (Param)listItemParam;

		var teamAppeal = _param.teamAppeal;
		_userNameLabel.text = teamAppeal.player.name;
		// The leader ribbon appears only for a private team whose admin is the posting player. In
		// every other case the owner ribbon is shown, so exactly one of the two is active.
		bool isLeader = teamAppeal.team.isPrivate && teamAppeal.player.userId == teamAppeal.team.adminUserId;
		_leaderRibbonObj.SetActive (isLeader);
		_ownerRibbonObj.SetActive (!isLeader);

		_avatarAnimationData = PlayerAvatarAnimationData.Create (teamAppeal.player, PlayerAvatarAnimationData.CostumeType.Normal);
		ShowAvatar ();

		_teamNameLabel.text = teamAppeal.team.fullName;
		_privateTeamSprite.gameObject.SetActive (teamAppeal.team.isPrivate);

		var block = MasterDataManager.GetBlockData (teamAppeal.team.blockId);
		_blockLabel.text = block.name;

		_leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon (block.leagueId);
		_leagueIconSprite.MakePixelPerfect ();

		// Farm member counts are shown only when the beginner farm function is enabled and the
		// team's league id is 1; a null farm count then prints as 0.
		var isShowFarmInfo = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Farm_Beginner) && teamAppeal.team.GetLeagueId() == 1;
		if(!isShowFarmInfo){
			var formatText = Localization.instance.Get( "scout_invite_list_team_member_num" );
			// Formatted with the pitcher count first and the fielder count second.
			_memberNumLabel.text = string.Format( formatText, teamAppeal.team.pitcherNum, teamAppeal.team.fielderNum );	
		}else{
			var formatText = Localization.instance.Get( "scout_invite_list_team_member_num_farm_include" );
			_memberNumLabel.text = string.Format( formatText, teamAppeal.team.pitcherNum, teamAppeal.team.fielderNum, teamAppeal.team.farmUserNum.HasValue?teamAppeal.team.farmUserNum.Value:0 );
		}



		_playStyleLabel.text = teamAppeal.playStyle.GetLabel();
		_talkLabel.text = teamAppeal.talkType.GetLabel();
		_appealLabel.text = teamAppeal.appeal;

		if (_executeButtonLabelSprite != null) {
			// Private teams get the request label and others the transfer label, matching the two
			// processes the scene starts for each kind of team.
			_executeButtonLabelSprite.spriteName = teamAppeal.team.isPrivate ? SPRITE_NAME_REQUEST : SPRITE_NAME_TRANSFER;
			_executeButtonLabelSprite.MakePixelPerfect ();
		}
	}

	/// <summary>
	/// Taps go to the param stored by SetUp.
	/// </summary>
	void OnTapDetail() {
		_param.Detail ();
	}

	void OnTapExecute() {
		_param.Execute ();
	}

	public override void OnCheckWithInBounds( bool withinBounds ) {
	}
}

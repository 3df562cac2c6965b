/*
 * Renders one row of the team pickup board list from a Param that holds a
 * TeamPickupBoardDetailData and three callbacks. SetUp fills the labels, ribbons, avatar, league
 * icon and member count, resizes the layout, and picks the execute and keep sprites. The tap
 * handlers forward to the Param, which calls back into the owning list scene. The keep tap redraws
 * its sprite from the bool that the keep callback returns, so the shown state follows the callback
 * rather than a local toggle.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Service;

public class TeamPickupBoardListItem : PlayerAvatarListItemBase {
	/// <summary>
	/// Each layout value has an _OLD and a current form, and SetUp picks one whole set, so the
	/// background, appeal box and button row always stay matched.
	/// </summary>
	private const int BACKGROUND_HEIGHT_OLD			= 410;
	private const int BACKGROUND_HEIGHT				= 550;
	private const int APPEAL_BACKGROUND_HEIGHT_OLD	= 87;
	private const int APPEAL_BACKGROUND_HEIGHT		= 215;
	private const int BUTTONS_ROOT_Y_OLD			= -152;
	private const int BUTTONS_ROOT_Y				= -290;

	private const string SPRITE_NAME_TRANSFER		= "btn_sub_txt_transfer_school";
	private const string SPRITE_NAME_REQUEST		= "btn_sub_txt_demand";

	/// <summary>
	/// Carries the row's board and callbacks; the base is built with three nulls, so the row relies
	/// only on these members. Any callback may be null, and then Detail and Execute do nothing.
	/// </summary>
	public class Param :ListItemParam {
		public delegate void RecommendButtonDelegate( TeamPickupBoardDetailData pickupBoard );
		public delegate bool KeepButtonDelegate( TeamPickupBoardDetailData pickupBoard );

		private RecommendButtonDelegate _onDetail;
		private RecommendButtonDelegate _onExecute;
		private KeepButtonDelegate _onKeep;


		public TeamPickupBoardDetailData pickupBoard { get; private set; }

        public Param(TeamPickupBoardDetailData pickupBoard, RecommendButtonDelegate onDetail, RecommendButtonDelegate onExecute,
		KeepButtonDelegate onKeep
            ) : base(null, null, null)
        {
            this.pickupBoard = pickupBoard;
            _onDetail = onDetail;
            _onExecute = onExecute;
			_onKeep = onKeep;

        }

		public void Detail() {
			if( _onDetail != null ) {
				_onDetail( pickupBoard );
			}

		}

		public void Execute() {
			if( _onExecute != null ) {
				_onExecute( pickupBoard );
			}

		}

		/// <summary>
		/// Returns false when no keep callback was given, so the keep button then draws as off.
		/// </summary>
		public bool Keep() {
			if( _onKeep != null ) {
				return _onKeep( pickupBoard );
			}
			return false;
		}
	}

	[SerializeField] UISprite _backgroundSprite;
	[SerializeField] GameObject _leaderRibbonObj;
	[SerializeField] GameObject _ownerRibbonObj;
	[SerializeField] SpacingLabel _userNameLabel;
	[SerializeField] UISprite _leagueIconSprite;
	[SerializeField] UILabel _teamNameLabel;
	[SerializeField] UISprite _privateTeamSprite;
	[SerializeField] UILabel _playStyleLabel;
	[SerializeField] UILabel _blockLabel;
	[SerializeField] UILabel _talkLabel;
	[SerializeField] UILabel _memberNumLabel;
	[SerializeField] UILabel _appealLabel;
	[SerializeField] UISprite _appealBackgroundSprite;
	[SerializeField] private Transform _buttonsRoot;

	[SerializeField] private UISprite _executeButtonLabelSprite;
	[SerializeField] private UISprite _keepButtonSprite;


	private Param _param;

	public override void Awake() {
		base.Awake();
		// The prefab wired the detail, execute and keep buttons to these handlers.
		WireTaps( new GameObject[] { _executeButtonLabelSprite.gameObject, _keepButtonSprite.gameObject },
			new string[] { "OnTapExecute", "OnTapKeep" } );
		WireTaps( "OnTapDetail" );
	}


	public override void SetUp( ListItemParam listItemParam ) {
		base.SetUp( listItemParam );

		_param = (Param)listItemParam;

		var pickup = _param.pickupBoard;

		_userNameLabel.text = pickup.player.name;
		// The leader ribbon shows only for a private team whose admin is this board's player.
		// Every other board, public teams included, gets the owner ribbon, so exactly one of the
		// two ribbons is active.
		var isLeader = (pickup.team.isPrivate && ( pickup.player.userId == pickup.team.adminUserId ));
		_leaderRibbonObj.SetActive( isLeader );
		_ownerRibbonObj.SetActive( !isLeader );
		_avatarAnimationData = PlayerAvatarAnimationData.Create<AppealPlayerData>( pickup.player, PlayerAvatarAnimationData.CostumeType.Normal );
		ShowAvatar();

		_teamNameLabel.text = pickup.team.fullName;
		_privateTeamSprite.gameObject.SetActive( pickup.team.isPrivate );

		var blockData = Obtero.Common.MasterDataManager.GetBlockData( pickup.team.blockId );
		_blockLabel.text = blockData.name;

		_leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon( blockData.leagueId );
		_leagueIconSprite.MakePixelPerfect();

		// When the beginner farm function is on and the team is in league id 1, the farm-including
		// format is used with a third argument: the farm user count, or 0 when it has no value.
		// Otherwise the two-argument format with pitcher and fielder counts is used.
		var disabledFarm = ApplicationLogic.IsEnableGameFunction( ApplicationLogic.GameFunction.Enable_Farm_Beginner ) && pickup.team.GetLeagueId() == 1;
		if( !disabledFarm ) {
			var memberNumText = Localization.instance.Get( "scout_invite_list_team_member_num" );
			_memberNumLabel.text = string.Format( memberNumText, pickup.team.pitcherNum, pickup.team.fielderNum );
		} else {
			var memberNumText = Localization.instance.Get( "scout_invite_list_team_member_num_farm_include" );
			_memberNumLabel.text = string.Format( memberNumText, pickup.team.pitcherNum, pickup.team.fielderNum, pickup.team.farmUserNum.HasValue ? pickup.team.farmUserNum.Value : 0 );
		}

		// These labels may be unassigned; each one is null-checked and skipped if missing.
		if( _playStyleLabel != null ) {
			_playStyleLabel.text = pickup.playStyle.GetLabel();
		}

		if( _talkLabel != null ) {
			_talkLabel.text = pickup.talkType.GetLabel();
		}

		// Resizing happens only when the appeal label exists. Example: with Enable_V4_0_0 on, the
		// background is 550, the appeal box is 215 and the buttons sit at y -290; with it off,
		// these are 410, 87 and -152.
		if( _appealLabel != null ) {
			_appealLabel.text = pickup.appeal;
			var height = BACKGROUND_HEIGHT_OLD;
			var appealHeight = APPEAL_BACKGROUND_HEIGHT_OLD;
			var buttonRootY = BUTTONS_ROOT_Y_OLD;
			if( ApplicationLogic.IsEnableGameFunction( ApplicationLogic.GameFunction.Enable_V4_0_0 ) ) {
				appealHeight = APPEAL_BACKGROUND_HEIGHT;
				buttonRootY = BUTTONS_ROOT_Y;
				height = BACKGROUND_HEIGHT;
			}
			_backgroundSprite.height = height;
			_appealBackgroundSprite.height = appealHeight;
			_buttonsRoot.LocalY( buttonRootY );
		}

		if( _executeButtonLabelSprite != null ) {
			// Private teams get the request label sprite and public ones the transfer sprite,
			// which matches the branch the scene's execute handler takes. MakePixelPerfect resizes
			// the sprite to the new image.
			_executeButtonLabelSprite.spriteName = pickup.team.isPrivate ? SPRITE_NAME_REQUEST : SPRITE_NAME_TRANSFER;
			_executeButtonLabelSprite.MakePixelPerfect();
		}

		UpdateKeepSprite( pickup.isKeep );
	}

	private void OnTapDetail() {
		_param.Detail();
	}

	private void OnTapExecute() {
		_param.Execute();
	}

	private void OnTapKeep() {
		// The returned flag, not the previous sprite, decides the new look, so a callback that
		// refuses the change leaves the button as the state reports it.
		var isKeep = _param.Keep();
		UpdateKeepSprite( isKeep );
	}

	/// <summary>
	/// Builds pickup_board_btn_keep_on or pickup_board_btn_keep_off. When the sprite is unassigned,
	/// nothing changes.
	/// </summary>
	private void UpdateKeepSprite( bool isKeep ) {
		var spriteName = "pickup_board_btn_keep_";
		spriteName += isKeep ? "on" : "off";
		if( _keepButtonSprite != null ) {
			_keepButtonSprite.spriteName = spriteName;
			_keepButtonSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Left empty, so bounds changes have no effect on this row.
	/// </summary>
	public override void OnCheckWithInBounds( bool withinBounds ) {
	}
}

/*
 * A list row that shows one player's scout appeal: position icon, avatar, name, rank, play style,
 * block, talk type and appeal text. The owning scene builds a Param for each row holding the
 * appeal data and two callbacks. SetUp draws the row from that Param, the detail and execute taps
 * pass the row's appeal back through those callbacks, and the keep tap toggles the appeal's isKeep
 * flag locally and redraws its sprite.
 */
using UnityEngine;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;


public class ScoutAppealListItem : PlayerAvatarListItemBase 
{
	/// <summary>
	/// Carries the row's data and callbacks; the three nulls passed to the base constructor leave
	/// the base fields unused.
	/// </summary>
	public class Param : ListItemParam
	{
		public enum ExecuteType
		{
			/// <summary>
			/// ExecuteType picks the execute button's label sprite in GetExecuteButtonSpriteName.
			/// </summary>
			Scout,		// スカウト
			Cancel,		// 取り消し		
		}
		
		public UserAppealBoardDetailData userAppeal	{ get; private set; }
		public ExecuteType  executeType 			{ get; private set; }

		private ButtonDelegate	_onDetail;
		private ButtonDelegate	_onExecute;

		public Param( UserAppealBoardDetailData userAppeal, ExecuteType executeType, ButtonDelegate onDetail, ButtonDelegate onExecute ):base( null, null, null )
		{
			this.userAppeal		= userAppeal;
			this.executeType	= executeType;

			this._onDetail		= onDetail;
			this._onExecute		= onExecute;
		}

		public delegate void ButtonDelegate( UserAppealBoardDetailData userAppeal );

		/// <summary>
		/// Does nothing when no detail callback was given.
		/// </summary>
		public void Detail()
		{
			if( _onDetail != null )
			{
				_onDetail( userAppeal );
			}
		}

		/// <summary>
		/// Does nothing when no execute callback was given.
		/// </summary>
		public void Execute()
		{
			if( _onExecute != null )
			{
				_onExecute( userAppeal );
			}
		}
	}


	[SerializeField] private UISprite	_positionIconSprite;
	[SerializeField] private UILabel	_playerNameLabel;
	[SerializeField] private NumberImage	_rankNumber;
	[SerializeField] private UILabel	_playStyleLabel;
	[SerializeField] private UILabel	_blockLabel;
	[SerializeField] private UILabel	_talkTypeLabel;
	[SerializeField] private UISprite	_executeButtonLabelSprite;
	[SerializeField] private UILabel	_appealLabel;
	[SerializeField] private UISprite	_keepButtonSprite;


	private Param 	_param;

	public override void Awake()
	{
		base.Awake();
		// The prefab wired the execute and keep buttons to these handlers.
		WireTaps( new GameObject[] { _executeButtonLabelSprite.gameObject, _keepButtonSprite.gameObject },
			new string[] { "OnTapExecute", "OnTapKeep" } );
		// and the detail button, which no field names
		WireTaps( "OnTapDetail" );
	}


	public override void SetUp( ListItemParam listItemParam )
	{
		base.SetUp( listItemParam );

		// The cast throws if the list passes any ListItemParam other than
		// ScoutAppealListItem.Param.
		_param = (Param)listItemParam;
		var userAppeal = _param.userAppeal;

		// ポジションアイコン
		_positionIconSprite.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName( 37, userAppeal.player.fieldingPositionType );
		_positionIconSprite.MakePixelPerfect();

		// 選手
		this._avatarAnimationData = PlayerAvatarAnimationData.Create<AppealPlayerData>( userAppeal.player, PlayerAvatarAnimationData.CostumeType.Normal );
		this.ShowAvatar();

		// 名前
		_playerNameLabel.text = userAppeal.player.name;

		// レベル
		_rankNumber.SetNumber( userAppeal.player.rank );

		// プレースタイル
		_playStyleLabel.text = userAppeal.playStyle.GetLabel();

		// ブロック
		if( userAppeal.blockId == null )
		{
			_blockLabel.text = Localization.instance.Get("scout_blook_select_none");
		}
		else
		{
			var block = MasterDataManager.GetBlockData( userAppeal.blockId.Value );
			if( block == null )	_blockLabel.text = string.Empty;
			else				_blockLabel.text = block.name;
		}

		// 会話タイプ
		_talkTypeLabel.text = userAppeal.talkType.GetLabel();
		
		// The null checks on this sprite and the keep sprite let a prefab without them still lay
		// out its other fields.
		if( _executeButtonLabelSprite != null )
		{
			_executeButtonLabelSprite.spriteName = GetExecuteButtonSpriteName( _param.executeType );
			_executeButtonLabelSprite.MakePixelPerfect();
		}
		
		// アピール
		_appealLabel.text = userAppeal.appeal;
		
		this.UpdateKeepSprite( userAppeal.isKeep );
	}
	
	/// <summary>
	/// Scout maps to the scout text sprite and Cancel to the withdraw sprite; any other value gives
	/// null.
	/// </summary>
	private static string GetExecuteButtonSpriteName( Param.ExecuteType executeType )
	{
		switch( executeType )
		{
		case Param.ExecuteType.Scout:
			return "btn_sub_txt_scout";
		case Param.ExecuteType.Cancel:
			return "btn_sub_txt_withdraw";
		default:
			return null;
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
	/// Toggles isKeep on the appeal held by the Param and redraws the sprite; no service call is
	/// made here.
	/// </summary>
	private void OnTapKeep()
	{
		var userAppeal = _param.userAppeal;
		userAppeal.isKeep = !userAppeal.isKeep;
		this.UpdateKeepSprite( userAppeal.isKeep );
	}

	private void UpdateKeepSprite( bool isKeep )
	{
		// The sprite name is built from the flag, so true gives "pickup_board_btn_keep_on" and
		// false gives "pickup_board_btn_keep_off".
		string spriteName = "pickup_board_btn_keep_";
		spriteName += (isKeep)? "on" : "off";

		if( _keepButtonSprite != null )
		{
			_keepButtonSprite.spriteName = spriteName;
			_keepButtonSprite.MakePixelPerfect();
		}
	}

	public override void OnCheckWithInBounds( bool withinBounds )
	{
	}
}

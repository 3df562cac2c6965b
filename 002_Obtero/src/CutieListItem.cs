/*
 * Draws one row of a character selection list and forwards taps on it to the list controller.
 * Setup sorts the row into empty, used, unlocked or unknown, fills name, love level and the love
 * rank bar to match, and applies the normal or disabled look plus a league badge for disabled
 * rows. The avatar comes from a shared pool on first setup and is reused for later data until
 * ReleaseAvatar returns it; Format calls Release on it and drops the reference before the base
 * reset.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class CutieListItem : BaseScript
{
	/// <summary>
	/// Tint for avatars of rows that were never used and are not usable.
	/// </summary>
	static readonly Color _grayoutColor = new Color( 0.1f, 0.1f, 0.1f );
	[SerializeField] GameObject _bokumane = null;
	[SerializeField] UISprite _nameBackground = null;
	[SerializeField] UILabel _loveLevelLabel = null;
	[SerializeField] UILabel _cutieNameLabel = null;
	[SerializeField] ShirinkWidthLabel _cutieName = null;
	[SerializeField] UIWidget _cutieAvatarDepth = null;
	[SerializeField] UISprite _cantSelectByLeague = null;
	[SerializeField] GameObject _balloonRoot = null;
	[SerializeField] ButtonEffect _buttonEffect = null;
	[SerializeField] int _depth = 0;
	[SerializeField] UIWidget[] _widgets = null;
	[SerializeField] UISprite _loveRankLabelBg = null;
	[SerializeField] ShirinkWidthLabel _loveRankLabelTxt = null;
	[SerializeField] UISprite _loveRankFill = null;
	
	[HeaderAttribute("12.Star")]
	[SerializeField] UISprite _starSprite = null;
	
	CutieAvatarAnimation _cutieAvatarInstance = null;
	CutieListItemData _itemData;
	CutieListContoller _controller;
	public delegate void OnTapCutieListItem( CutieListItemData itemData );
	
	//------ accessor

	public CutieListItemData itemData { get{ return _itemData; } }

	public override void Awake()
	{
		base.Awake();
		// The prefab file wired the row's tap.
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTap";

		// Gives widgets consecutive depths from _depth, e.g. _depth 10 with three widgets yields
		// 10, 11 and 12.
		for( int i =0;i< _widgets.Length; ++i ){
			_widgets[i].depth = _depth + i;
		}
	}
	
	public override void Format()
	{
		if( _cutieAvatarInstance != null ){
			_cutieAvatarInstance.Release();
			_cutieAvatarInstance = null;
		}
		
		base.Format();
	}

	void SetLoveRank( int cutieId, LoveRankData loveRank )
	{
		if( loveRank == null ){
			// ページ遷移時は次の物が来るまで文字を表示しない様に。
			_loveLevelLabel.text = "？";
			_loveRankLabelTxt.text = "？？？";
			_loveRankFill.fillAmount = 0;
		}else{
			_loveRankLabelTxt.text = loveRank.name;
			int masterLoveRankId = MasterDataManager.GetMaxLoveRankId( cutieId );
			LoveRankData masterLoveRank = MasterDataManager.GetCutieLoveRank( masterLoveRankId );
			
			// Fill is the current rank over the highest rank this character can reach, e.g. rank 3
			// of 5 gives 0.6; a missing or zero maximum leaves the bar empty.
			if( masterLoveRank != null && masterLoveRank.rank > 0 ){
				_loveRankFill.fillAmount = (float)loveRank.rank / (float)masterLoveRank.rank;
			}else{
				_loveRankFill.fillAmount = 0;
			}
		}
	}
	
	public void Setup( CutieListContoller controller, CutieListItemData itemData, bool isSwapable )
	{
		_controller = controller;
		_itemData = itemData;
		
		CutieAvatarAnimationData cutieAvatarAnimationData = null;
		bool isDisable = false;
		
		// A null row hides the balloon and leaves name, love and avatar untouched, so an avatar
		// from earlier data stays.
		if( itemData == null ){
			_balloonRoot.SetActive( false );
			isDisable = true;
		}else if( _itemData.didUsed ){// 使用済み
			
			_balloonRoot.SetActive( true );
			// Used rows read the owned character's name, love value and live love rank.
			_cutieName.text = _itemData.userCutieData.master.name;
			_bokumane.gameObject.SetActive( _itemData.isSelectedCutie );
			_loveLevelLabel.text = _itemData.userCutieData.love.ToString();
			SetLoveRank( _itemData.cutieData.id, _itemData.userCutieData.loveRank );
			
			cutieAvatarAnimationData = new CutieAvatarAnimationData( _itemData.userCutieData );
			isDisable = !_itemData.isUsable;
		}else if( _itemData.isGot ){ //取得
			_balloonRoot.SetActive( true );
			_cutieName.text = _itemData.cutieData.name;
			_bokumane.gameObject.SetActive( false );
			// Unlocked rows that were never used show love 1 and the first master love rank.
			_loveLevelLabel.text = "1";
			if( MasterDataManager.cutieLoveRanks.Count > 0 ){
				LoveRankData loveRank = MasterDataManager.cutieLoveRanks[0];
				SetLoveRank( _itemData.cutieData.id, loveRank );
			}else{
				SetLoveRank( 0, null );
			}
			cutieAvatarAnimationData = new CutieAvatarAnimationData( _itemData.userUnlockedCutieData );
			isDisable = !_itemData.isUsable;
		}else{// 未取得
			_balloonRoot.SetActive( true );
			_cutieName.text = "？？？";
			_bokumane.gameObject.SetActive( false );
			SetLoveRank( 0, null );
			cutieAvatarAnimationData = new CutieAvatarAnimationData( _itemData.cutieData );
			// Unknown characters are shown disabled regardless of isUsable.
			isDisable  = true;
		}
		
		// Tap effects are off only for a null row, the one case that hides the balloon.
		_buttonEffect.enabled = _balloonRoot.activeSelf;
		
		_nameBackground.spriteName = (!isDisable)? "cutie_select_list_item_bg" : "cutie_select_list_item_bg_disable";
		_nameBackground.MakePixelPerfect();
		_loveRankLabelBg.spriteName = (!isDisable)? "cutie_select_list_item_label_bg" : "cutie_select_list_item_label_bg_disable";
		_loveRankLabelBg.MakePixelPerfect();
		_cutieNameLabel.effectColor  = Color.white;
		
		_cutieNameLabel.color = (!isDisable)? ColorSelector.GetColorByName( "txt_cutie_select_name" ) : ColorSelector.GetColorByName( "txt_cutie_select_name_disable" );
		_loveLevelLabel.effectColor = (!isDisable)? ColorSelector.GetColorByName( "txt_cutie_select_love_level" ) : ColorSelector.GetColorByName( "txt_cutie_select_love_level_disable" );
		
		// The star marks swappable rows and sits one depth above the avatar container.
		_starSprite.enabled = isSwapable;
		_starSprite.depth = _cutieAvatarDepth.depth + 1;
		
		// リーグ識別ラベル
		if( isDisable ){
			if( _itemData != null )
			{
				_cantSelectByLeague.gameObject.SetActive( true );
				// The badge sprite name ends in the league id, e.g. league 2 gives
				// cutie_select_list_item_league_2.
				_cantSelectByLeague.spriteName = "cutie_select_list_item_league_"+_itemData.cutieData.leagueId;
				_cantSelectByLeague.MakePixelPerfect();
			}else{
				_cantSelectByLeague.gameObject.SetActive( false );
			}
		}else{
			_cantSelectByLeague.gameObject.SetActive( false );
		}
		
		if( cutieAvatarAnimationData != null ){
			SetupAvatar( cutieAvatarAnimationData );
		}
	}
	
	public void SetupAvatar(CutieAvatarAnimationData cutieAvatarAnimationData)
	{
		// The first call takes an avatar from the pool and attaches it under the depth widget;
		// later calls reuse it with new data.
		if( _cutieAvatarInstance == null ){
			_cutieAvatarInstance = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();
			
			_cutieAvatarInstance.gameObject.SetActive( true );
			_cutieAvatarInstance.transform.parent = _cutieAvatarDepth.transform;
			_cutieAvatarInstance.transform.localScale = Vector3.one;
			_cutieAvatarInstance.transform.localPosition = Vector3.zero;
			_cutieAvatarInstance.renderQueueAdjuster.targetWidget = _cutieAvatarDepth;
			_cutieAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
		}
		
		// Gray only for rows not yet used and not usable; used rows stay white even when unusable.
		if( _itemData != null && !_itemData.didUsed && !_itemData.isUsable ){
			_cutieAvatarInstance.color = _grayoutColor;
		}else{
			_cutieAvatarInstance.color = Color.white;
		}

		_cutieAvatarInstance.SetUp( cutieAvatarAnimationData, null );
		_cutieAvatarInstance.Play( CutieAvatarAnimation.AnimationName.SitDown );
	}
	
	public void ReleaseAvatar()
	{
		// Hands the avatar back to the pool, so the next SetupAvatar takes one from the pool
		// again.
		if( _cutieAvatarInstance != null ){
			_cutieAvatarInstance.Release();
			PoolingManager.Instance.ReleasePoolingObject<CutieAvatarAnimation>( _cutieAvatarInstance );
			_cutieAvatarInstance = null;
		}
	}
	
	/// 項目を選択
	public void OnTap(){
		// Taps before Setup, or with no controller, do nothing.
		if( _controller != null ){
			_controller.OnTapListItem( _itemData );
		}
	}
}

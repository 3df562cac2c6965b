/*
 * Fills a character detail panel in one of three states and drives its entrance animation and
 * speech balloon. SetUp chooses the state from the data it receives: owned data plus unlock data
 * shows live stats, specialities and love rank; unlock data alone shows the master's original
 * stats and the first love rank; with neither, a kept character shows a darkened picture,
 * placeholder text and a league badge. Show slides the panel in under a clear input shield and
 * then speaks, while Hide clears the user data and parks the panel off to the side. The panel's
 * buttons lead to an enclosing list scene's change handler and to the power training scene.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Const;

public class CutieListDetailContoller : MonoBehaviour
{
	/// <summary>
	/// Near-black tint for the character picture when the character is neither owned nor unlocked.
	/// </summary>
	static readonly Color _grayoutColor = new Color( 0.1f, 0.1f, 0.1f );
	[SerializeField] ShirinkWidthLabel _cutieName = null;
	[SerializeField] ShirinkWidthLabel _cutieNameShadow = null;
	[SerializeField] UILabel _explanation = null;
	[SerializeField] UILabel _explanationShadow = null;
	[SerializeField] UILabel _loveRank = null;
	/// <summary>
	/// One entry per ability, filled in the order of CutieAbilityType's declared values.
	/// </summary>
	[SerializeField] Status[] _abilitys = null;
	
	[SerializeField] CutieSpecialityItem[] _specialityItems = null;
	
	[SerializeField] CharacterPicture _characterPicture = null;
	[SerializeField] Fukidashi _fukidashi = null;
	[SerializeField] Button _changeButton = null;
	[SerializeField] UISprite _changeButtonSprite = null;
	[SerializeField] SlideInOutObject _slideObject = null;
	[SerializeField] UISprite _cantSelectByLeague = null;
	// パワー育成ボタン
	[SerializeField] Button _levelDownButton = null;
	[SerializeField] UIAtlas _dialogButtonAtlas = null;



	UserUnlockedCutieData _unlockCutie;
	UserCutieLargeData _userCutieData;
	/// <summary>
	/// Unlike the two user fields, this survives Hide and is replaced in SetUp only by a non-null
	/// argument or by master data.
	/// </summary>
	CutieData _cutie;

	public CutieSpecialityItem[] specialityItems{ get{ return _specialityItems; } }

	void Awake()
	{
		// The scene file wired the change button to the list scene (where it is in one) and the level down button here.
		CutieListScene list = GetComponentInParent<CutieListScene>();
		// The change message is wired only when a CutieListScene encloses this panel; elsewhere
		// that button gets no handler here.
		if( list != null ){ UIButtonMessage change = _changeButton.gameObject.AddComponent<UIButtonMessage>(); change.target = list.gameObject; change.functionName = "OnTapChangeCutie"; }
		UIButtonMessage levelDown = _levelDownButton.gameObject.AddComponent<UIButtonMessage>(); levelDown.target = gameObject; levelDown.functionName = "OnTapSpecialityLevelDown";
	}

	/// <summary>
	/// Prefers the owned data's id, then the unlock data's id, and returns 0 when Hide or SetUp
	/// left both null.
	/// </summary>
	public int SelectedCutieId {
		get {
			if( _userCutieData != null ){
				return _userCutieData.cutieId;
			}else if( _unlockCutie != null ){
				return _unlockCutie.cutieId;
			}
			
			return 0;
		}
	}

	public void Show( StorySerifLargeData serif = null)
	{
		this.gameObject.transform.localPosition = Vector3.zero;
		// Nothing animates until SetUp has supplied a character at least once and a slide object
		// is assigned.
		if( _cutie != null && _slideObject != null ){
			ShieldManager.Instance.DisplayClearShield();
			Animation animation = GetComponent<Animation>();
			if( animation != null ){
				animation.Play();
			}
			_slideObject.SlideOut(true);
			// The shield shown above stays up until the slide-in finishes; a panel without owned
			// or unlock data hides the balloon instead of speaking.
			_slideObject.SlideIn( false, delegate{
				if( _userCutieData != null || _unlockCutie != null ){
					if( serif != null ){
						Speak(serif.serif);
					}else{
						Speak(string.Empty);
					}
				}else{
					_fukidashi.gameObject.SetActive(false);
				}
				ShieldManager.Instance.HideClearShield();
			});
		}
	}

	void Speak( string text )
	{
		_fukidashi.gameObject.SetActive(true);
		// The returned duration drives both the picture's speaking motion and how long CoSpeak
		// waits.
		float duration = _fukidashi.Play( text, _cutie.name, 0.02f, false, Fukidashi.FukidashiColor.Pink );
		_characterPicture.Speak( duration );
		StartCoroutine( CoSpeak(duration) );
	}

	/// <summary>
	/// Keeps a clear shield over input for the speech duration, then stops the picture speaking.
	/// </summary>
	IEnumerator CoSpeak( float duration )
	{
		ShieldManager.Instance.DisplayClearShield();
		yield return new WaitForSeconds(duration);
		_characterPicture.StopSpeaking();
		ShieldManager.Instance.HideClearShield();
	}

	
	public void Hide()
	{
		_unlockCutie = null;
		_userCutieData = null;
		_fukidashi.gameObject.SetActive(false);
		// Moves the panel 1000 units along x rather than deactivating it, so Show brings it back
		// just by resetting the position.
		this.gameObject.transform.localPosition = new Vector3(1000f, 0f, 0f);
	}

	public void SetUp ( UserUnlockedCutieData unlockData, UserCutieLargeData userCutieData, CutieData cutie, CutieSpecialityItem.OnTapButton onTapSpeciality = null )
	{
		_unlockCutie = unlockData;
		_userCutieData = userCutieData;
		if( cutie != null ) _cutie = cutie;
		// The button is visible only with unlock data and starts disabled; only the owned branch
		// below can enable it.
		if( _levelDownButton != null ){ _levelDownButton.gameObject.SetActive( _unlockCutie != null); } 	// 赴任前はパワー育成できない
		if( _levelDownButton != null ){ _levelDownButton.SetIsEnabledWithOption( false, false ); }


		if( _userCutieData != null && _unlockCutie != null ){
			// Written before _cutie is reassigned below, so it uses the argument or the previously
			// kept character.
			_cutieName.text = _cutieNameShadow.text = _cutie.name;
			if( _changeButton != null ){
				// Changing is offered only for a usable character that is not already the user's
				// current one.
				bool isCurrentCutie = (_userCutieData.id == MyUserData.Instance.userCutieId);
				_changeButton.IsEnabled = (!isCurrentCutie && _unlockCutie.isUsable);
				_changeButton.gameObject.SetActive( true );
			}
			
			_cutie = _userCutieData.master;
			var values = Enum.GetValues( typeof( CutieAbilityType ) );
			// Slots are matched to enum values by position; slots past the enum's count keep what
			// they showed before, e.g. four slots and three values leave the fourth untouched.
			for( int i = 0; i < _abilitys.Length; ++i ){
				if( i < values.Length ){
					var type = (CutieAbilityType)values.GetValue( i );
					_abilitys[i].Setup(_userCutieData.GetAbilityValue(type));
				}
			}
			_loveRank.text = (_userCutieData.loveRank != null) ? _userCutieData.loveRank.name : string.Empty;
			SetupSpecialities( _userCutieData, onTapSpeciality );
			if( _characterPicture != null ){ _characterPicture.color = Color.white; }
			if(_cantSelectByLeague != null) 
			{ 
				_cantSelectByLeague.gameObject.SetActive( false );
			}
			if(_explanation != null) 
			{ 
				_explanation.text = _explanationShadow.text =  _cutie.explanation;
			}

			// パワー育成
			if( _levelDownButton != null ){ _levelDownButton.SetIsEnabledWithOption( (_unlockCutie.isUsable && _userCutieData.HasOpenSpeciality()), false ); }
		}else if( _unlockCutie != null ){
			_cutieName.text = _cutieNameShadow.text = _cutie.name;
			if( _changeButton != null ){
				_changeButton.IsEnabled = _unlockCutie.isUsable;
				_changeButton.gameObject.SetActive( true );
			}
			
			_cutie = _unlockCutie.master;
			var values = Enum.GetValues( typeof( CutieAbilityType ) );
			for( int i = 0; i < _abilitys.Length; ++i ){
				if( i < values.Length ){
					var type = (CutieAbilityType)values.GetValue( i );
					_abilitys[i].Setup(_unlockCutie.GetOriginalAbilityValue(type));
				}
			}
			
			// Unlocked-only characters show the first master love rank; if that list is empty, the
			// label keeps its previous text.
			if( MasterDataManager.cutieLoveRanks.Count > 0 ){
				_loveRank.text = MasterDataManager.cutieLoveRanks[0].name;
			}
			SetupSpecialities( _cutie, onTapSpeciality );
			if( _characterPicture != null ){ _characterPicture.color = Color.white; }
			if(_cantSelectByLeague != null) 
			{
				_cantSelectByLeague.gameObject.SetActive( false );
			}
			if(_explanation != null) 
			{ 
				_explanation.text = _explanationShadow.text =  _cutie.explanation;
			}
		}else if( _cutie != null ){
			// Neither owned nor unlocked: name, explanation and stats are masked and the change
			// button is hidden.
			_cutieName.text = _cutieNameShadow.text = "？？？";
			if( _changeButton != null ){
				_changeButton.IsEnabled = false;
				_changeButton.gameObject.SetActive( false );
			}
			
			var values = Enum.GetValues( typeof( CutieAbilityType ) );
			for( int i = 0; i < _abilitys.Length; ++i ){
				if( i < values.Length ){
					// The no-argument Setup hides the number and shows the no-value label.
					_abilitys[i].Setup();
				}
			}
			if( MasterDataManager.cutieLoveRanks.Count > 0 ){
				_loveRank.text = MasterDataManager.cutieLoveRanks[0].name;
			}
			SetupSpecialities( _cutie, onTapSpeciality );
			if( _characterPicture != null ){ _characterPicture.color = _grayoutColor; }
			if(_cantSelectByLeague != null) 
			{ 
				_cantSelectByLeague.gameObject.SetActive( true );
				// The badge sprite is chosen by league id, e.g. league 3 gives
				// "cutie_select_list_detail_league_3". This uses the kept character, so the
				// argument may be null in this branch.
				_cantSelectByLeague.spriteName = "cutie_select_list_detail_league_"+_cutie.leagueId;
				_cantSelectByLeague.MakePixelPerfect();
			}
			if(_explanation != null) 
			{ 
				_explanation.text = _explanationShadow.text =  "？？？";
			}
		}
		// Runs after any of the three branches, so it sees _cutie after its reassignment to master
		// data.
		if( _cutie != null ){
			_characterPicture.SetUp( _cutie.id, CharacterPicture.Size.Large );	
		}

		// 保持しているパワー育成アイテム
		UserCutieGrowthItemProgressData growthProgress = MyUserData.Instance.userCutieGrowthItemProgress;
		// 交代ボタン表示
		if( _changeButton != null ){
			// Checked after the branches, so it overrides their IsEnabled choice: a pending growth
			// item enables the button even where a branch disabled it, though a hidden button
			// stays hidden.
			if( _userCutieData != null && _userCutieData.id == MyUserData.Instance.userCutieId ){
				_changeButtonSprite.spriteName = "btn_manager";
			}else if( growthProgress != null && growthProgress.cutieGrowthItemId != null ){
				_changeButtonSprite.spriteName = "btn_change_cutie_use_item";
				_changeButton.IsEnabled = true;
			}else{
				_changeButtonSprite.spriteName = "btn_change_cutie";
			}
			_changeButtonSprite.MakePixelPerfect();
		}

	}

	/// <summary>
	/// Uses the owned character's current speciality ids; slots beyond the list get id 0, e.g. two
	/// ids and three slots give the third slot 0. Without a caller handler, taps open the detail
	/// dialog.
	/// </summary>
	void SetupSpecialities( UserCutieLargeData data, CutieSpecialityItem.OnTapButton onTapSpeciality )
	{
		CutieSpecialityItem.OnTapButton onTapItem = onTapSpeciality;
		if( onTapSpeciality == null ){
			onTapItem = OpenSpecialityDetail;
		}
		int slotIndex = 0;
		foreach( var specialityItem in _specialityItems ){
			if( data != null && data.specialityIds != null && slotIndex < data.specialityIds.Count ){
				specialityItem.Setup( _userCutieData, _cutie, data.specialityIds[slotIndex], onTapItem );
			}else{
				specialityItem.Setup( _userCutieData, _cutie, 0, onTapItem );
			}
			++slotIndex;
		}
	}

	/// <summary>
	/// Same slot filling, but from the master's original speciality ids, for panels without owned
	/// data.
	/// </summary>
	void SetupSpecialities( CutieData data, CutieSpecialityItem.OnTapButton onTapSpeciality )
	{
		CutieSpecialityItem.OnTapButton onTapItem = onTapSpeciality;
		if( onTapSpeciality == null ){
			onTapItem = OpenSpecialityDetail;
		}
		int slotIndex = 0;
		foreach( var specialityItem in _specialityItems ){
			if( data != null && data.originalSpecialityIds != null && slotIndex < data.originalSpecialityIds.Count ){
				specialityItem.Setup( _userCutieData, _cutie, data.originalSpecialityIds[slotIndex], onTapItem );
			}else{
				specialityItem.Setup( _userCutieData, _cutie, 0, onTapItem );
			}
			++slotIndex;
		}
	}

	/// <summary>
	/// 特技詳細ダイアログを開く
	/// </summary>
	void OpenSpecialityDetail( UserCutieLargeData userCutieData, CutieData cutieData, int specialityId )
	{
		CutieSpecialityDetailDialogWindow.Param param = new CutieSpecialityDetailDialogWindow.Param( userCutieData, cutieData, specialityId );
		// Uses AddScene here, whereas the power training tap below uses ChangeScene.
		SceneManager.Instance.AddScene<CutieSpecialityDetailDialogWindow>( null, param, false );
	}


	/// <summary>
	/// 幼なじみパワー育成ボタンタップ
	/// </summary>
	public void OnTapSpecialityLevelDown()
	{
		// 未赴任なら戻る
		if( _unlockCutie != null && !_unlockCutie.isUsable ){ return; }

		// 開放特技が0個の場合はエラーダイアログを出す
		if( _userCutieData == null || !_userCutieData.HasOpenSpeciality() ){
			// Also reached when there is no owned data at all, not only when no speciality is
			// open.
			DialogWindow.Open( Localization.instance.Get("cutie_level_down_error_speciality_num_title"), 
			                  Localization.instance.Get("cutie_level_down_error_speciality_num_message"),
			                  new Button.ButtonParams( Button.CommonButtonSpriteName.ClosePink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas, null ),
			                  null, null, true, null, SpriteNameUtil.ColorType.Pink );
			return;
		}
		
		// The next scene receives the unlock data, owned data and current character together.
		CutieSpecialityLevelDownScene.Param param = new CutieSpecialityLevelDownScene.Param( _unlockCutie, _userCutieData, _cutie );
		SceneManager.Instance.ChangeScene<CutieSpecialityLevelDownScene>( param );
	}

	
	/// <summary>
	/// Display for one ability that switches between the number image and the optional no-value
	/// label.
	/// </summary>
	[Serializable]
	class Status
	{
		[SerializeField] GameObject _numberRoot		= null;
		[SerializeField] NumberImage _numberImage	= null;
		[SerializeField] UILabel _noValue			= null;

		public void Setup()
		{
			_numberRoot.gameObject.SetActive( false );
			if(_noValue != null) { _noValue.gameObject.SetActive( true ); }
		}

		public void Setup( int value )
		{
			_numberRoot.gameObject.SetActive( true );
			_numberImage.SetNumber( value );
			if(_noValue != null) { _noValue.gameObject.SetActive( false ); }
		}
	}
}

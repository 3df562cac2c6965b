/*
 * Runs a speech bubble that slides and fades in and out with HOTween, resizes its background to
 * fit the line, and types the text through `TypingText`. `Play` first finishes any running tween
 * or typing and recolours the bubble. It then measures the line by setting the full text and
 * clearing it. If the bubble is already open for the same speaker, it reuses it by tweening the
 * height or retyping in place. Otherwise it shows the bubble first and starts typing once the
 * slide ends. `Play` returns an estimate of the seconds until typing ends. `Hide` finishes any
 * running animation, slides and fades out, then deactivates the bubble and runs its callback.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class Fukidashi : Beltelio.Scene.BaseScript
{
	#region const
	const float _showDuration = 0.2f;
	const float _changeHeightDuration = 0.1f;
	const float _hideDuration = 0.2f;
	#endregion

	// 表示時の移動先座標
	readonly Vector3 _hideUpPosition = new Vector3( 0, -20, 0 );
	/// <summary>
	/// `_hideUpPosition` is both the offset `Show` slides in from when `_up` is set and the target
	/// of `Hide`. `_hideDownPosition` is used only by `Show` when `_up` is false.
	/// </summary>
	readonly Vector3 _hideDownPosition = new Vector3( 0, 20, 0 );

	#region 共有
	[SerializeField]
	bool _fitBg = true;
	#endregion
	[SerializeField] UILabel nameLabel;
	[SerializeField] UIAnchor _nameAnchor;
	[SerializeField] TypingText	serifText;
	[SerializeField] UISprite serifBg;
	[SerializeField] int _serifBgHeightOffset;
	[SerializeField] ColorObject container;
	[SerializeField] GameObject _nextMark;
	[SerializeField] UISprite[] _fukidashiParts;
	[SerializeField]bool _up = true;

	string[] _fukidashiPartSuffixs;
	HideCompleteDelegate _hideCallback;
	bool _showNextMark;
	bool _isPartInited = false;
	bool _initialized = false;

	public bool isPlaying
	{
		get
		{
			// The bubble counts as busy while the container tween, the background-height tween or
			// the typing runs. `Monologue` uses this to finish the bubble on a tap instead of
			// moving to the next line.
			return HOTween.IsTweening( container.transform ) 
				|| HOTween.IsTweening( serifBg ) 
				|| serifText.isPlaying;
		}
	}
	
	public string text
	{
		get { return serifText.text; }
		set { serifText.text = value; }
	}

	public override void Init()
	{
		base.Init();
		Initialize();
	}
	
	void Initialize()
	{
		// `Init`, `Play`, `Show` and `Hide` all call this, and only the first call does any work.
		if( _initialized )
		{
			return;
		}
		_initialized = true;
		// as the prefab held: the bubble with its background, serif and name, deeper than the placeholders reach
		if( container == null ) { container = NGUITools.AddChild<ColorObject>( gameObject ); serifBg = NGUITools.AddChild<UISprite>( container.gameObject ); serifText = Instantiate( Resources.Load<TypingText>( "TypingText" ), container.transform ); nameLabel = NGUITools.AddChild<UILabel>( container.gameObject ); }
		container.gameObject.SetActive( false );
		// enabledのみを変更して、他は弄らないように
		if( _nameAnchor != null )
		{
			// With `runOnlyOnce` set, the anchor repositions the name once each time it is
			// enabled, which is why `Play` enables it again when the height changes.
			_nameAnchor.runOnlyOnce = true;
		}
	}

	void InitParts()
	{
		if( _fukidashiParts != null && _fukidashiParts.Length > 0 )
		{
			int length = _fukidashiParts.Length;
			_fukidashiPartSuffixs = new string[ length ];
			for (int i = 0; i < length; i++)
			{
				string suffix = _fukidashiParts[ i ].spriteName;
				// Strips the colour prefix to keep the part suffix. "pop_bg_pink" is removed first
				// because "pop_bg" is its prefix. For example, both "pop_bg_pink_tail" and
				// "pop_bg_tail" give "_tail".
				suffix = suffix.Replace( "pop_bg_pink", string.Empty ).Replace( "pop_bg", string.Empty );
				_fukidashiPartSuffixs[ i ] = suffix;
			}
		}
		_isPartInited = true;
	}

	/// <summary>
	/// 吹き出しの色切り替え処理
	/// </summary>
	public void ChangeColor( FukidashiColor color )
	{
		if( !_isPartInited )
		{
			InitParts();
		}
		// If there are no parts, `InitParts` leaves this null and no recolouring happens.
		if( _fukidashiPartSuffixs == null )
		{
			return;
		}
		string baseSpriteName = string.Empty;
		switch( color )
		{
		case FukidashiColor.Pink:
			baseSpriteName = "pop_bg_pink";
			break;
		default:
			baseSpriteName = "pop_bg";
			break;
		}
		for (int i = 0; i < _fukidashiParts.Length; i++)
		{
			// For example, Pink with the suffix "_tail" gives "pop_bg_pink_tail".
			string spriteName = baseSpriteName + _fukidashiPartSuffixs[ i ];
			_fukidashiParts[ i ].spriteName = spriteName;
		}
	}

	/// <summary>
	/// 吹き出し表示処理
	/// </summary>
	public float Play( string serifString, string name, float secondsPerCharacter , bool showNextMark = false, FukidashiColor fukidashiColor = FukidashiColor.Brown )
	{
		Initialize();
		if( isPlaying )
		{
			Complete();
		}
		_showNextMark = showNextMark;
		if( _nextMark != null )
		{
			//一瞬で消す
			_nextMark.SetActive( false );
		}
		ChangeColor( fukidashiColor );
		int bgHeight = 0;
		if( _fitBg )
		{
			// セリフに合わせて、吹き出しのサイズを調整
			serifText.text = serifString;
			int serifBgHeight = serifBg.GetAtlasSprite().height;
			int serifBgHeightWithOffset = serifBgHeight + _serifBgHeightOffset;
			// For example, an atlas height of 40, an offset of 10 and a text height of 60 give a
			// `bgHeight` of 110.
			bgHeight = ( int )serifText.GetRect().height + serifBgHeightWithOffset;
			
			// 吹き出しのサイズ変更に合わせて、テキストのy座標をオフセット
			// NOTE: ピボットが中心にない場合と、そうでない場合で調整方法を変える必要がある
			bool bottomPivot = ( serifBg.pivot == UIWidget.Pivot.Bottom || serifBg.pivot == UIWidget.Pivot.BottomLeft || serifBg.pivot == UIWidget.Pivot.BottomRight );
			// With a bottom pivot the background grows upward, so the text sits at `bgHeight`
			// minus half the offset height: 110 - 25 = 85 in the example. Integer division is
			// used, so 51 / 2 also gives 25.
			float textLocalPosY = bottomPivot ? bgHeight - ( serifBgHeightWithOffset / 2 ) : serifBg.transform.localPosition.y - ( serifBgHeightWithOffset / 2 );
			serifText.transform.localPosition = new Vector3( serifText.transform.localPosition.x, textLocalPosY, serifText.transform.localPosition.z );
		}
		// 表示
		serifText.text = string.Empty;
		
		// For example, 50 characters at 0.02 seconds each take 1.0 second.
		float serifDuration = serifString.Length * secondsPerCharacter;
		float totalDuration = serifDuration;
		container.transform.localPosition = Vector3.zero;
		// テキスト送り中にタップされた場合。
		// テキストを最後まで表示する。
		if( container.gameObject.activeSelf && nameLabel.text == name )
		{
			if( _fitBg && serifBg.height != bgHeight )
			{
				//高さが明らかに変更された場合
				if( _nameAnchor != null )
				{
					//高さが変わると途端に位置もかわるのでアンカーに対応出来ていない
					_nameAnchor.enabled = true;
					// The anchor is kept running while the height tweens so the name follows the
					// background. It is set back to run once when the tween ends.
					_nameAnchor.runOnlyOnce = false;
				}
				HOTween.To( serifBg, _changeHeightDuration, new TweenParms().Prop( "height", bgHeight ).Ease( EaseType.Linear ).OnComplete( delegate()
				      {
					PrepareChangeTextComplete( serifString, serifDuration );
					if( _nameAnchor != null )
					{
						_nameAnchor.runOnlyOnce = true;
					}
				} ) );
				totalDuration += _changeHeightDuration;
			}
			else
			{
				// The height is unchanged, so the new line is typed straight away.
				serifText.ChangeText( serifString, serifDuration, OnChangeTextComplete );
			}
		}
		else
		{
			if( _fitBg )
			{
				serifBg.height = bgHeight;
				if( _nameAnchor != null )
				{
					//初回だけ触る
					_nameAnchor.enabled = true;
				}
			}
			nameLabel.text = name;
			// Typing starts only after the slide-in ends, which is why `_showDuration` is added to
			// the total.
			Show( () =>
			 {
				PrepareChangeTextComplete( serifString, serifDuration );
			}, true );
			totalDuration += _showDuration;
		}
		return totalDuration;
	}
	
	private void PrepareChangeTextComplete( string serif, float duration )
	{
		serifText.ChangeText( serif, duration, OnChangeTextComplete );
	}
	
	private void OnChangeTextComplete()
	{
		if( _showNextMark && _nextMark != null )
		{
			_nextMark.SetActive( true );
		}
	}
	
	public void Complete()
	{
		if( HOTween.IsTweening( container.transform ) )
		{
			// Forces any running slide, height tween and typing to finish before a new line or a
			// hide starts.
			HOTween.Complete( container.transform );
		}
		if( HOTween.IsTweening( serifBg ) )
		{
			HOTween.Complete( serifBg );
		}
		if( serifText.isPlaying )
		{
			serifText.Complete();
		}
	}
	
	public void Show( ShowCompleteDelegate callback = null, bool move = true )
	{
		Initialize();
		container.gameObject.SetActive( true );
		// Starts fully transparent. `ChangeAlpha` then fades in over `_showDuration`, alongside
		// the `From` slide toward the current position, which `Play` sets to zero.
		container.alpha = 0.0f;
		if( move )
		{
			Vector3 hidePosition = _up ? _hideUpPosition : _hideDownPosition;
			HOTween.From( container.transform, _showDuration, new TweenParms().Prop( "localPosition", hidePosition ).Ease( EaseType.EaseInCubic ).OnComplete( delegate()
			    {
				if( callback != null )
				{
					callback();
				}
				} ) );
		}
		else if( callback != null )
		{
			callback();
		}
		container.ChangeAlpha( 1.0f, _showDuration );
	}

	/// <summary>
	/// フェードも入れず一瞬で非表示にする
	/// </summary>
	public void HideInstantly()
	{
		container.gameObject.SetActive( false );
	}
	
	public void Hide( HideCompleteDelegate callback = null, bool move = true )
	{
		Initialize();
		if( isPlaying )
		{
			Complete();
		}
		if( !container.gameObject.activeSelf )
		{
			if( callback != null )
			{
				callback();
			}
			return;
		}
		// Kept so that `HideComplete` can run it on either the tweened path or the instant path.
		_hideCallback = callback;
		if( move )
		{
			HOTween.To( container.transform, _hideDuration, new TweenParms().Prop( "localPosition", _hideUpPosition ).Ease( EaseType.EaseInCubic ).OnComplete( HideComplete ) );
		}
		else
		{
			HideComplete();
		}
		container.ChangeAlpha( 0.0f, _hideDuration );
	}
	
	private void HideComplete()
	{
		if( container != null && !container.isDestroiedObject )
		{
			container.gameObject.SetActive( false );
		}
		if( _hideCallback != null )
		{
			_hideCallback();
			// Cleared after the call so the same callback does not run again on a later
			// completion.
			_hideCallback = null;
		}
	}
	
	/// <summary>
	/// 吹き出しの色のタイプ
	/// </summary>
	public enum FukidashiColor
	{
		Brown,
		Pink
	}

	public delegate void HideCompleteDelegate();
	public delegate void ShowCompleteDelegate();
}

/*
 * Drives the message panel of the register flow: a typing text, an OK button and a back button.
 * Button taps are forwarded to callbacks that a caller sets with SetButtonEvents. The content root
 * starts hidden and is shown, hidden, or slid in and out horizontally with HOTween tweens; a local
 * position of zero counts as on screen. Update maps the device back key to the back button, but
 * only after SetActiveButtons has been called, since that is what clears isConfirm.
 */
using UnityEngine;
using Holoville.HOTween;

public class RegisterScene : SceneRoot
{
	#region ----------Definition----------

	/// <summary>
	/// Callback type shared by both buttons; it takes no arguments.
	/// </summary>
	public delegate void OnButtonClick();

	#endregion

	#region ----------Const----------

	/// <summary>
	/// Typing time per character; AppearText multiplies it by the message length.
	/// </summary>
	private const float _secondsPerCharacter = 0.03f;
	private const float _slideContentDuration = 0.3f;

	#endregion

	#region ----------Inspector----------

	[SerializeField]
	private Transform _contentSlider; // Washer 限定（仮メッセージをスライドさせるため）

	[SerializeField]
	private GameObject _akaneMessageRoot; // Washer 限定

	[SerializeField]
	private TypingText _akaneMessage; // Washer 限定（タイピングテキスト）

	[SerializeField]
	private UILabel _okButtonLabel;

	[SerializeField]
	private Button _backButton;

	[SerializeField]
	private HighlightButton _okButton;

	[SerializeField]
	private ColorObject _okButtonColorObject;

	#endregion

	#region ----------Member variables----------

	/// <summary>
	/// メッセージウィンドウ下部のボタン
	/// </summary>
	private RegisterScene.OnButtonClick _onBackButtonClick;
	
	/// <summary>
	/// メッセージウィンドウ下部のボタン
	/// </summary>
	private RegisterScene.OnButtonClick _onOkButtonClick;

	/// <summary>
	/// 外側（左）の位置
	/// </summary>
	private readonly Vector3 _outLeftPosition = new Vector3( -960, 0, 0 );

	/// <summary>
	/// 外側（右）の位置
	/// </summary>
	private readonly Vector3 _outRightPosition = new Vector3( 960, 0, 0 );

	/// <summary>
	/// Starts true, which blocks the Escape handling in Update; only SetActiveButtons sets it
	/// false.
	/// </summary>
	public bool isConfirm = true;
   
#endregion

	#region ----------Base class Methods----------

	public override void Awake()
	{
		base.Awake();

		// The scene file wired the OK and back buttons to these handlers.
		_okButton.button.onClicked = OnOkButtonClick;
		_backButton.onClicked = OnBackButtonClick;

		// デフォルトで隠す
		SetActiveContents( false );
	}

	#endregion

	#region ----------Public methods----------

	/// <summary>
	/// 赤音のメッセージ内容をタイピングしていく演出を開始。
	/// </summary>
	/// <param name="message">Message.</param>
	public void AppearText( string message )
	{
		_akaneMessage.text = string.Empty;
		// For example, a 40-character message types over 0.03 × 40 = 1.2 seconds.
		float duration = _secondsPerCharacter * message.Length;
		_akaneMessage.ChangeText( message, duration );
	}

	public void SetOkButtonLabel( string okButtonLabel )
	{
		_okButtonLabel.text = okButtonLabel;
	}

	public void SetOkButtonEnable( bool isEnable )
	{
		_okButton.EnableHighlight( isEnable );
		// Keeps the highlight in step with whether the button takes taps.
		_okButton.button.IsEnabled = isEnable;
	}

	public void SetButtonEvents( OnButtonClick onOkButtonClick,
	                            OnButtonClick onBackButtonClick )
	{
		_onOkButtonClick = onOkButtonClick;
		_onBackButtonClick = onBackButtonClick;
	}

	/// <summary>
	/// メッセージウィンドウの下にあるボタンの表示非表示切り替え
	/// </summary>
	/// <param name="activeOkButton">Active ok button.</param>
	/// <param name="activeBackButton">Active back button.</param>
	public void SetActiveButtons( bool activeOkButton, bool activeBackButton )
	{
		_okButton.gameObject.SetActive( activeOkButton );
		_backButton.gameObject.SetActive( activeBackButton );
		isConfirm = false;
	}

	/// <summary>
	/// 補足説明テキスト下部の OK ボタンの色を変更
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetOkButtonColor( Color color )
	{
		_okButtonColorObject.color = color;
	}

	public void SetActiveContents( bool isActive, bool resetPosition = false )
	{
		_contentSlider.gameObject.SetActive( isActive );
		// After a reset to zero, SlideInContents treats the content as already shown and does not
		// animate.
		if ( resetPosition )
		{
			_contentSlider.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 先に非表示だったコンテンツを表示させ、真ん中にスライドしてくる演出を行う。
	/// </summary>
	public void SlideInContents( SlideObject.SlideDirection direction )
	{
		_contentSlider.gameObject.SetActive( true );

		// ローカル位置が Zero のときはすでに表示済み
		if ( _contentSlider.localPosition == Vector3.zero )
		{
			return;
		}

		// The content enters from the side named by direction, at x = +960 or -960.
		Vector3 outPosition = ( direction == SlideObject.SlideDirection.Right )
				? _outRightPosition
				: _outLeftPosition;

		_contentSlider.localPosition = outPosition;
		SlideContents( Vector3.zero );
	}
	
	/// <summary>
	/// 表示中のメッセージ内容を別の静止画に切り替える演出を行う。
	/// </summary>
	public void SlideOutContents( SlideObject.SlideDirection direction )
	{
		Vector3 outPosition = ( direction == SlideObject.SlideDirection.Right )
				? _outRightPosition
				: _outLeftPosition;
		
		// The content stays active at the off-screen position; only SetActiveContents hides it.
		SlideContents( outPosition );
	}
	
	#endregion
	
	#region ----------Private methods----------
	
	private void SlideContents( Vector3 targetPosition )
	{
		// Tweens localPosition over 0.3 seconds on an ease-in-out sine curve.
		HOTween.To( _contentSlider, _slideContentDuration, new TweenParms().Prop( "localPosition", targetPosition ).Ease( EaseType.EaseInOutSine ) );
	}

	private void OnOkButtonClick()
	{
		// Null when SetButtonEvents was never called or was given null, in which case the tap does
		// nothing.
		if (_onOkButtonClick != null)
		{
			_onOkButtonClick();
		}
	}

	private void OnBackButtonClick()
	{
		if ( _onBackButtonClick != null )
		{
			_onBackButtonClick();
		}
	}

	#endregion

	#region ----------MonoBehaviour Callbacks----------

	void Update()
	{
		// 端末のバックボタン
		if ( Input.GetKeyDown( KeyCode.Escape ) &&
		    	_backButton.gameObject.activeSelf &&
		    	!Beltelio.Singleton<LoadingManager>.Instance.IsDisplayingLoadings() &&
				!isConfirm )
		{
			OnBackButtonClick();
		}
	}

	#endregion
}

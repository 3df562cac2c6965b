/*
 * Frame shared by the add-player pages. It holds the message text, the sliding content panel and
 * the OK and back buttons. Each page registers its own handlers through SetButtonEvents when it
 * starts, so the buttons call whichever page registered last, and the frame's click methods do
 * nothing while none is set. Pages also set the OK label and enabled state, and call AppearText
 * once their slide-in finishes.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using Holoville.HOTween;

using Obtero.Models.State;
using Obtero.Service;

public class AddPlayerScene : SceneRoot
{
	private const float _secondsPerCharacter = 0.03f;
	private const float _slideContentDuration = 0.3f;
	
	public delegate void OnButtonClick();

	[SerializeField] private UnityEngine.Transform	_contentSlider;
	[SerializeField] private TypingText				_akaneMessage;
	[SerializeField] private UISprite				_okButtonLabel;
	[SerializeField] private Button					_backButton;
	[SerializeField] private Button					_okButton;

	/// <summary>
	/// Content rests at zero and slides to or from these horizontal offsets.
	/// </summary>
	private readonly Vector3						_outLeftPosition = new Vector3(-960.0f, 0.0f, 0.0f);
	private readonly Vector3						_outRightPosition = new Vector3(960.0f, 0.0f, 0.0f);
	private OnButtonClick							_onBackButtonClick;
	private OnButtonClick							_onOkButtonClick;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file wired the OK and back buttons.
		_okButton.onClicked = OnOkButtonClick;
		_backButton.onClicked = OnBackButtonClick;
		
		_akaneMessage.text = Localization.instance.Get("add_player_select_position_message");

		// Content starts hidden; SlideInContents or SetActiveContents(true) makes it visible
		// again.
		SetActiveContents(false);
	}

	public void AppearText(string key) {
		_akaneMessage.text = string.Empty;
		var text = Localization.instance.Get( key );
		// The value passed grows with text length: a 40-character message gives 0.03 × 40 = 1.2.
		var speed = _secondsPerCharacter * text.Length; 
		_akaneMessage.ChangeText(text, speed, null);
	}

	public void SetOkButtonLabel(string spriteName)
	{
		_okButtonLabel.spriteName = spriteName;
		_okButtonLabel.MakePixelPerfect();
	}

	public void SetOkButtonEnable(bool isEnable)
	{
		_okButton.IsEnabled = isEnable;
	}

	public void SetButtonEvents(OnButtonClick onOkButtonClick, OnButtonClick onBackButtonClick)
	{
		_onOkButtonClick = onOkButtonClick;
		_onBackButtonClick = onBackButtonClick;
	}

	public void SetActiveButtons(bool activeOkButton, bool activeBackButton)
	{
		_okButton.gameObject.SetActive(activeOkButton);
		_backButton.gameObject.SetActive(activeBackButton);
	}

	public void SetActiveContents(bool isActive, bool resetPosition = false)
	{
		_contentSlider.gameObject.SetActive(isActive);
		if(resetPosition)
		{
			_contentSlider.localPosition = Vector3.zero;
		}
	}

	public void SlideInContents(SlideObject.SlideDirection direction)
	{
		_contentSlider.gameObject.SetActive(true);
		// Content already at the centre is only made visible, with no tween, so it is not jumped
		// off-screen and slid back.
		if(_contentSlider.localPosition == Vector3.zero)
		{
			return;
		}

		Vector3 startPosition = (direction == SlideObject.SlideDirection.Right) 
								? _outRightPosition
								: _outLeftPosition;

		_contentSlider.localPosition = startPosition;

		SlideContents(Vector3.zero);
	}

	public void SlideOutContents(SlideObject.SlideDirection direction)
	{
		Vector3 targetPosition = (direction == SlideObject.SlideDirection.Right) 
								? _outRightPosition
								: _outLeftPosition;
		
		SlideContents(targetPosition);
	}

	private void SlideContents(Vector3 targetPosition)
	{
		// HOTween drives localPosition by property name, easing in and out over 0.3 seconds.
		HOTween.To(_contentSlider, _slideContentDuration, 
				new TweenParms().Prop("localPosition", targetPosition).Ease(EaseType.EaseInOutSine)
		);
	}

	private void OnOkButtonClick()
	{
		if(_onOkButtonClick != null)
		{
			_onOkButtonClick();
		}
	}

	private void OnBackButtonClick()
	{
		if(_onBackButtonClick != null)
		{
			_onBackButtonClick();
		}
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}
}

/*
 * Shows a character picture with a name and speech balloon, slides it in and out horizontally with
 * HOTween, and types its message one character at a time. SetUp stores the message; SlideIn and
 * PlayMessage read it, and Update advances the typing while _isPlaying is set, playing the speak
 * sound per character. originalPosition, taken in Awake or InitOriginalPosition, is the home point
 * both slides measure from, so it must be captured before any slide. ShowMessage and Format end
 * the typing; SkipSlide finishes the slide tweens.
 */
using Holoville.HOTween;
using Beltelio;
using static Obtero.Const;
using UnityEngine;

/// <summary>
/// キャラクターのおしゃべりする画像
/// </summary>
[ExecuteInEditMode]
public class CharacterTalker : CharacterImage
{
	public delegate void MessageComplete();
	public delegate void SlideInComplete();
	public delegate void SlideOutComplete();

	// しゃべりが完了するとき
	private MessageComplete onMessage;

	// ふきだし
	[SerializeField]
	protected GameObject _balloon;
	// なまえ
	[SerializeField]
	protected UILabel _name;
	// テキスト
	[SerializeField]
	protected UILabel _text;
    // ⽂字背景
    [SerializeField]
	private UISprite _textBg;
	[SerializeField]
	private bool _relativeInitSetting = false;
	[SerializeField]
	private RelativeScale _textBgScale;
	[SerializeField]
	private UISpriteNameColorSuffixChanger _balloonBackground;
	[SerializeField]
	private UISpriteNameColorSuffixChanger _balloonName;
	[SerializeField]
	private UISpriteNameColorSuffixChanger _balloonSpike;
    /// <summary>
    /// Gates the typing in Update; StartSpeak sets it, and ShowMessage and Format clear it.
    /// </summary>
    private bool _isPlaying;
	private int _messageCount;
	private string _message;
	// 表示までの間隔
	private float _interval = 0.02f;
    private Vector3 originalPosition = Vector3.zero;
	/// <summary>
	/// X offset of the off-screen spot from originalPosition; -800 puts it 800 units to the left.
	/// </summary>
	public float slideDistance = -800.0f;
	private float _timer;

	private Tweener _slideInTweener;
	private Tweener _slideOutTweener;

	public override void Awake()
	{
		InitOriginalPosition();
	}

	/// <summary>
	/// Stops typing and kills both slide tweens, leaving the shown text and the position where they
	/// are.
	/// </summary>
	public override void Format()
	{
		_isPlaying = false;

		if( _slideInTweener != null ) {
			_slideInTweener.Kill();
			_slideInTweener = null;
		}
		if( _slideOutTweener != null ) {
			_slideOutTweener.Kill();
			_slideOutTweener = null;
		}
	}

	public void InitOriginalPosition()
	{
		originalPosition = transform.localPosition;
	}

	/// <summary>
	/// キャラクター設定
	/// </summary>
	public void SetUp(int characterId, string cutieName, CharacterPicture.Size size = CharacterPicture.Size.Normal, bool reverseDirection = false, CharacterExpression expression = CharacterExpression.Normal)
	{
		SetUp(characterId, cutieName, string.Empty, size, reverseDirection, expression);
	}

	/// <summary>
	/// Stores the message without showing it and clears the label, so a later PlayMessage types
	/// from empty. The overload without a message leaves the balloon hidden after SlideIn.
	/// </summary>
	public void SetUp(int characterId, string cutieName, string message, CharacterPicture.Size size = CharacterPicture.Size.Normal, bool reverseDirection = false, CharacterExpression expression = CharacterExpression.Normal)
	{
		this.expression = expression;
		base.SetUp(characterId, size, reverseDirection);

		_name.text = cutieName;
		_text.text = string.Empty;
		_message = message;
		if( _relativeInitSetting ) {
			RelativeHeightSetting();
		}
    }

	public void SetBalloonColor(SpriteNameUtil.ColorType colorType)
	{
		if( _balloonBackground != null ) {
			_balloonBackground.SetColor(colorType);
		}
		if( _balloonName != null ) {
			_balloonName.SetColor(colorType);
		}
		if( _balloonSpike != null ) {
			_balloonSpike.SetColor(colorType);
		}
	}

	public void SlideReady()
	{
		if( _balloon != null ) {
			_balloon.SetActive(false);
		}
		transform.localPosition = originalPosition + new Vector3(slideDistance, 0, 0); // 画面外に置いておく処理
	}

	/// <summary>
	/// Jumps off-screen, waits delay seconds, then eases to originalPosition. On completion it
	/// snaps exactly home, shows the balloon only when a message is set, and calls complete.
	/// </summary>
	public void SlideIn(float duration, SlideInComplete complete, float delay = 0.5f)
	{
		SlideReady();
		
		_slideInTweener = HOTween.To(transform, duration, new TweenParms()
			.Prop("localPosition", originalPosition)
			.Ease(EaseType.EaseOutQuint)
			.Delay(delay)
			.OnComplete(() => {
				_slideInTweener = null;
				transform.localPosition = originalPosition;
				if( _balloon != null ) {
					bool active = !string.IsNullOrEmpty(_message);
					_balloon.SetActive(active);
				}
				if( complete != null ) {
					complete();
				}
			}));
	}

	/// <summary>
	/// Hides the balloon at once and eases from wherever the object is now to the off-screen spot.
	/// </summary>
	public void SlideOut(float duration, SlideOutComplete onComplete = null, EaseType easeType = EaseType.EaseInQuint)
	{
		if( _balloon != null ) {
			_balloon.SetActive(false);
		}
		Vector3 outPosition = originalPosition + new Vector3(slideDistance, 0, 0);

		_slideOutTweener = HOTween.To(transform, duration, new TweenParms()
			.Prop("localPosition", outPosition)
			.Ease(easeType)
			.OnComplete(delegate() {
				transform.localPosition = outPosition;
				_slideOutTweener = null;
				if( onComplete != null ) {
					onComplete();
				}
			}));
	}

	/// <summary>
	/// メッセージ表示
	/// </summary>
	public void ShowMessage()
	{
		_balloon.SetActive(true);
		// Clearing this stops Update from typing further. The stored onMessage callback is not
		// called here, so SkipTalk leaves a pending PlayMessage callback unfired.
		_isPlaying = false;
		_text.text = _message;
		if( _relativeInitSetting ) {
			RelativeHeightSetting();
		}
        StopSpeak();
	}

	/// <summary>
	/// メッセージ非表示
	/// </summary>
	public void HideMessage()
	{
		_balloon.SetActive(false);
	}

	/// <summary>
	/// メッセージ表示アニメーション
	/// </summary>
	public void PlayMessage(MessageComplete onComplete = null, float delay = 0f)
	{
		if( _relativeInitSetting ) {
			RelativeHeightSetting();
		}
		if( _balloon != null ) {
			_balloon.SetActive(!string.IsNullOrEmpty(_message));
		}
		// With no message, the onComplete passed in this call is stored, then fired and cleared at
		// once.
		if( string.IsNullOrEmpty(_message) ) {
			onMessage = onComplete;
			if( onMessage != null ) {
				onMessage();
				onMessage = null;
			}
			return;
		}	
		// Restarts typing from the first character; with a positive delay, StartSpeak runs later
		// through Invoke by name.
		_timer = 0.0f;
		_messageCount = 0;
		onMessage = onComplete;
		if( _message.Length > 0 ) {
			if( 0 < delay ) {
				Invoke("StartSpeak", delay);
			} else {
				StartSpeak();
			}
		}
    }

	private void StartSpeak()
	{
		_isPlaying = true;
		SoundManager.Instance.PlaySE(SeId.Speak, 0);
		Speak();
	}

	/// <summary>
	/// メッセージ表示アニメーション
	///</summary>
	public void PlayMessage(string message, MessageComplete onComplete = null, float delay = 0f)
	{
		_text.text = string.Empty;
		_message = message;
		PlayMessage(onComplete, delay);
	}


	/// <summary>
	/// Puts the full message into the label while sizing the background, so the size fits the final
	/// text, then restores the partial text. Without _textBgScale the height is the label height
	/// plus 50, so 120 gives 170.
	/// </summary>
	private void RelativeHeightSetting()
	{
		string backup = _text.text;
		_text.text = _message;
		if( _textBgScale == null ) {
			var height = _text.height + 50;
			_textBg.height = height;
		} else {
			_textBgScale.y.min = _textBg.height;
			_textBgScale.CalculateScale();
		}
		_text.text = backup;
	}

    public void Update()
	{
		if( _isPlaying ) {
			_timer += Time.deltaTime;
			if( _timer > _interval ) {
				_messageCount++;
				// A count past the length means the whole message is shown. For "Hi", counts 1 and
				// 2 show "H" and "Hi"; count 3 fires and clears onMessage, then ShowMessage ends
				// the typing.
				if( _messageCount > _message.Length ) {
					if( onMessage != null ) {
						onMessage();
						onMessage = null;
					}
					ShowMessage();
					return;
				} 
				_text.text = _message.Substring(0, _messageCount);
				_timer = 0;
				SoundManager.Instance.PlaySE(SeId.Speak, 0);
			}
		}
    }

	// スライドスキップ
	public void SkipSlide()
	{
		// 各種TweenをComplete
		if( _slideInTweener != null ) {
			_slideInTweener.Complete();
		}
		if( _slideOutTweener != null ) {
			_slideOutTweener.Complete();
		}
	}

	// 会話スキップ
	public void SkipTalk()
	{
		// 会話をリセットしてメッセージを表示
		ShowMessage();
	}

	// 非表示
	public override void Hide()
	{
		// Hides the balloon before the base Hide runs.
		HideMessage();
		base.Hide();
    }
}

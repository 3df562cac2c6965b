/*
 * Animates a speech balloon with a message and speaker name. Show resets scale and alpha through
 * Setup, then scales the text and background up while fading the frame in, and ends by fading the
 * text in and optionally showing the next arrow. Hide fades the frame and text out while the root
 * drops, then snaps the root back to its rest position so the next Show begins there. The
 * callbacks in both methods run from a sequence callback at the end of each sequence.
 */
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using UnityEngine;

public class BeginnerLoginBonusBalloon : BaseScript
{
	public delegate void OnComplete();

	/// <summary>
	/// 吹き出しアニメーションの時間
	/// </summary>
	private const float SHOW_BALOON_DURATION_TIME = 0.5f;
	/// <summary>
	/// 吹き出しアニメーションの時間
	/// </summary>
	private const float HIDE_BALOON_DURATION_TIME = 0.2f;
	/// <summary>
	/// テキストアニメーションの時間
	/// </summary>
	private const float SHOW_TEXT_DURATION_TIME = 0.1f;

	/// <summary>
	/// テキスト本体
	/// </summary>
	[SerializeField]
	private Transform _textLabelTransform;
	/// <summary>
	/// テキストの背景(マスク)
	/// </summary>
	[SerializeField]
	private Transform _textBackgroundTransform;
	/// <summary>
	/// 次にすすむ矢印
	/// </summary>
	[SerializeField]
	private GameObject _nextArrowObj;
	/// <summary>
	/// ダイアログのテキスト
	/// </summary>
	[SerializeField]
	private UILabel _talkLabel;
	/// <summary>
	/// ダイアログの枠
	/// </summary>
	[SerializeField]
	private ColorObject _balloonColorObj;
	/// <summary>
	/// ルート
	/// </summary>
	[SerializeField]
	private Transform _rootTransform;
	/// <summary>
	/// コーチの名前
	/// </summary>
	[SerializeField]
	private UILabel _characterNameLabel;
	/// <summary>
	/// Alpha target for the text, separate from the frame. It is set to 0 in Setup and faded in
	/// only after the balloon has grown.
	/// </summary>
	[SerializeField]
	private ColorObject _textLabelColorObj;

	private void Setup(string message, string name)
	{
		// Each Show starts from 30% scale with the frame and text transparent, whatever state a
		// previous Hide left them in.
		_textLabelTransform.localScale = new Vector3(0.3f, 0.3f, 1f);
		_textBackgroundTransform.localScale = new Vector3(0.3f, 0.3f, 1f);
		_balloonColorObj.alpha = 0f;

		_talkLabel.text = message;
		_characterNameLabel.text = name;
		_nextArrowObj.SetActive(false);
		_textLabelColorObj.alpha = 0f;
		gameObject.SetActive(true);
	}

	public void Show(string message, string name, bool isShowArrow = false, OnComplete onComplete = null)
	{
		Setup(message, name);

		var sequence = new Sequence();
		sequence.Append(HOTween.To(_textLabelTransform,
						SHOW_BALOON_DURATION_TIME,
						new TweenParms()
							.Prop("localScale", new Vector3(1f, 1f, 0f))
							.Ease(EaseType.EaseOutBack)));
		// Inserting at time 0 makes the background scale and the frame fade run alongside the text
		// scale over the same 0.5 s.
		sequence.Insert(0f, HOTween.To(_textBackgroundTransform,
						SHOW_BALOON_DURATION_TIME,
						new TweenParms()
							.Prop("localScale", new Vector3(1f, 1f, 0f))
							.Ease(EaseType.EaseOutBack)));
		sequence.Insert(0f, HOTween.To(_balloonColorObj,
					SHOW_BALOON_DURATION_TIME,
					new TweenParms()
						.Prop("alpha", 1f)
						.Ease(EaseType.EaseInOutBack)));
		// After 0.5 s the text fades in over 0.1 s. onComplete is called when that fade starts,
		// not when it finishes.
		sequence.AppendCallback(() =>
		{
			_textLabelColorObj.ChangeAlpha(1f, SHOW_TEXT_DURATION_TIME);
			_nextArrowObj.SetActive(isShowArrow);
			if (onComplete != null)
			{
				onComplete();
			}
		});
		sequence.Play();
	}

	public void Hide(OnComplete onComplete = null)
	{
		var sequence = new Sequence();
		sequence.Append(HOTween.To(_balloonColorObj,
							HIDE_BALOON_DURATION_TIME,
							new TweenParms()
								.Prop("alpha", 0f)
								.Ease(EaseType.EaseInOutBack)));
		// Over 0.2 s the root slides to y = -45 while the frame and text fade out.
		sequence.Insert(0f, HOTween.To(_rootTransform,
						HIDE_BALOON_DURATION_TIME,
						new TweenParms()
							.Prop("localPosition", new Vector3(0f, -45f, 0f))
							.Ease(EaseType.EaseInOutBack)));
		// A zero-length tween at 0.2 s puts the root back at zero once everything is invisible, so
		// the next Show isn't offset by 45.
		sequence.Insert(HIDE_BALOON_DURATION_TIME, HOTween.To(_rootTransform,
						0f,
						new TweenParms()
							.Prop("localPosition", Vector3.zero)
							.Ease(EaseType.EaseInOutBack)));
		sequence.Insert(0f, HOTween.To(_textLabelColorObj,
						HIDE_BALOON_DURATION_TIME,
						new TweenParms()
							.Prop("alpha", 0f)
							.Ease(EaseType.EaseInOutBack)));
		// The object stays active after Hide; only the alpha values and root position change.
		sequence.AppendCallback(() =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
		});
		sequence.Play();
	}
}

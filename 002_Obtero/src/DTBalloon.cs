/*
 * Shows a text balloon whose content grows from nothing to its saved scale. Awake records the
 * content's design scale and collapses it, SetUp fills the text and re-sizes the labels, and PopUp
 * reveals it either with a linear scale tween or at once. Format finishes any running pop-up tween
 * first.
 */
using UnityEngine;
using Beltelio.Scene;
using Beltelio;
using Beltelio.Util;

public class DTBalloon : BaseScript
{
	[SerializeField]
	private UIAnchor _content;
	[SerializeField]
	private UILabel _text;
	[SerializeField]
	private UISprite _frame;
	[SerializeField]
	private UISprite _background;

	protected Vector3 _contentDefaultScale;
	protected Holoville.HOTween.Tweener _contentTweener;

	public override void Awake()
	{
		base.Awake();

		if (_content != null)
		{
			_contentDefaultScale = _content.transform.localScale;
			// The content stays collapsed to zero size until PopUp restores the scale saved here.
			_content.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		}
	}

	public override void Format()
	{
		if (_contentTweener != null)
		{
			_contentTweener.Complete();
		}

		base.Format();
	}

	public void SetUp(string message)
	{
		_text.text = message;
		if (_content != null)
		{
			_content.enabled = false;
		}
		// MakePixelPerfect resizes each active label to its text, and each label's earlier scale
		// is written back afterwards so its scale does not change.
		UILabel[] labelList = ObjectUtil.GetActiveComponentsInChildren<UILabel>(gameObject);
		foreach (UILabel label in labelList)
		{
			var tmpScale = label.transform.localScale;
			label.MakePixelPerfect();
			label.transform.localScale = tmpScale;
		}
		RelativeScale[] relativeScaleList = ObjectUtil.GetActiveComponentsInChildren<RelativeScale>(gameObject);
		foreach (RelativeScale relative in relativeScaleList)
		{
			relative.enabled = true;
		}
	}

	public void PopUp(float popupDuration)
	{
		// A positive duration grows from 0.01 to the saved scale. The completion handler sets the
		// exact saved scale. Zero or a negative duration jumps straight to the saved scale.
		if (popupDuration > 0f)
		{
			if (_content != null)
			{
				_content.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
				_contentTweener = Holoville.HOTween.HOTween.To(_content.transform, popupDuration, new Holoville.HOTween.TweenParms().Prop("localScale", _contentDefaultScale).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(() =>
				{
					_content.transform.localScale = _contentDefaultScale;
				}));
			}
		}
		else
		{
			_content.transform.localScale = _contentDefaultScale;
		}
	}
}

/*
 * Fades in to _startColor from its transparent version, then tweens between _startColor and
 * _endColor forever with the chosen loop type and delay. It starts on Init when _isAutoPlay is
 * set.
 */
using Holoville.HOTween;
using UnityEngine;

public class ColorObjectLoop : ColorObject
{
	[SerializeField]
	private Color _startColor = Color.white;
	[SerializeField]
	private Color _endColor = Color.white;
	[SerializeField]
	private float _time;

	[SerializeField]
	private LoopType _loopType = LoopType.Yoyo;
	[SerializeField]
	private float _delay;
	[SerializeField]
	private bool _isAutoPlay;

	/// <summary>
	/// Separate from the base class's tweener, so StopLoop and the base Stop each kill only their
	/// own tween.
	/// </summary>
	private Tweener _tweener = null;

	public override void Init()
	{
		base.Init();
		if (_isAutoPlay) {
			StartLoop();
		}
	}

	[ContextMenu("StartLoop")]
	public void StartLoop()
	{
		StopLoop();
		Color c = _startColor;
		// Zero alpha makes the first tween a fade-in to _startColor.
		c.a = 0;
		color = c;
		_tweener = HOTween.To(this, _time, new TweenParms()
			.Prop("color", _startColor)
			.OnComplete(LoopYoyo)
			);
	}

	private void LoopYoyo()
	{
		_tweener = HOTween.To(this, _time, new TweenParms()
			.Prop("color", _endColor)
			.Loops(-1, _loopType)
			.Delay(_delay)
			);
	}

	[ContextMenu("StopLoop")]
	public void StopLoop()
	{
		if (_tweener != null) {
			_tweener.Kill();
		}
	}

	public override void Format()
	{
		base.Format();
		if (_isAutoPlay) {
			StopLoop();
		}
	}

}

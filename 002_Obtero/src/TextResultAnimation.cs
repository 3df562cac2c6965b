/*
 * Shows a scorebook result as a sprite: SetUp picks the sprite for the result, and Play starts
 * CoPlayAnimation with that result's animation name and the callback.
 */
using UnityEngine;
using Beltelio;
using Obtero;

public class TextResultAnimation : SpeedScaleAnimation
{
	[SerializeField]
	private UISprite _sprite;

	private Obtero.Const.ScoreBookResult _result = Obtero.Const.ScoreBookResult.Hit_single;
	private BaseGameAnimation.OnBaseGameAnimationComplete _callback = null;

	public override void SetUp (params object[] args)
	{
		base.SetUp(args);

		// With no args, the default Hit_single is kept and the sprite is left unchanged; an
		// args[0] of another type throws on the cast.
		if(args.Length > 0) {
			_result = (Obtero.Const.ScoreBookResult)args[0];
			_sprite.spriteName = _result.SpriteName();
			_sprite.MakePixelPerfect();
		}
	}

	public override void Play (BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);

		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, _result.AnimationName()));
	}
}

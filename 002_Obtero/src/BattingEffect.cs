/*
 * Plays a short hit effect: Play stores the completion callback, pushes the current depth to every
 * sprite animation, then starts a coroutine that starts each non-null sprite animation and calls
 * the callback 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BattingEffect : BaseGameAnimation
{
	[SerializeField]
	private SpriteAnimationObject[] _spriteAnimations;

	[SerializeField]
	private int _depth;


	/// <summary>
	/// Write-only; a new value is applied at once and applied again on every Play.
	/// </summary>
	public int depth
	{
		set
		{
			_depth = value;
			SetDepth();
		}
	}

	private void SetDepth()
	{
		foreach (SpriteAnimationObject spriteAnimation in _spriteAnimations)
		{
			spriteAnimation.depth = _depth;
		}
	}

	public override void Init()
	{
		base.Init();
	}

	private OnBaseGameAnimationComplete _callback = null;
	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);

		// コールバックをセット
		_callback = callback;

		// depthをセット
		SetDepth();

		// アニメーション開始
		StartCoroutine(CoPlayAnimation());
	}
	/// <summary>
	/// クリーン打
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoPlayAnimation()
	{
		// 始動
		foreach (SpriteAnimationObject spriteAnimationObject in _spriteAnimations)
		{
			if (spriteAnimationObject != null) spriteAnimationObject.Play();
		}

		yield return new WaitForSeconds(0.3f);

		// コールバックで終了を通知
		if (_callback != null) _callback();
	}
}

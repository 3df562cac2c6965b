/*
 * Tweens a Transform's localScale directly, using its current localScale as the origin when the
 * base has none set.
 */
using UnityEngine;

public class TweenScaleTransform : TweenScaleBase
{
	[SerializeField]
	private Transform _target;

	protected override void Setup()
	{
		base.Setup();
		// targetのサイズを基準にします
		if (_originScale == null)
		{
			_originScale = _target.localScale;
		}
	}

	/// <summary>
	/// サイズを設定します
	/// </summary>
	protected override void SetScale(Vector3 scale)
	{
		_target.localScale = scale;
	}
}

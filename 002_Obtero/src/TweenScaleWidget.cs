/*
 * Tweens a UIWidget's width and height as the scale's x and y, each truncated to int, using the
 * widget's current size as origin when none is set.
 */
using UnityEngine;

public class TweenScaleWidget : TweenScaleBase
{
	[SerializeField]
	private UIWidget _target;

	protected override void Setup()
	{
		base.Setup();
		// targetのサイズを基準にします
		if (_originScale == null)
		{
			_originScale = new Vector3(_target.width, _target.height, 1.0f);
		}

	}

	/// <summary>
	/// サイズを設定します
	/// </summary>
	protected override void SetScale(Vector3 scale)
	{
		_target.width = (int)scale.x;
		_target.height = (int)scale.y;
	}

	
}

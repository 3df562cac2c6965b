/*
 * Tweens a LabelWidthResizer's maxWidth as the x part of a scale, truncated to int, using the
 * starting maxWidth as origin when none is set.
 */
using UnityEngine;

public class TweenScaleLabelWidth : TweenScaleBase
{
	[SerializeField]
	private LabelWidthResizer _target;

	protected override void Setup()
	{
		base.Setup();
		// targetのサイズを基準にします
		if (_originScale == null)
		{
			_originScale = new Vector3(_target.maxWidth, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// サイズを設定します
	/// </summary>
	protected override void SetScale(Vector3 scale)
	{
		_target.maxWidth = (int)scale.x;
	}
			
}

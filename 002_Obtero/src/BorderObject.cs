/*
 * Shrinks a mask widget every frame so that a border of fixed on-screen thickness stays around a
 * sprite at any transform scale, and forwards Stop to a colour object.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class BorderObject : BaseScript
{
	[SerializeField] private Transform _transfform;
	[SerializeField] private UIWidget _maskWidget;
	[SerializeField] private UIWidget _spriteWidget;
	[SerializeField] private float _thickness;
	[SerializeField] private ColorObject _colorObject;

	private Vector2 _defaultSpriteSize;

	public override void Awake()
	{
		base.Awake();
		// The sprite size is read once here, so later changes to the sprite widget's size do not
		// reach the mask.
		_defaultSpriteSize = _spriteWidget.localSize;
	}

	private void LateUpdate()
	{
		// With a 100-unit sprite, thickness 10 and scale 2, the width is floor(100 - 10 * 0.5) =
		// 95, and the 5-unit gap times scale 2 keeps the border at 10.
		_maskWidget.width = Mathf.FloorToInt(_defaultSpriteSize.x - _thickness * (1 / _transfform.localScale.x));
		_maskWidget.height = Mathf.FloorToInt(_defaultSpriteSize.y - _thickness * (1 / _transfform.localScale.y));
	}

	public void Stop()
	{
		_colorObject.Stop();
	}
}

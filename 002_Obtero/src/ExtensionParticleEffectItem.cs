/*
 * Wraps one particle's sprite and color object: setting depth or color passes the value straight
 * to them, and ChangeColor hands the tween to the color object.
 */
using Beltelio.Scene;
using UnityEngine;

public class ExtensionParticleEffectItem : BaseScript
{
	[SerializeField] private UISprite _sprite;
	[SerializeField] private ColorObject _colorObject;

	private int _depth;
	private Color _color;

	public int depth
	{
		set
		{
			_depth = value;
			_sprite.depth = _depth;
		}
		get { return _depth; }
	}

	public Color color
	{
		set
		{
			_color = value;
			_colorObject.color = _color;
		}
		get { return _color; }
	}

	public void ChangeColor(Color color, float duration)
	{
		_colorObject.ChangeColor(color, duration);
	}
}

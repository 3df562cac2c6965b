/*
 * Offsets a sprite's depth from the depth it had in Awake: base 4 and depth 10 give 14; before
 * Awake runs the base is 0.
 */
using Beltelio.Scene;
using UnityEngine;

public class CatchSmokeEffectObject : BaseScript
{
	[SerializeField]
	private UISprite spriteColor;
	private int _defaultColorDepth;

	public int depth
	{
		set
		{
			if (spriteColor != null)
			{
				spriteColor.depth = _defaultColorDepth + value;
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		_defaultColorDepth = spriteColor.depth;
	}
}

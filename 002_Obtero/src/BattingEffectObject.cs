/*
 * Offsets two sprites' draw depths from the depths they had when first read, so each depth
 * assignment replaces the previous offset instead of adding to it.
 */
using Beltelio.Scene;
using UnityEngine;

public class BattingEffectObject : BaseScript
{
	[SerializeField]
	private UISprite spriteColor;
	[SerializeField]
	private UISprite spriteGlow;

	private int? _defaultColorDepth;
	/// <summary>
	/// Cached on first read: base 10 then depth 5 gives 15, and a later depth 3 gives 13, not 18.
	/// </summary>
	private int defaultColorDepth
	{
		get
		{
			if (!_defaultColorDepth.HasValue)
				_defaultColorDepth = spriteColor.depth;
			return _defaultColorDepth.Value;
		}
	}

	private int? _defaultGlowDepth;
	private int defaultGlowDepth
	{
		get
		{
			if (!_defaultGlowDepth.HasValue)
				_defaultGlowDepth = spriteGlow.depth;
			return _defaultGlowDepth.Value;
		}
	}

	public int depth
	{
		set
		{
			if (spriteColor && spriteGlow != null)
			{
				spriteColor.depth = defaultColorDepth + value;
				spriteGlow.depth = defaultGlowDepth + value;
			}
		}
	}
}

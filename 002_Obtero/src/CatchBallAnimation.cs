/*
 * Hands consecutive avatar pairs to the configured pair animations and plays them all.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャッチボールアニメーションの制御
/// </summary>
public class CatchBallAnimation : GroundAnimationBase
{
	[SerializeField]
	private CatchBallPairAnimation[] _pairs;

	public override void Setup(List<PlayerAvatarAnimation> avatars)
	{
		for (int i = 0; i<_pairs.Length; i++)
		{
			// Pair i takes avatars 2i and 2i+1, so avatars needs twice _pairs.Length entries.
			_pairs[i].Setup(avatars[i*2], avatars[i*2+1]);
		}
	}

	public override void Play()
	{
	    foreach (CatchBallPairAnimation animation in _pairs)
	    {
	        animation.Play();
	    }
	}
}

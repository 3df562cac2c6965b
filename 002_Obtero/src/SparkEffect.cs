/*
 * Restarts a particle-system spark from a clean state on each Play and reports whether it is
 * playing. A missing particle system logs a warning instead and counts as not playing.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

/// <summary>
/// スパークのエフェクト
/// </summary>
public class SparkEffect : Beltelio.Scene.BaseScript
{
	private int _depth;

	[SerializeField]
	private ParticleSystem _particle;

	public int depth
	{ 
		get
		{
			return _depth;
		}
		set
		{
			_depth = value;
		}
	}

	public bool isPlaying
	{
		get
		{
			return null != _particle && _particle.isPlaying;
		}
	}

	public override void Start ()
	{
		base.Start ();
	}

	public void Play()
	{
		if( null == _particle )
		{
			Debug.LogWarning( "無法設定spark的particle" );
		}
		else
		{
			_particle.Clear();
			_particle.Play();
		}
	}
}

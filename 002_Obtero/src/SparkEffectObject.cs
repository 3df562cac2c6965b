/*
 * Init hides the spark by setting alpha to zero, Play makes it opaque and restarts its animation
 * from the start, and FadeOut fades it out over 0.2 seconds.
 */
using UnityEngine;

public class SparkEffectObject : Beltelio.Scene.BaseScript {
	
	public ColorObject colorObject;
	
	public Animation animation;

	public UISprite sprite;

	public int depth
	{
		set
		{
			if( null != sprite )
			{
				sprite.depth = value;
			}
		}
	}

	public override void Init ()
	{
		base.Init ();

		colorObject.alpha = 0;
	}

	public void Play()
	{
		colorObject.alpha = 1;
		animation.Stop();
		animation.Play();
	}

	public void FadeOut()
	{
		colorObject.ChangeAlpha( 0, 0.2f, null );
	}
}

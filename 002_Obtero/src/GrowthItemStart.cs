/*
 * Plays an intro effect for a growth item: optional ability-specific text sprites, a show clip,
 * shaking text with sparks, and then a hide clip, followed by the completion callback.
 */
using System.Collections;
using Obtero;
using static Obtero.Const;
using UnityEngine;

public class GrowthItemStart : BaseGameAnimation 
{	
	[SerializeField] private MotionObject[] _txts;
	[SerializeField] private UISprite[] _sprites;
	[SerializeField] private ParticleSystem _spark;
	[SerializeField] private Animation _animation;

    /// <summary>
    /// Held in a field because the callback is invoked from the coroutine, after Play has returned.
    /// </summary>
    private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

    public override void Init()
    {
        base.Init();

        transform.localPosition = Vector3.zero;
        _txts[0].gameObject.SetActive( false );
        _txts[1].gameObject.SetActive( false );
    }

    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play( callback, args );
		_callback = callback;

        // Without an ability type in args[0], the sprites keep their current names.
        if ( args.Length > 0 ) {
            var type = ( CutieAbilityType )args[ 0 ];
			_sprites[ 0 ].spriteName = "cutie_growth_start_txt_1_" + type.ToSnakeString();
			_sprites[ 1 ].spriteName = "cutie_growth_start_txt_2_" + type.ToSnakeString();
            _sprites[ 0 ].MakePixelPerfect();
            _sprites[ 1 ].MakePixelPerfect();
        }

		StartCoroutine( CoPlayAnimation() );
    }

	private IEnumerator CoPlayAnimation() {		

		_animation.Play( "GrowthItemStartShow" );		
		
		// Polls each frame until the show clip ends, so the shake starts only after it.
		while ( _animation.isPlaying ) {
			yield return null;
		}
				
		_txts[ 0 ].Setup();
		_txts[ 1 ].Setup();
	
		_txts[ 0 ].Shake( 20f, null, 0.1f );
		_txts[ 1 ].Shake( 20f, null, 0.1f );
		
		// Clearing first drops any particles left from an earlier run before emitting again.
		_spark.Clear();
		_spark.Play();
		
		yield return new WaitForSeconds( 1 );
		
		_animation.Play( "GrowthItemStartHide" );
		
		yield return new WaitForSeconds( 0.3f );
		
		if ( _callback != null ) {
			_callback();
		}
		
	}
	
}

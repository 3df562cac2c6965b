/*
 * Plays a short burst. The shine and its circle appear at scale 1 with full alpha, the sparks
 * play, and after 0.05 s the sprite changes and the camera shakes. Both objects then grow to scale
 * 6 over 0.2 s, start fading out at 0.2 s over 0.3 s, and are hidden about 0.7 s after the start.
 * Play stops any running coroutine first, so calling it again restarts the effect from its reset
 * state.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;

/// <summary>
/// 発光して吸い付くエフェクト
/// </summary>
public class BurstEffect : MonoBehaviour {

    [SerializeField]
    private UISprite _shine;

    [SerializeField]
    private Transform _shineCircle;

    [SerializeField]
    private ParticleSystem _spark;

    private IEnumerator _coPlay;
    ColorObject _shineColorObject;
    ColorObject _shineCircleColorObject;

    /// <summary>
    /// エフェクト再生
    /// </summary>
    public void Play() {
        // Stops the previous run so that two coroutines do not drive the same objects at once.
        if ( _coPlay != null ) {
            StopCoroutine( _coPlay );
        }
        _coPlay = CoPlay();
        StartCoroutine( _coPlay );
    }

    private IEnumerator CoPlay() {
        _shine.gameObject.SetActive( true );
        _shine.transform.localScale = Vector3.one;
        _shine.spriteName = "shine_blue";

        _shineCircle.gameObject.SetActive( true );
        _shineCircle.transform.localScale = Vector3.one;

        // The ColorObject components are looked up once and cached for later plays.
        if ( _shineColorObject == null ) {
            _shineColorObject = _shine.gameObject.GetComponent<ColorObject>();
        }
        if ( _shineCircleColorObject == null ) {
            _shineCircleColorObject = _shineCircle.gameObject.GetComponent<ColorObject>();
        }
        _shineColorObject.alpha = 1;
        _shineCircleColorObject.alpha = 1;

        _spark.Play();

        yield return new WaitForSeconds( 0.05f );
        _shine.spriteName = "shine";

        //衝撃エフェクト
        CameraManager.Instance.Shake( 40, null, 0.1f );

        HOTween.To( _shine.transform, 0.2f, new TweenParms()
            .Prop( "localScale", new Vector3( 6, 6, 1 ) )
            .Ease( EaseType.EaseInCubic ) );

        HOTween.To( _shineCircle, 0.2f, new TweenParms()
            .Prop( "localScale", new Vector3( 6, 6, 1 ) )
            .Ease( EaseType.EaseInCubic ) );

        // The fade starts 0.15 s into the 0.2 s scale tween, so growing and fading overlap.
        yield return new WaitForSeconds( 0.15f );

        _shineColorObject.ChangeAlpha( 0, 0.3f );
        _shineCircleColorObject.ChangeAlpha( 0, 0.3f );

        // This wait is longer than the 0.3 s fade, so the objects are hidden only after they have
        // faded out.
        yield return new WaitForSeconds( 0.5f );

        _shine.gameObject.SetActive( false );
        _shineCircle.gameObject.SetActive( false );
    }
}

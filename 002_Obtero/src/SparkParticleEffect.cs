/*
 * Plays a spark effect. Play activates the object. If _flashActive is set, _flash first appears at
 * a random rotation and grows from scale 0.5 to 1 over 0.1 s. Then the flash is hidden and each
 * sprite animation plays with a random scale and rotation on its parent, and each sprite hides
 * itself when its animation ends. The whole object is deactivated 1 s after the sparks start.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

/// <summary>
/// 火花パーティクルエフェクト
/// </summary>
public class SparkParticleEffect : BaseScript {

    [SerializeField]
    private SpriteAnimationObject[] _sprites;

    [SerializeField]
    private Transform _flash;

    [SerializeField]
    private bool _flashActive = true;


    /// <summary>
    /// パーティクル
    /// </summary>
    private void ParticleAnimation() {
        _flash.gameObject.SetActive( false );

        foreach( var sprite in _sprites ) {
            // The float Range call gives a scale between 1 and 2. The int Range call for the
            // rotation gives whole degrees from 0 to 359.
            float scalePow = UnityEngine.Random.Range( 2f, 1f );
            var rotate = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
            // The scale and rotation are set on the parent transform, so each sprite must have a
            // parent.
            sprite.transform.parent.localScale = new Vector3( scalePow, scalePow, 1 );
            sprite.transform.parent.localRotation = rotate;
            SpriteAnimation( sprite );
        }
    }
    /// <summary>
    /// 指定のスプライトアニメーションを再生
    /// </summary>
    private void SpriteAnimation( SpriteAnimationObject sprite ) {
        sprite.gameObject.SetActive( true );
        sprite.Play(
            () => {
                sprite.gameObject.SetActive(false);
            }
        );
    }


    /// <summary>
    /// 再生
    /// </summary>
    public void Play() {

        gameObject.SetActive( true );
        StartCoroutine( CoPlayAnimatioin() );
    }

    /// <summary>
    /// アニメーション処理
    /// </summary>
    private IEnumerator CoPlayAnimatioin() {

        if ( _flashActive ) {
            _flash.gameObject.SetActive( true );
            // Each flash gets a new random angle and starts again from scale 0.5.
            _flash.localRotation = Quaternion.Euler( new Vector3( 0, 0, Random.Range( 0, 360 ) ) );
            _flash.localScale = new Vector3( 0.5f, 0.5f, 1 );
            Holoville.HOTween.HOTween.To( _flash.transform, 0.1f, new Holoville.HOTween.TweenParms()
                .Prop( "localScale", Vector3.one )
                .Ease( Holoville.HOTween.EaseType.Linear ) );
            yield return new WaitForSeconds( 0.1f );
        }

        ParticleAnimation();
        yield return new WaitForSeconds( 1 );
        // Deactivating the object also ends this coroutine and any sprite animations still running
        // under it.
        gameObject.SetActive( false );
    }

}

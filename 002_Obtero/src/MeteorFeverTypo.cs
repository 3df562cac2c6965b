/*
 * Plays a fever meteor effect. The root appears at triple scale and tweens down to normal size in
 * 0.2 seconds. A sound plays, two colour layers fade out, the root shakes and the light particles
 * start. After 0.6 seconds the star particles stop and the root fades out over 0.3 seconds. Reset
 * sets every alpha back to 1 and hides every child, so the same object can play again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Meteor fever typo.      誤字修正 Fever隕石
/// </summary>
public class MeteorFeverTypo : MeteorEffectBase {

    /// <summary>
    /// Root.
    /// </summary>
    [SerializeField]
    MotionObject _root;

    /// <summary>
    /// Particle star.
    /// </summary>
    [SerializeField]
    ParticleSystem _particleStar;

    /// <summary>
    /// Particle light.
    /// </summary>
    [SerializeField]
    ParticleSystem _particleLight;

    /// <summary>
    /// Light.
    /// </summary>
    [SerializeField]
    ColorObject _light;

    /// <summary>
    /// Rect.
    /// </summary>
    [SerializeField]
    ColorObject _rect;

    /// <summary>
    /// 再生を行う.
    /// </summary>
    public override Coroutine Play(){
        base.Play ();
        // The returned coroutine lets a caller wait for the whole sequence, about 1.1 seconds in
        // all: 0.2 of tween, 0.6 of waiting and 0.3 of fade.
        return StartCoroutine (CoPlay ());
    }

    /// <summary>
    /// Co the play.
    /// </summary>
    /// <returns>The play.</returns>
    IEnumerator CoPlay(){
        _root.gameObject.SetActive (true);
        _root.transform.localScale = new Vector3 (3f, 3f, 1f);
        _particleStar.gameObject.SetActive (true);
        var tw = HOTween.To (_root.transform, 0.2f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease (EaseType.EaseInCubic));
        // Checks once per frame until the shrink tween completes, so the sound and the flashes
        // start only after the root reaches scale 1.
        while (!tw.isComplete) {
            yield return new WaitForEndOfFrame ();
        }
        SoundManager.Instance.PlaySE (SeId.Show, 0);
        _rect.gameObject.SetActive (true);
        _rect.ChangeAlpha (0f, 0.2f, () => {
            _rect.gameObject.SetActive(false);
        }, EaseType.Linear);
        _light.gameObject.SetActive (true);
        _light.ChangeAlpha (0f, 0.6f, () => {
            _light.gameObject.SetActive(false);
        }, EaseType.Linear);
        _root.Setup ();
        _root.Shake (20f, null, 0.1f);
        _particleLight.gameObject.SetActive (true);
        _particleLight.Play ();
        yield return new WaitForSeconds (0.6f);
        _particleStar.Stop ();
        _root.ChangeAlpha (0f, 0.3f, null, EaseType.Linear);
        yield return new WaitForSeconds (0.3f);
    }

    /// <summary>
    /// 再利用時のリセットを行う.
    /// </summary>
    public override void Reset(){
        base.Reset ();
        // CoPlay leaves the root and both flash layers faded to zero, so their alphas must be
        // restored before the next play.
        _root.alpha = 1f;
        _root.gameObject.SetActive (false);
        _light.alpha = 1f;
        _light.gameObject.SetActive (false);
        _rect.alpha = 1f;
        _rect.gameObject.SetActive (false);
        _particleStar.gameObject.SetActive (false);
        _particleLight.gameObject.SetActive (false);
    }
}

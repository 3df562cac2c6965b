/*
 * Plays the boss-broken banner. The sprite shrinks from scale 3 to 1 in 0.1 seconds, and then a
 * camera shake, a sound, the root Animation and the light radiation start. After the animation it
 * hides the light, holds for 0.9 seconds, hides the radiation, fades the sprite and stops the
 * particle. Reset puts everything back to hidden and switches _light on again, because CoPlay
 * switched it off.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MeteorBossBrokenTypo : MeteorEffectBase
{
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private MotionObject _sprite;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private GameObject _light;
    [SerializeField]
    private GameObject _lightRadiation;

    public override Coroutine Play()
    {
        base.Play();

        return StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        _root.SetActive(true);
        _sprite.gameObject.SetActive(true);
        _sprite.transform.localScale = new Vector3(3, 3, 1);
        Tweener tweener = HOTween.To(
            _sprite.transform, 
            0.1f, 
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic)
        );

        // Polls once a frame until the scale-in has finished.
        while(!tweener.isComplete)
        {
            yield return null;
        }

        CameraManager.Instance.Shake(40f);
        SoundManager.Instance.PlaySE(SeId.Show);

        // _root must carry an Animation component, or this lookup gives nothing to play.
        Animation rootAnimation = _root.GetComponent<Animation>();
        rootAnimation.Play();

        _lightRadiation.gameObject.SetActive(true);

        while(rootAnimation.isPlaying)
        {
            yield return null;
        }

        _light.SetActive(false);

        yield return new WaitForSeconds(0.9f);

        _lightRadiation.SetActive(false);

        _sprite.ChangeAlpha(0, 0.3f);
        _particle.Stop();

        // This 0.4 second wait outlasts the 0.3 second fade, so the returned Coroutine ends after
        // the sprite is gone.
        yield return new WaitForSeconds(0.4f);
    }

    public override void Reset()
    {
        base.Reset();

        _sprite.alpha = 1;
        _sprite.gameObject.SetActive(false);

        _lightRadiation.gameObject.SetActive(false);
        _light.SetActive(true);
        _root.SetActive(false);
    }
}

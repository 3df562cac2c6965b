/*
 * Plays the clear-bonus banner. It plays a sound, shows the root and runs its Animation to the
 * end, then hides the light, holds for 0.4 seconds, starts the fade and stops the particle. The
 * coroutine ends right after starting the 0.3 second fade and does not wait for it. Reset restores
 * alpha 1, hides the root and switches the light back on.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MeteorClearBonusTypo : MeteorEffectBase
{
    [SerializeField]
    private ColorObject _root;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private GameObject _light;

    public override Coroutine Play()
    {
        base.Play();

        return StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        SoundManager.Instance.PlaySE(SeId.Show);

        _root.gameObject.SetActive(true);

        Animation rootAnimation = _root.GetComponent<Animation>();
        rootAnimation.Play();

        while(rootAnimation.isPlaying)
        {
            yield return null;
        }

        _light.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        _root.ChangeAlpha(0, 0.3f);
        _particle.Stop();
    }

    public override void Reset()
    {
        base.Reset();

        _root.alpha = 1;
        _root.gameObject.SetActive(false);

        _light.SetActive(true);
    }
}

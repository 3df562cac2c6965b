/*
 * Plays a one-shot water wall. Play sets the wall back to full alpha and starts a coroutine that
 * plays a splash sound and slides the object up from y -1136 to 0 over 0.3s. The coroutine
 * restarts the particle system 0.1s in, then fades the wall out over 0.6s and deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

// The wall's prefab carried the ColorObject that fades it.
[RequireComponent(typeof(ColorObject))]
public class FishingWaterWall : BaseScript
{
    [SerializeField]
    ParticleSystem _particle;

    ColorObject _colorObject;
    Tweener _tweener;

    public void Play()
    {
        // The ColorObject is fetched on the first Play and kept; RequireComponent ensures it
        // exists.
        if(_colorObject == null)
        {
            _colorObject = gameObject.GetComponent<ColorObject>();
        }
        _colorObject.alpha = 1f;
        StartCoroutine(CoPlay());
    }

    IEnumerator CoPlay()
    {
        transform.localPosition = new Vector3(0f, -1136f, 0f);
        SoundManager.Instance.PlaySE(SeId.FishingBigSprash);
        _tweener = HOTween.To(transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", Vector3.zero)
                .Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.1f);
        _particle.Stop();
        // Stopping and then clearing removes particles from an earlier play, so each burst starts
        // fresh.
        _particle.Clear();
        _particle.Play();

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _colorObject.ChangeAlpha(0f, 0.6f);
        yield return new WaitForSeconds(0.6f);
        // Deactivating the object ends the effect, so the object must be active again before the
        // next Play can start its coroutine.
        gameObject.SetActive(false);
    }
}

/*
 * Snowball flight effects. Each coroutine plays a named throw clip for the player or the rival;
 * once the clip ends, it hides the ball and bursts smoke and spark particles plus a sound at the
 * ball's last position. During a player throw, LateUpdate makes a tail particle follow the ball.
 * The coroutines are IEnumerators, so they run only when a caller iterates them, such as through
 * StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightBall : BaseScript
{
    [SerializeField]
    private Transform _ball;
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private ParticleSystem _spark;
    [SerializeField]
    private ParticleSystem _snowSmoke;
    [SerializeField]
    private ParticleSystem _snowTailEffect;

    private readonly string _throwRival = "SnowBallRivalThrow";
    private readonly string _throwPlayer = "SnowBallPlayerThrow";

    private bool _isTailActive;
    /// <summary>
    /// Cached in Awake so LateUpdate avoids looking it up each frame.
    /// </summary>
    private Transform _snowTailEffectTransform;

    public override void Awake()
    {
        base.Awake();

        _snowTailEffectTransform = _snowTailEffect.transform;
    }

    public IEnumerator CoThrowBall(MiniGameSnowBallFightResultDefinition.Location location, MiniGameCutin.ResultType resultType)
    {
        _ball.gameObject.SetActive(true);
        _isTailActive = true;
        // Parks the tail at a fixed offset and clears old particles before it starts following, so
        // no trail from an earlier throw remains.
        _snowTailEffectTransform.localPosition = new Vector3(-100f, -100f, -1f);
        _snowTailEffect.Clear();
        _snowTailEffect.gameObject.SetActive(true);


        // The clip name is the prefix plus the location name, e.g. "SnowBallPlayerThrowCenter".
        _animation.Play(_throwPlayer + location);

        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _ball.gameObject.SetActive(false);
        _snowTailEffect.gameObject.SetActive(false);
        // Cleared so LateUpdate stops moving the hidden tail.
        _isTailActive = false;

        // The ball's transform still holds where the clip ended, and the impact effects go there.
        _snowSmoke.transform.position = _ball.transform.position;
        _snowSmoke.Play();

        _spark.transform.position = _ball.transform.position;
        _spark.Play();

        SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);
    }

    public IEnumerator CoThrowRival(MiniGameSnowBallFightResultDefinition.Location location)
    {
        _ball.gameObject.SetActive(true);

        _animation.Play(_throwRival + location);

        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _ball.gameObject.SetActive(false);

        // Unlike the player throw, the sound plays before the particles, on the same frame.
        SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);

        _snowSmoke.transform.position = _ball.transform.position;
        _snowSmoke.Play();

        _spark.transform.position = _ball.transform.position;
        _spark.Play();
    }

    private void LateUpdate()
    {
        if (_isTailActive)
        {
            // Copies only x and y and keeps the tail's own z, so the depth set at the throw start
            // stays.
            _snowTailEffectTransform.localPosition = new Vector3(_ball.localPosition.x, _ball.localPosition.y, _snowTailEffectTransform.localPosition.z);
        }
    }
}

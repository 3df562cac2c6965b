/*
 * Plays two circle animations offset by half the first clip's length, so they pulse alternately.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class AbilityRadiationCircleEffect : BaseScript
{
    [SerializeField] Animation _circle1;
    [SerializeField] Animation _circle2;
    float _waitFloat;

    public override void Init()
    {
        base.Init();
        // For example, a 2-second clip starts the second circle 1 second after the first.
        _waitFloat = _circle1[_circle1.clip.name].length / 2;
        StartCoroutine(CoStart());
    }

    private IEnumerator CoStart()
    {
        _circle1.Play();
        yield return new WaitForSeconds(_waitFloat);
        _circle2.Play();
    }
}

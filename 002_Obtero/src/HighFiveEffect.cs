/*
 * One frame after Awake, shows the hit effect, then shows the star effect 0.15 seconds later,
 * using a coroutine on this object.
 */
using System.Collections;
using UnityEngine;

public class HighFiveEffect : BaseGameAnimation
{
    [SerializeField] private GameObject _hitEffect;
    [SerializeField] private GameObject _starAll;

    public override void Awake()
    {
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        yield return null;

        _hitEffect.SetActive(true);
        Debug.Log("kitemasu?");
        yield return new WaitForSeconds(0.15f);
        _starAll.SetActive(true);
    }
}

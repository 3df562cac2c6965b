/*
 * On Awake, waits one frame and then calls Play on each assigned random-walk component, so all
 * their staggered sequences start together.
 */
using UnityEngine;
using System.Collections;

public class MobCharaWalkController : MonoBehaviour
{
    [SerializeField]
    private MobCharaRandomWalk[] _mobCharaWalkStart;

    void Awake ()
    {
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        StartCoroutine(coAnimation());
    }

    private IEnumerator coAnimation()
    {
        // The one-frame yield makes the Play calls run after Awake has returned rather than inside
        // it.
        yield return null;

        for (int i = 0; i < _mobCharaWalkStart.Length; i++)
        {
            if (_mobCharaWalkStart[i] == null)
                continue;

            _mobCharaWalkStart[i].Play();
        }
    }
}

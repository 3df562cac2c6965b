/*
 * Plays each child animation in turn, 0.05 s apart, and repeats the pass while the object stays
 * active. A negative interval gives a single pass; otherwise the pause is interval plus 0.2 s per
 * animation. For example, with four animations and an interval of 0.5, each pass spends 0.2 s
 * starting them, then waits 1.3 s.
 */
using System.Collections;
using UnityEngine;

public class TextJumpAnimation : MonoBehaviour
{
    [SerializeField]
    private Animation[] animations;

    private float _interval;

    public void Play(float interval)
    {
        _interval = interval;
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        while (gameObject.activeSelf)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].Play();
                yield return new WaitForSeconds(0.05f);
            }
            if (_interval < 0)
            {
                yield break;
            }
            yield return new WaitForSeconds(_interval + (animations.Length * 0.2f));
        }
    }
}

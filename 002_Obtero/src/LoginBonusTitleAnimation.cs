/*
 * Loops the title's animations. Each Animation plays in turn, followed by a 0.05- or 0.10-second
 * gap (Random.Range on ints 1 and 3 gives 1 or 2), and each full pass ends with a 2-second pause.
 * Stop ends the loop by name, and Shake sets up the motion object and shakes it with 20.0f.
 */
using System.Collections;
using UnityEngine;

public class LoginBonusTitleAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private Animation[] _animations;

    [SerializeField]
    private MotionObject _motionObject;

    public void Play()
    {
        StartCoroutine("CoPlayAnimation");
    }

    public void Stop()
    {
        StopCoroutine("CoPlayAnimation");
    }

    IEnumerator CoPlayAnimation()
    {
        while (true)
        {
            foreach (Animation ani in _animations)
            {
                ani.Play();
                yield return new WaitForSeconds(Random.Range(1, 3) * 0.05f);
            }

            yield return new WaitForSeconds(2.0f);
        }
    }

    public void Shake()
    {
        _motionObject.Setup();
        _motionObject.Shake(20.0f);
    }
}

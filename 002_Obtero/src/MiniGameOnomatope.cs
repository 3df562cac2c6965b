/*
 * Plays a brief shake on a set of motion objects. The object starts hidden; Play shows it and
 * starts a coroutine that shakes every non-null motion for 0.3 seconds, stops them and hides the
 * object again.
 */
using UnityEngine;
using System.Collections;

using Beltelio.Scene;

public class MiniGameOnomatope : BaseScript 
{
    [SerializeField]
    private MotionObject[] _motions;

    public override void Awake()
    {
        base.Awake();

        this.gameObject.SetActive(false);
    }

    public void Play()
    {
        this.gameObject.SetActive(true);
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        foreach (MotionObject motion in _motions)
        {
            if (motion != null)
            {
                motion.Setup();
                motion.ShakeLoop(10.0f, 0.01f);
            }
        }

        yield return new WaitForSeconds(0.3f);

        foreach (MotionObject motion in _motions)
        {
            if (motion != null)
            {
                motion.ShakeStop();
            }
        }

        this.gameObject.SetActive(false);
    }
}

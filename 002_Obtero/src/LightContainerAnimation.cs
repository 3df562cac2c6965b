/*
 * Runs a row of lights in sequence: Init hides every light, Play starts a looping coroutine that
 * restarts each light in turn every 0.25 seconds, and Stop ends that loop and hides all lights
 * again.
 */
using UnityEngine;

public class LightContainerAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private Animation[] _lightAnimations;

    /// <summary>
    /// When the serialized array is empty, one child object named "light" with a new Animation is
    /// created, so the loops below always have at least one entry.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The prefab held the row of lights, each with its Animation.
        if (_lightAnimations.Length == 0) { GameObject light = new GameObject("light"); light.transform.parent = transform; _lightAnimations = new Animation[] { light.AddComponent<Animation>() }; }
    }

    public override void Init()
    {
        base.Init();

        foreach(Animation ani in _lightAnimations)
        {
            ani.gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        // Started by name so that Stop can end it with StopCoroutine using the same string.
        StartCoroutine("CoPlayAnimation");
    }

    private System.Collections.IEnumerator CoPlayAnimation()
    {
        while (true)
        {
            foreach (Animation ani in _lightAnimations)
            {
                // Turning the object off and then on re-enables it, so an Animation set to play on
                // enable starts again from the beginning; with four lights, one full pass takes
                // one second.
                ani.gameObject.SetActive(false);
                ani.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    public void Stop()
    {
        StopCoroutine("CoPlayAnimation");
        foreach (Animation ani in _lightAnimations)
        {
            ani.gameObject.SetActive(false);
        }
    }
}

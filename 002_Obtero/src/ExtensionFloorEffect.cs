/*
 * Pulses floor images one after another. Play starts an endless loop that every 0.2 s shrinks the
 * next floor from scale 1 to 0.1 while fading it from alpha 0.1 to zero over 0.3 s, until Stop
 * ends the loop.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class ExtensionFloorEffect : BaseScript
{
    [SerializeField] private ColorObject[] _floors;

    public override void Awake()
    {
        base.Awake();
        // as the prefab file filled
        if (_floors.Length == 0) _floors = new[] { NGUITools.AddChild<ColorObject>(gameObject) };

        foreach(var floor in _floors)
        {
            floor.gameObject.SetActive(false);
            floor.alpha = 1f;
        }
    }

    public void Play()
    {
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // Each pulse lasts 0.3 s but the next starts after 0.2 s, so neighbouring pulses overlap.
        while(true)
        {
            foreach(var floor in _floors)
            {
                ScaleChange(floor);

                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    private void ScaleChange(ColorObject floor)
    {
        floor.gameObject.SetActive(true);
        floor.transform.localScale = Vector3.one;
        HOTween.To(floor.transform, 0.3f, new TweenParms()
            .Prop("localScale", Vector3.one * 0.1f)
            .Ease(EaseType.EaseOutCubic).OnComplete(() => {
                floor.gameObject.SetActive(false);
            }));

        floor.alpha = 0.1f;
        floor.ChangeAlpha(0, 0.3f);
    }

    public void Stop()
    {
        // Ends the loop; pulses already started still finish and hide themselves.
        StopAllCoroutines();
    }
}

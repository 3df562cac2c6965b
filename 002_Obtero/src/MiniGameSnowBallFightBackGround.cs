/*
 * Background that zooms to a throw location. Awake records the container's starting position and
 * scale, Play tweens over 0.2 s to every inspector entry whose location matches, and Reset snaps
 * back to the recorded values.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightBackGround : MiniGameBackGround
{
    [SerializeField]
    private Transform _container;
    [SerializeField]
    private LocationZoom[] _locationZoomSetting;

    /// <summary>
    /// One inspector entry per location, giving the container's target scale and position.
    /// </summary>
    [Serializable]
    public class LocationZoom
    {
        public MiniGameSnowBallFightResultDefinition.Location location;
        public Vector3 scale;
        public Vector3 position;
    }

    private Vector3 _originalPosition;
    private Vector3 _originalScale;

    public override void Awake()
    {
        base.Awake();

        _originalPosition = _container.localPosition;
        _originalScale = _container.localScale;
    }

    public void Play(MiniGameSnowBallFightResultDefinition.Location location)
    {
        foreach (LocationZoom zoom in _locationZoomSetting)
        {
            // If no entry matches, the container stays where it is.
            if (zoom.location == location)
            {
                HOTween.To(_container, 0.2f, new TweenParms().Prop("localPosition", zoom.position).Prop("localScale", zoom.scale).Ease(EaseType.EaseInCubic));
            }
        }
    }

    /// <summary>
    /// Skips base.Reset and sets the values directly rather than tweening.
    /// </summary>
    public override void Reset()
    {
        _container.localPosition = _originalPosition;
        _container.localScale = _originalScale;
    }
}

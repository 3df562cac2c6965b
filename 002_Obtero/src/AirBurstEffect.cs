/*
 * Plays a one-shot burst. Play resets the container to its starting scale, activates the object
 * and starts a coroutine. The coroutine shows the circle, restarts the particle system, plays the
 * circle animation and tweens the container's scale up with an ease-out curve. _isPlaying stays
 * true from Play until that tween completes. While a target is set, Update moves the effect to the
 * target's position every frame.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class AirBurstEffect : BaseScript
{
    [SerializeField]
    private Animation _circle;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private GameObject _container;
    private bool _isPlaying;

    [SerializeField]
    float _initScale = 0.5f;
    [SerializeField]
    float _maxScale = 3.0f;
    [SerializeField]
    float _duration = 0.5f;
    [SerializeField]
    RenderQueueAdjuster _renderQueueAdjuster;
    public RenderQueueAdjuster renderQueueAdjuster { get { return _renderQueueAdjuster; } }
    private Transform _cachedTransform;

    private Transform _target;
    public Transform target { get { return _target; } set { _target = value; } }

    public override void Awake()
    {
        base.Awake();
        // Play sets _isPlaying before it activates the object, so an Awake triggered by that
        // activation skips a second reset.
        if( !_isPlaying )
        {
            ResetObject();
        }
    }

    protected virtual void ResetObject()
    {
        _cachedTransform = transform;
        // as the prefab filled: its circle and the container that grows
        if (_circle == null) { _circle = NGUITools.AddChild<Animation>(gameObject); _container = NGUITools.AddChild<Transform>(gameObject).gameObject; }
        _circle.gameObject.SetActive(false);
        _container.transform.localScale = Vector3.one * _initScale;
    }

    public void Play()
    {
        ResetObject();
        _isPlaying = true;
        gameObject.SetActive(true);
        StartCoroutine(CoPlayAnimatioin());
    }

    System.Collections.IEnumerator CoPlayAnimatioin()
    {
        _container.gameObject.SetActive(true);
        _circle.gameObject.SetActive(true);
        _particle.Clear();
        _particle.Play();
        // With the default values the container grows from scale 0.5 to 3, six times its starting
        // size, over 0.5 seconds.
        Tweener tweener = HOTween.To(_container.transform, _duration, new TweenParms().Prop("localScale", Vector3.one * _maxScale).Ease(EaseType.EaseOutCubic));
        _circle.Play();

        while (tweener.isComplete != true)
        {
            yield return new WaitForEndOfFrame();
        }

        _isPlaying = false;
    }

    public void Update()
    {
        if( target != null )
        {
            _cachedTransform.position = target.transform.position;
        }
    }
}

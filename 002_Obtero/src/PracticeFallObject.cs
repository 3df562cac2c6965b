/*
 * Drives one pickup object. Play activates it, restarts its particles, picks random offset scales
 * and plays the clip that matches fallType. While the clip runs, LateUpdate positions the object
 * from _moveP. Once the clip stops, it tweens to the target over 0.4 s, invokes the callback and
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Coin that plays one of four pickup animations in place, then tweens to a target and deactivates
/// itself.
/// </summary>
// as the prefab carried: its clips
[RequireComponent(typeof(Animation))]
public class PracticeFallObject : Beltelio.Scene.BaseScript
{
    public enum FallType
    {
        Normal = 0,
        Special1 = 1,
        Special2 = 2,
        Special3 = 3,
    }

    [SerializeField] private Vector3 _moveP;
    [SerializeField] private float _xScale = 270;
    [SerializeField] private float _yScale = 300;
    [SerializeField] private bool _randomStart = true;
    [SerializeField] private ParticleSystem _particle;

    private FallType _fallType;
    
    public FallType fallType
    {
        get { return _fallType; }
        set { _fallType = value; }
    }

    public delegate void OnCompleteDelegate();

    private float _xScalePoint;
    private float _yScalePoint;

    private Transform _target;
    private OnCompleteDelegate _callback;
    private Transform _cachedTransform;
    
    public override void Awake()
    {
        base.Awake();
        _cachedTransform = transform;
        StartCoroutine(CoParticleSetting());
    }


    IEnumerator CoParticleSetting()
    {
        // This is the int overload of Random.Range, so the delay is either 0 or 1 second.
        yield return new WaitForSeconds(Random.Range(0, 2));
        _particle.Play();
    }

    public void Play(Transform target, OnCompleteDelegate callback)
    {
        _target = target;
        _callback = callback;
        gameObject.SetActive(true);
        _particle.Clear();
        _particle.Play();

        if (_randomStart == true)
        {
           // Float overload; with the default scales, x lands in -270..270 and y in 200..300.
           _xScalePoint = Random.Range(- _xScale, _xScale);
           _yScalePoint = Random.Range(200, _yScale);
        }
        else
        {
            // Without a random start, the configured scales are used unchanged.
            _xScalePoint = _xScale;
            _yScalePoint = _yScale;
        }

        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        Animation anim = GetComponent<Animation>();

        switch (_fallType)
        {
            case FallType.Normal:
                anim.Play("CoinGetNormalAnimation");
                break;
            case FallType.Special1:
                anim.Play("CoinGetSpecial1Animation");
                break;
            case FallType.Special2:
                anim.Play("CoinGetSpecial2Animation");
                break;
            case FallType.Special3:
                anim.Play("CoinGetSpecial3Animation");
                break;
        }

        // Polls once per frame until the clip stops, then starts the move to the target.
        while (anim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        AnimationComplete();
    }

    void AnimationComplete()
    {
        // Without a target no tween runs, so the callback is not called and the object stays
        // active.
        if (_target != null)
        {
            HOTween.To(_cachedTransform, 0.4f, new TweenParms()
                .Prop("position", _target.position)
                .Ease(EaseType.EaseInBack)
                .OnComplete(Completed)
            );
        }
    }

    void Completed()
    {
        if (_callback != null)
        {
            _callback();
        }

        gameObject.SetActive(false);
    }
    
    void LateUpdate()
    {
        Animation anim = GetComponent<Animation>();

        if (anim.isPlaying)
        {
            // LateUpdate runs after animation is applied each frame, so this write takes
            // precedence. For example, _moveP (0.5, 1) with points (100, 250) gives (50, 250, 0).
            _cachedTransform.localPosition = new Vector3(_moveP.x * _xScalePoint, _moveP.y * _yScalePoint, 0f);
        }
    }
}

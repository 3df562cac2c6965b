/*
 * Gives an object shake, pop, scale and move motions around a rest position and scale recorded at
 * Setup, which Start runs if nothing called it earlier. Shakes run as coroutines that jitter x and
 * y randomly, while scale and move use HOTween on the cached transform. Shake, Scaling and Move
 * share one completion callback slot, so the latest call's callback wins; Stop halts the
 * coroutines and kills any transform tween.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class MotionObject : ColorObject
{
    public delegate void OnComplete();

    private Vector3 originPosition;
    private Vector3 originScale;
    private Action _callback;
    private Transform _cacheTransform;
    private bool _loopStop;

    public bool isInited { get { return _setup; } }
    private bool _setup;

    private float _value;
    private float _duration;
    private Coroutine _coShakeLoopUpdate;

    /// <summary>
    /// Re-fetches the transform if the cache is empty, e.g. when used before Awake or after
    /// OnDestroy cleared it.
    /// </summary>
    private Transform cacheTransform
    {
        get
        {
            if(_cacheTransform == null)
            {
                _cacheTransform = transform;
            }
            return _cacheTransform;
        }
    }
    
    public override void Awake()
    {
        base.Awake();
        _cacheTransform = transform;
    }

	public override void Start()
	{
        // Skipping when already set up keeps a rest pose recorded by an earlier Setup call from
        // being overwritten by a mid-motion pose.
        if (!_setup)
        {
            Setup();
        }
	}

    public virtual void Setup()
    {
        _setup = true;

        // These are the rest pose every shake returns to and every pop scales from; moving the
        // object afterwards without calling Setup again makes shakes snap back to the old spot.
        originPosition = cacheTransform.localPosition;
        originScale = cacheTransform.localScale;
    }

    public void Shake(float value = 20f, Action callback = null, float duration = 0.1f)
    {
        _callback = callback;
        _value = value;
        _duration = duration;
        // Coroutines can't start on an inactive object, so in that case the callback runs at once
        // and no shake happens.
        if (gameObject.activeInHierarchy)
        {
            // Stopping by name first restarts the shake from full strength instead of running two
            // at once.
            StopCoroutine("ShakeUpdate");
            StartCoroutine("ShakeUpdate");
        }
        else
        {
            if (_callback != null )
            {
                _callback();
            }
        }
    }

    public void ShakeLoop(float value = 20f, float vibration = 0.01f)
    {
        _loopStop = false;
        if (_coShakeLoopUpdate != null)
        {
            StopCoroutine(_coShakeLoopUpdate);
        }
        _coShakeLoopUpdate = StartCoroutine(ShakeLoopUpdate(value, vibration));
    }

    public void ShakeStop()
    {
        _loopStop = true;
        cacheTransform.localPosition = originPosition;
        // StopAllCoroutines also ends any single shake without running its callback.
        StopAllCoroutines();
    }

	IEnumerator ShakeUpdate()
	{

        // Ten steps of duration/10 each, with amplitude falling linearly from value to a tenth of
        // it; e.g. value 20, duration 0.1 gives offsets up to 20, 18, ... 2 every 0.01 s.
        var w = _duration / 10;
	    for (int i = 10; i > 0; i--)
        {
            var delta = i * 0.1f;
            cacheTransform.localPosition = ShakePosition(this._value * delta);
            yield return new WaitForSeconds(w);
        }
        cacheTransform.localPosition = originPosition;
        if (_callback != null)
        {
            _callback();
        }
	}

    IEnumerator ShakeLoopUpdate(float value, float vibration)
    {
        while (true)
        {
            // Each tick moves to a fresh random offset of up to value from the rest position,
            // waiting vibration seconds between moves.
            cacheTransform.localPosition = ShakePosition(value);
            if (_loopStop)
            {
                cacheTransform.localPosition = originPosition;
                break;
            }

            yield return new WaitForSeconds(vibration);
        }
    }


    private Vector3 ShakePosition(float val)
    {
        return new Vector3(originPosition.x + UnityEngine.Random.Range(-val, val),originPosition.y + UnityEngine.Random.Range(-val, val),originPosition.z); 
    }
    
    public void PopUp(float popScale, float time = 0.3f, EaseType easeType = EaseType.Linear, OnComplete onComplete = null)
    {
        // Starts from the recorded rest scale, not the current one, so PopUp(1.2) grows from 1x to
        // 1.2x the rest size.
        Scaling(originScale
                , originScale * popScale
                , time
                , () =>
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    }
                , easeType);
    }

    public void PopDown(float time = 0.3f, OnComplete onComplete = null)
    {
        // A zero or negative time skips tweening and sets the rest scale at once, running the
        // callback synchronously.
        if (time > 0)
        {
            PopDown(time, EaseType.EaseInOutBack, onComplete);
        }
        else
        {
            cacheTransform.localScale = originScale;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public void PopDown(float time, EaseType easeType, OnComplete onComplete = null)
    {
        HOTween.To(cacheTransform, time, new TweenParms()
                                                    .Prop("localScale", originScale)
                                                    .Ease(easeType)
                                                    .OnComplete((p_callbackData) =>
                                                                    {
                                                                        if (onComplete != null)
                                                                        {
                                                                            onComplete();
                                                                        }
                                                                    })
                    );
    }

    public void Scaling(float from, float to, float duration, Action callback, EaseType easeType = EaseType.Linear)
    {
        Scaling(new Vector3(from, from, from), new Vector3(to, to, to), duration, callback, easeType);
    }

    public void Scaling(Vector3 from, Vector3 to, float duration, Action callback, EaseType easeType = EaseType.Linear)
	{
        // Any tween on this transform, including a Move, is completed before the new scale starts;
        // the callback slot is replaced only afterwards.
        if (HOTween.IsTweening(this.cacheTransform))
        {
            HOTween.Complete(this.cacheTransform);
        }
        _callback = callback;
        cacheTransform.localScale = from;
		HOTween.To(this.cacheTransform, duration, new TweenParms()
                                                                .Prop("localScale", to)
                                                                .Ease(easeType)
                                                                .OnComplete(Complete));
	}
	
	public void Move(Vector3 from, Vector3 to, float duration, Action callback, EaseType easeType = EaseType.Linear)
	{
        _callback = callback;
		cacheTransform.localPosition = from;
		HOTween.To(this.cacheTransform, duration, new TweenParms()
                                                                 .Prop("localPosition", to)
                                                                 .Ease(easeType)
                                                                 .OnComplete(Complete));
	}

    void Complete()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    public static MotionObject GetMotionObject(GameObject go)
    {
        MotionObject motion = go.GetComponent<MotionObject>();
        if (motion == null)
        {
        	motion = go.AddComponent<MotionObject>();
        }
        return motion;
    }

    public override void Stop()
    {
        base.Stop();

        // Each motion kind has its own stop: by name for the single shake, the stored handle for
        // the loop, and a kill for any HOTween tween.
        StopCoroutine("ShakeUpdate");

        if (_coShakeLoopUpdate != null)
        {
            StopCoroutine(_coShakeLoopUpdate);
            _coShakeLoopUpdate = null;
        }

        if (HOTween.IsTweening(cacheTransform))
        {
            HOTween.Kill(cacheTransform);
        }
    }

    public override void Format()
    {
        _coShakeLoopUpdate = null;
        base.Format();
    }

    public override void OnDestroy()
    {
        _cacheTransform = null;
        base.OnDestroy();
    }
}

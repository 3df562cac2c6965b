/*
 * Shows the battle points gained. Setup zeroes the counter and stores the target, Play shows the
 * object and runs a count-up with a pop in scale, and PlayComplete ends all of it at once.
 * AddPoint later adds more on top with a shake and a spark. Play returns the running coroutine so
 * a caller can yield on it.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameResultGetBattlePoint : BaseScript
{
    [SerializeField]
    MiniGamePointObject _point;

    [SerializeField]
    protected UILabel _label;

    [SerializeField]
    MotionObject _motion;

    [SerializeField]
    SparkEffect _spark;

    long _targetPoint;
    bool _isPlaying;

    public long currentPoint
    {
        get { return _point.currentPoint; }
    }

    public bool isPlaying
    {
        get { return _isPlaying; }
    }

    Tweener _tweener;
    Coroutine _playCoroutine;

    public override void Awake()
    {
        base.Awake();
        // The prefab held its title label and its number, as the prefab file built it.
        _label = MiniGameController.Own<UILabel>(_label, transform);
        _point = MiniGameController.Own<MiniGamePointObject>(_point, transform);
    }

    public override void Init()
    {
        base.Init();
        _label.text = Localization.instance.Get("minigame_result_get_bp_point");
    }

    public void Setup(long point)
    {
        _targetPoint = point;
        _point.currentPoint = 0;
    }

    public Coroutine Play(float time = 0.6f)
    {
        gameObject.SetActive(true);
        // When the counter already shows the target there is nothing to animate; the null return
        // makes a caller's yield wait just one frame.
        if (_targetPoint == _point.currentPoint)
        {
            return null;
        }

        _playCoroutine = StartCoroutine(CoPlay(time));

        return _playCoroutine;
    }

    IEnumerator CoPlay(float time)
    {
        _isPlaying = true;

        _point.SetNumber(_targetPoint, time);

        // Pop: scale to 1.2 in 0.2s, then back to 1 in 0.1s, each tween polled once per frame. The
        // counter runs on its own time alongside.
        _tweener = HOTween.To(transform, 0.2f, new TweenParms()
            .Prop("localScale", Vector3.one * 1.2f)
            .Ease(EaseType.EaseOutBack));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _tweener = HOTween.To(transform, 0.1f, new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutBack));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        PlayComplete(0);

    }

    /// <summary>
    /// Can be called mid-play or from CoPlay's end. It stops the coroutine, finishes any pop tween,
    /// restores scale 1 and forces the counter to the target plus num.
    /// </summary>
    public void PlayComplete(long num)
    {
        _isPlaying = false;

        if (_playCoroutine != null)
        {
            StopCoroutine(_playCoroutine);
            _playCoroutine = null;
        }

        if (_tweener != null)
        {
            _tweener.Complete();
        }

        transform.localScale = Vector3.one;
        _point.SetNumber(_targetPoint + num, 0.6f);
        _point.Complete();
        _point.currentPoint = _targetPoint + num;
    }

    public void AddPoint(long num)
    {
        _motion.Setup();
        _motion.Shake(40.0f);
        _spark.Play();

        // Counts on from whatever currentPoint holds at the call.
        _point.To(_point.currentPoint + num, 0.3f);
    }

    public void Reset()
    {
        _point.currentPoint = 0;
    }
}

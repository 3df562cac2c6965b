/*
 * Plays a one-shot effect in which a copy of a source object flies and scales toward a target
 * transform, followed by a landing sound, an optional spark and a shake, then hides itself. Setup
 * hides the object, and Play shows it and starts the CoPlay coroutine. Complete cuts the sequence
 * short and cleans up the copy; both paths end in OnComplete. isFlying covers only the flight,
 * while isPlaying lasts until OnComplete.
 */
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// オブジェクトが飛んでいくアニメーションの管理
/// </summary>
public class FlyObjectAnimation : BaseScript
{
    [SerializeField]
    private GameObject _sourceObject = null;

    // ターゲットのプロパティが影響される
    [SerializeField]
    private Transform _customInitTransform = null;

    [SerializeField]
    private Transform _flyParent = null;

    [SerializeField]
    private Transform _flyTarget = null;

    [SerializeField]
    private float _flyTime = 0;

    [SerializeField]
    private EaseType _flyEase = EaseType.EaseInBack;

    [SerializeField]
    private EaseType _scaleEase = EaseType.EaseInSine;

    [SerializeField]
    private SparkEffect _sparkEffect = null;

    [SerializeField]
    private MotionObject _motionTarget = null;

    private GameObject _clonedObject;

    /// <summary>
    /// 飛ぶアニメーションがスタートし、オブジェクトを生成した後の
    /// オブジェクト生成までに時間がある場合はisFlyingは再生中falseになるが
    /// 見かけはPlayingのままという状態にする 
    /// </summary>
    public bool isFlying { get; private set; }

    /// <summary>
    /// Play()が呼び出されて、Complete()まで
    /// オブジェクトは生成されるが、非表示にされている時間を含む、何かの処理が再生中である
    /// </summary>
    public bool isPlaying { get; private set; }

    /// <summary>
    /// アニメーションの設定処理
    /// </summary>
    public void Setup()
    {
        if (_motionTarget != null)
        {
            _motionTarget.Setup();
        }

        // 再生するまでは非表示にしておく
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ターゲットオブジェクトを生成し、設定時間かけて移動させる
    /// </summary>
    public void Play()
    {
        isFlying = true;
        isPlaying = true;

        // ソースオブジェクトがアクティブであるときの挙動
        gameObject.SetActive(true);

        // The object is activated first because a coroutine cannot start on an inactive
        // GameObject.
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        // A missing source or target ends the run at once, clearing both flags and hiding the
        // object.
        if (_sourceObject == null || _flyTarget == null)
        {
            Debug.LogError("_sourceObject or _flyTarget == null");
            OnComplete();
            yield break;
        }

        // カスタム親オブジェクトが設定されていない場合は、このGameObjectの直下のTransformをペアレントにする
        var cloneParent = _flyParent != null ? _flyParent : transform;
        _clonedObject = Instantiate(_sourceObject) as GameObject;
        _clonedObject.transform.parent = cloneParent;
        // Tells NGUI that the copy has a new parent, so its widgets recheck which panel they
        // belong to.
        NGUITools.MarkParentAsChanged(_clonedObject);

        // ターゲットのカスタムTransformが設定されていない場合は、ターゲットのTransformを使用する
        var initTransform = _customInitTransform != null ? _customInitTransform : _sourceObject.transform;
        _clonedObject.transform.position = initTransform.position;
        _clonedObject.transform.localScale = initTransform.localScale;

        // ターゲットを表示する
        _clonedObject.gameObject.SetActive(true);

        // The target's position and scale are read once here, so moving the target during the
        // flight does not change the destination. Both tweens use _flyTime, so scale and position
        // arrive together.
        HOTween.To(_clonedObject.transform, _flyTime, new TweenParms().Prop("localScale", _flyTarget.localScale).Ease(_scaleEase));
        HOTween.To(_clonedObject.transform, _flyTime, new TweenParms().Prop("position", _flyTarget.position).Ease(_flyEase));

        // 四角散乱
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.PairTrainingUpdateSquare);
        yield return new WaitForSeconds(_flyTime);

        // エフェクトの生成と着弾音
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Footprint);

        // The flight is over here, but isPlaying stays true through the 0.3-second wait below.
        isFlying = false;
        if (_clonedObject != null)
        {
            Destroy(_clonedObject);
            _clonedObject = null;
        }

        if (_sparkEffect != null)
        {
            _sparkEffect.Play();
        }

        if (_motionTarget != null)
        {
            _motionTarget.Shake(20);
        }

        yield return new WaitForSeconds(0.3f);

        OnComplete();
    }

    /// <summary>
    /// スキップ時の処理
    /// </summary>
    public void Complete()
    {
        // Stopping the coroutine first keeps it from later touching the copy or calling OnComplete
        // a second time.
        StopAllCoroutines();

        if (_motionTarget != null)
        {
            _motionTarget.Stop();
        }

        if (_clonedObject != null)
        {
            // Tweens on the copy are killed before it is destroyed so they stop driving a removed
            // transform.
            HOTween.Kill(_clonedObject.transform);
            Destroy(_clonedObject);
            _clonedObject = null;
        }
        OnComplete();
    }

    private void OnComplete()
    {
        isFlying = false;
        isPlaying = false;
        gameObject.SetActive(false);
    }
}

/*
 * Plays the win-against-all-rivals banner: a headline slams in, the gained battle points appear in
 * an in-time or out-of-time style, and the number flies to the battle-point display. Setup resets
 * every piece to its start state. Show restores nothing, so Setup belongs before each Show,
 * because the coroutine shrinks, fades and moves the pieces. Show picks the style, stops any
 * earlier run and starts CoShow, which waits up to one real-time second or a screen tap before
 * flying out and deactivating the object. The hide callback given to Show is called from Format,
 * not from the coroutine.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class TeamShowdownWinAllRivalAnimation : BaseScript
{
    public delegate void CompleteDelegate();

    /// <summary>
    /// 打ち破った！テキスト
    /// </summary>
    [SerializeField]
    private MotionObject _allDestroyedTxt;

    /// <summary>
    /// インタイムルート
    /// </summary>
    [SerializeField]
    private GameObject _inTimeRoot;

    /// <summary>
    /// アウトタイムルート
    /// </summary>
    [SerializeField]
    private GameObject _outTimeRoot;

    /// <summary>
    /// インタイムの数値
    /// </summary>
    [SerializeField]
    private NumberImage _inTimeNumberImage;

    /// <summary>
    /// インタイムの数値（フラッシュ用）
    /// </summary>
    [SerializeField]
    private NumberImage _inTimeNumberImageFlash;

    /// <summary>
    /// アウトタイムの数値
    /// </summary>
    [SerializeField]
    private NumberImage _outTimeNumberImage;

    /// <summary>
    /// アウトタイムの数値（フラッシュ用）
    /// </summary>
    [SerializeField]
    private NumberImage _outTimeNumberImageFlash;

    /// <summary>
    /// ラインエフェクト
    /// </summary>
    [SerializeField]
    private ColorObject _lineEffect;

    /// <summary>
    /// インタイム時に表示する輝きオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _shine;

    /// <summary>
    /// インタイム時に表示する火花オブジェクト
    /// </summary>
    [SerializeField]
    private ParticleSystem _spark;

    /// <summary>
    /// チーム合戦の戦力値UIの座標
    /// </summary>
    [SerializeField]
    private Transform _battlePointFlyTarget;

    /// <summary>
    /// インタイムの時獲得戦力値テキスト
    /// </summary>
    [SerializeField]
    private UISprite _inTimeBpGetTxt;

    /// <summary>
    /// アウトタイムの時獲得戦力値テキスト
    /// </summary>
    [SerializeField]
    private UISprite _outTimeBpGetTxt;

    /// <summary>
    /// インタイムの時にのみ表示するテキスト
    /// </summary>
    [SerializeField]
    private Transform _inTimeTxt;

    /// <summary>
    /// Cached once by Setup from the components Awake adds to each number image.
    /// </summary>
    private MotionObject _inTimeNumberImageMotionObject;
    private MotionObject _outTimeNumberImageMotionObject;
    private MotionObject _inTimeNumberImageFlashMotionObject;
    private MotionObject _outTimeNumberImageFlashMotionObject;

    /// <summary>
    /// 初期LocalPosition
    /// </summary>
    private Vector3? _inTimeOriginPosition;
    /// <summary>
    /// Null until the first Setup records the number parents' local positions; later Setups put the
    /// parents back there after CoShow has flown them away.
    /// </summary>
    private Vector3? _outTimeOriginPosition;

    /// <summary>
    /// 演出表示用コルーチン
    /// </summary>
    IEnumerator _coShow;

    /// <summary>
    /// 戦力値更新完了時のコールバック処理
    /// </summary>
    private CompleteDelegate _onUpdateBattlePoint;

    /// <summary>
    /// 演出を非表示にしたときのコールバック処理
    /// </summary>
    private CompleteDelegate _onHideComplete;

    /// <summary>
    /// スクリーンをタップしたフラグ
    /// </summary>
    private bool _isScreenTap;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: a tap on the screen goes on; and carried: the four numbers move and fade as motion objects (Setup reads them)
        WireTaps("OnScreenTap");
        // Setup fetches these with GetComponent, so a Setup before Awake would leave the four
        // cached references null.
        foreach (NumberImage number in new[] { _inTimeNumberImage, _inTimeNumberImageFlash, _outTimeNumberImage, _outTimeNumberImageFlash }) number.gameObject.AddComponent<MotionObject>();
    }

    public void Setup()
    {
        if (_inTimeNumberImageFlashMotionObject == null)
        {
            _inTimeNumberImageFlashMotionObject = _inTimeNumberImageFlash.gameObject.GetComponent<MotionObject>();
        }
        if (_outTimeNumberImageFlashMotionObject == null)
        {
            _outTimeNumberImageFlashMotionObject = _outTimeNumberImageFlash.gameObject.GetComponent<MotionObject>();
        }
        if (_inTimeNumberImageMotionObject == null)
        {
            _inTimeNumberImageMotionObject = _inTimeNumberImage.gameObject.GetComponent<MotionObject>();
        }
        if (_outTimeNumberImageMotionObject == null)
        {
            _outTimeNumberImageMotionObject = _outTimeNumberImage.gameObject.GetComponent<MotionObject>();
        }
        if (_inTimeOriginPosition != null)
        {
            _inTimeNumberImage.transform.parent.localPosition = (Vector3)_inTimeOriginPosition;
        }
        else
        {
            _inTimeOriginPosition = _inTimeNumberImage.transform.parent.localPosition;
        }
        if (_outTimeOriginPosition != null)
        {
            _outTimeNumberImage.transform.parent.localPosition = (Vector3)_outTimeOriginPosition;
        }
        else
        {
            _outTimeOriginPosition = _outTimeNumberImage.transform.parent.localPosition;
        }

        _inTimeNumberImage.gameObject.SetActive(false);
        _inTimeNumberImageFlash.gameObject.SetActive(false);
        _outTimeNumberImage.gameObject.SetActive(false);
        _outTimeNumberImageFlash.gameObject.SetActive(false);
        _allDestroyedTxt.gameObject.SetActive(false);
        _lineEffect.gameObject.SetActive(false);
        _shine.SetActive(false);
        _spark.gameObject.SetActive(false);
        _inTimeBpGetTxt.gameObject.SetActive(false);
        _outTimeBpGetTxt.gameObject.SetActive(false);
        _inTimeTxt.gameObject.SetActive(false);
        // Parents and flash numbers start at scale 1, while the headline and main numbers start at
        // 4 so CoShow can shrink them into place.
        _inTimeNumberImage.transform.parent.transform.localScale = Vector3.one;
        _outTimeNumberImage.transform.parent.transform.localScale = Vector3.one;
        _inTimeNumberImageFlash.transform.localScale = Vector3.one;
        _outTimeNumberImageFlash.transform.localScale = Vector3.one;

        _allDestroyedTxt.transform.localScale = new Vector3(4f, 4f, 1f);
        _inTimeNumberImage.transform.localScale = new Vector3(4f, 4f, 1f);
        _outTimeNumberImage.transform.localScale = new Vector3(4f, 4f, 1f);

        // Resetting alpha undoes the fades CoShow applies to the flash numbers and the headline.
        _inTimeNumberImageFlashMotionObject.alpha = 1f;
        _outTimeNumberImageFlashMotionObject.alpha = 1f;
        _allDestroyedTxt.alpha = 1f;
        _inTimeRoot.SetActive(false);
        _outTimeRoot.SetActive(false);
    }

    /// <summary>
    /// 演出の表示処理
    /// </summary>
    /// <param name="isInTime">インタイムの場合true</param>
    /// <param name="point">獲得戦力値</param>
    /// <param name="onHideComplete">非表示完了時のコールバック処理</param>
    public void Show(bool isInTime, long point, CompleteDelegate onHideComplete = null)
    {
        _onHideComplete = onHideComplete;

        // Stopping by the stored enumerator ends an earlier run; its hide callback was already
        // replaced above and is never called.
        if (_coShow != null)
        {
            StopCoroutine(_coShow);
        }
        gameObject.SetActive(true);
        _inTimeRoot.SetActive(isInTime);
        _outTimeRoot.SetActive(!isInTime);

        StartCoroutine(_coShow = CoShow(isInTime, point));
    }

    IEnumerator CoShow(bool isInTime, long point)
    {
        // 打ち破ったのテキストの演出
        _allDestroyedTxt.gameObject.SetActive(true);

        var targetScale = Vector3.one;
        // Out of time, the headline settles smaller: from 4 down to 0.85 instead of 1.
        if (!isInTime)
        {
            targetScale = new Vector3(0.85f, 0.85f, 1f);
        }
        var tweener = HOTween.To(_allDestroyedTxt.transform, 0.2f, new TweenParms().Prop("localScale", targetScale).Ease(EaseType.EaseInCubic));
        // Polled at the end of each frame until the 0.2 s tween reports completion.
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.BlastOff, 0);
        _allDestroyedTxt.Setup();
        _allDestroyedTxt.Shake(40f, null, 0.1f);
        if (isInTime)
        {
            _inTimeTxt.gameObject.SetActive(true);
        }

        // A full run lasts about 0.2 + 0.2 + 0.2 + 0.2 + 0.3 + up to 1 + 0.3 = 2.4 seconds before
        // the object deactivates, and less when the screen is tapped.
        yield return new WaitForSeconds(0.2f);

        NumberImage currentNumberImage;
        NumberImage currentNumberImageFlash;
        MotionObject currentNumberImageFlashMotionObject;
        MotionObject currentNumberImageMotionObject;
        UISprite currentBpGetTxt;
        // Only one style's pieces are driven; the other root was deactivated in Show.
        if (isInTime)
        {
            currentNumberImage = _inTimeNumberImage;
            currentNumberImageFlash = _inTimeNumberImageFlash;
            currentNumberImageFlashMotionObject = _inTimeNumberImageFlashMotionObject;
            currentNumberImageMotionObject = _inTimeNumberImageMotionObject;
            currentBpGetTxt = _inTimeBpGetTxt;
        }
        else
        {
            currentNumberImage = _outTimeNumberImage;
            currentNumberImageFlash = _outTimeNumberImageFlash;
            currentNumberImageFlashMotionObject = _outTimeNumberImageFlashMotionObject;
            currentNumberImageMotionObject = _outTimeNumberImageMotionObject;
            currentBpGetTxt = _outTimeBpGetTxt;
        }

        // 獲得戦力値の演出
        currentNumberImage.SetNumber(point);
        currentNumberImage.gameObject.SetActive(true);
        // The number shrinks from the scale 4 set in Setup down to 1.
        tweener = HOTween.To(currentNumberImage.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.BossDamage, 0);
        currentBpGetTxt.gameObject.SetActive(true);

        // 獲得戦力値の数値の演出
        currentNumberImageFlash.gameObject.SetActive(true);
        currentNumberImageFlash.SetNumber(point);
        currentNumberImageMotionObject.Setup();
        currentNumberImageMotionObject.Shake(40f, null, 0.1f);
        // The flash copy grows from 1 to 4 while fading to 0 over 0.3 s, leaving an expanding
        // trace over the settled number.
        HOTween.To(currentNumberImageFlash.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(4f, 4f, 1f)).Ease(EaseType.EaseOutCubic));
        currentNumberImageFlashMotionObject.ChangeAlpha(0f, 0.3f, null, EaseType.EaseOutCubic);

        // インタイムの時の輝きオブジェクトの表示、火花オブジェクトの演出
        if(isInTime)
        {
            _shine.SetActive(true);
            _spark.gameObject.SetActive(true);
        }

        // 画面シェイク
        CameraManager.Instance.Shake(40f, null, 0.1f);

        // ラインエフェクト再生
        _lineEffect.gameObject.SetActive(true);
        // Full alpha is set on each run because the previous run faded it to 0.
        _lineEffect.alpha = 1f;

        yield return new WaitForSeconds(0.2f);

        _lineEffect.ChangeAlpha(0f, 0.3f, null, EaseType.Linear);

        // The flag is cleared before the 0.3 s wait, so a tap during that wait already ends the
        // tap wait below.
        _isScreenTap = false;
        yield return new WaitForSeconds(0.3f);

        // 画面タップ待ち
        var _waitTo = Time.realtimeSinceStartup + 1f;
        // The one-second cap is measured in unscaled real time, unlike the WaitForSeconds steps.
        while(!_isScreenTap && Time.realtimeSinceStartup < _waitTo)
        {
            yield return 0;
        }

        _allDestroyedTxt.ChangeAlpha(0f, 0.2f, null, EaseType.Linear);
        currentBpGetTxt.gameObject.SetActive(false);
        _inTimeTxt.gameObject.SetActive(false);
        // The number's parent flies, not the number itself, which is why Setup restores the
        // parents' positions.
        HOTween.To(currentNumberImage.transform.parent, 0.3f, new TweenParms().Prop("position", _battlePointFlyTarget.position).Prop("localScale", _battlePointFlyTarget.localScale));

        yield return new WaitForSeconds(0.3f);

        // 非表示処理
        gameObject.SetActive(false);
    }

    void OnScreenTap()
    {
        // Only CoShow's tap wait reads this; a tap at any other time leaves the flag set until
        // CoShow clears it.
        _isScreenTap = true;
    }

    public override void Format()
    {
        base.Format();

        // The hide callback is called here once and then cleared.
        if (_onHideComplete != null)
        {
            _onHideComplete();
        }

        _coShow = null;
        _onHideComplete = null;
    }
}

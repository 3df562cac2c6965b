/*
 * Plays a full-screen celebration when a cutie's love gauge reaches its maximum, then hands
 * control back through a callback. Setup stores the cutie and callback, hides each part and starts
 * CoStartUpView, which opens the background, plays the staggered typography, slides the cutie in,
 * starts the effects and shows a speech bubble, enabling the next button only after the bubble has
 * shown. Tapping next, or pressing Escape while that button is active, runs CoOnTapNext once: it
 * slides the cutie out, shrinks the background and hides the bubble, waits for all three, then
 * hides the root and calls the callback.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;

public class CutieLoveGaugeMaxTypo : MonoBehaviour
{
    [SerializeField]
    private Animation[] _animations;

    /// <summary>
    /// Must run before Play so that every typography animation starts hidden and can appear one by
    /// one.
    /// </summary>
    public void Setup()
    {
        foreach (var anim in _animations)
        {
            anim.gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        StartCoroutine(CoPlay());
    }

    /// <summary>
    /// Each animation starts 0.1 seconds after the one before it; with five animations the last one
    /// starts at about 0.4 s.
    /// </summary>
    private IEnumerator CoPlay()
    {
        for (var i = 0; i < _animations.Length; i++)
        {
            _animations[i].gameObject.SetActive(true);
            _animations[i].Play();
            yield return new WaitForSeconds(0.1f);
        }
    }
}

public class CutieLoveLevelGaugeMaxPanel : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private CharacterPicture _cutiePicture;
    [SerializeField]
    private CutieLoveGaugeMaxTypo _typo;
    [SerializeField]
    private Fukidashi _fukidashi;
    [SerializeField]
    private GameObject _nextButton;
    [SerializeField]
    private Transform _background;
    [SerializeField]
    private Transform _dokidokiEffect;
    [SerializeField]
    private ParticleSystem _heartEffect;

    /// <summary>
    /// Off-screen to the left: the cutie slides from here to the origin when entering and back here
    /// when leaving.
    /// </summary>
    private static readonly Vector3 _cutiePictureInitPosition = new Vector3(-500, 0, 0);

    private Tweener _backgroundTweener;
    private Tweener _cutieTweener;

    private UserCutieLargeData _cutie;
    private OnComplete _onComplete;

    /// <summary>
    /// Keeps repeated taps or Escape presses from starting CoOnTapNext more than once; Init and
    /// Setup reset it.
    /// </summary>
    private bool _inOnTapNextAnimation;

    public delegate void OnComplete();

    public override void Awake()
    {
        // The scene file wired the next button (kept when it is hidden).
        UIButtonMessage next = this._nextButton.AddComponent<UIButtonMessage>(); next.target = this.gameObject; next.functionName = "OnTapToNext";
        this._root.gameObject.SetActive(false);
        this.Init();
    }

    /// <summary>
    /// Escape acts as the next button only while that button is active, which is after the bubble
    /// has shown.
    /// </summary>
    public void Update()
    {
        if (!this._nextButton.activeSelf)
        {
            return;
        }
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        this.OnTapToNext();
    }

    public override void Init()
    {
        base.Init();

        this._nextButton.SetActive(false);
        this.SetNextButtonEnabled(false);
        this._inOnTapNextAnimation = false;
        this._fukidashi.gameObject.SetActive(false);
        this._fukidashi.text = string.Empty;
    }

    public void Setup(UserCutieLargeData cutie, OnComplete onComplete)
    {
        this._cutie = cutie;
        this._onComplete = onComplete;

        this._root.gameObject.SetActive(true);

        this._typo.Setup();

        this._dokidokiEffect.gameObject.SetActive(false);
        this._heartEffect.gameObject.SetActive(false);
        this._background.gameObject.SetActive(false);
        this._cutiePicture.gameObject.SetActive(false);
        this._cutiePicture.transform.localPosition = _cutiePictureInitPosition;

        this._nextButton.SetActive(false);
        this.SetNextButtonEnabled(false);
        this._inOnTapNextAnimation = false;

        this.StartCoroutine(CoStartUpView());
    }

    private IEnumerator CoStartUpView()
    {
        // 背景出現
        this._background.gameObject.SetActive(true);
        // The background grows from a tenth of its height to full size with an overshoot, and the
        // next steps start 0.1 s later without waiting for that tween.
        this._background.localScale = new Vector3(1, 0.1f, 1);
        this._backgroundTweener = HOTween.To(this._background, 0.4f,
            new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.1f);

        // SE
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.LoveGaugeMax, seIdSub: 0);

        this._typo.Play();

        yield return new WaitForSeconds(0.2f);

        // カワイイ登場
        this._cutiePicture.gameObject.SetActive(true);
        this._cutiePicture.SetUp(this._cutie.cutieId, CharacterPicture.Size.Large);
        this._cutiePicture.expressionType = CharacterExpression.Joy;
        this._cutiePicture.activeCheek = true;
        this._cutieTweener = HOTween.To(this._cutiePicture.transform, 0.5f,
            new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.3f);

        // エフェクト表示
        this._dokidokiEffect.gameObject.SetActive(true);
        this._heartEffect.gameObject.SetActive(true);
        this._heartEffect.Play();

        // カワイイのメッセージ(吹き出し)
        this._fukidashi.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        // Runs once the bubble has shown. The serif is formatted with the player's name as
        // argument 0 and typed at 0.02 s per character, and the returned duration goes to Speak;
        // with no serif for this cutie only the next button appears.
        this._fukidashi.Show(delegate
        {
            var cutieMessage = GetCutieMessage();
            if (cutieMessage != null)
            {
                var time = this._fukidashi.Play(
                    string.Format(cutieMessage.serif, MyUserData.Instance.mainPlayer.name),
                    this._cutie.master.name,
                    secondsPerCharacter: 0.02f);
                this._cutiePicture.Speak(time);
                this._cutiePicture.expressionType = cutieMessage.expression;
                this._cutiePicture.activeCheek = cutieMessage.cheek;
            }

            // 「つづける」ボタン表示
            this._nextButton.SetActive(true);
            this.SetNextButtonEnabled(true);
        });
    }

    /// <summary>
    /// Looks up the love_max serif for this cutie; a null result means no line, which CoStartUpView
    /// allows.
    /// </summary>
    private CutieSerifData GetCutieMessage()
    {
        return MyUserData.Instance.GetCutieSerifData("love_max", this._cutie.cutieId);
    }

    /// <summary>
    /// Includes inactive children, so the buttons are switched even while the next button object is
    /// hidden.
    /// </summary>
    private void SetNextButtonEnabled(bool b)
    {
        var buttons = this._nextButton.GetComponentsInChildren<Button>(true);
        foreach (var button in buttons)
        {
            button.IsEnabled = b;
        }
    }

    private void OnTapToNext()
    {
        if (this._inOnTapNextAnimation)
        {
            return;
        }
        this._inOnTapNextAnimation = true;
        this.SetNextButtonEnabled(false);
        this.StartCoroutine(CoOnTapNext());
    }

    private IEnumerator CoOnTapNext()
    {
        // カワイイ退場
        this._cutieTweener = HOTween.To(this._cutiePicture.transform, 0.4f,
            new TweenParms()
            .Prop("localPosition", _cutiePictureInitPosition)
            .Ease(EaseType.EaseInBack)
            .OnComplete(() =>
            {
                this._cutiePicture.gameObject.SetActive(false);
            }));
        yield return new WaitForSeconds(0.3f);

        // 背景退場
        this._backgroundTweener = HOTween.To(this._background, 0.3f,
            new TweenParms()
            .Prop("localScale", new Vector3(1, 0.1f, 1))
            .Ease(EaseType.EaseInCubic));

        // カワイイメッセージ(吹き出し退場
        var wait = true;
        this._fukidashi.Hide(() =>
        {
            this._fukidashi.gameObject.SetActive(false);
            this._fukidashi.text = string.Empty;
            wait = false;
        });

        // 退場待ち
        while (!this._cutieTweener.isComplete || !this._backgroundTweener.isComplete || wait)
        {
            yield return new WaitForEndOfFrame();
        }
        this._cutiePicture.gameObject.SetActive(false);
        this._background.gameObject.SetActive(false);

        // The callback is cleared after it runs so it fires at most once per Setup; with no
        // callback the root stays active.
        if (this._onComplete != null)
        {
            this._root.gameObject.SetActive(false);
            this._onComplete();
            this._onComplete = null;
        }
    }
}

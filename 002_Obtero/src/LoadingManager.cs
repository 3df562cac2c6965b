/*
 * Drives three reference-counted loading overlays that share one loading panel: a plain indicator
 * tied to network requests, a short slide-in tied to scene reloads, and a shield transition that
 * then shows a dog animation or a comic. Each Display call increments its counter, and only the
 * call that raises it to 1 builds the overlay; each Hide call decrements it, and the overlay is
 * torn down at 0. If a hide arrives while the entry animation still runs, that animation's
 * completion callback does the teardown. A coroutine plays a separate transition animation, queued
 * behind any one still shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;
using UnityEngine;

/// <summary>
/// ローディング表示を管理するクラス
/// </summary>
public class LoadingManager : Singleton<LoadingManager>
{
    /// <summary>
    /// トランジション中に表示するローディング演出の種類
    /// </summary>
    public enum TransitionAnimationType
    {
        Dog,
        Comic,
    }

    public delegate void OnComplete();
    /// <summary>
    /// Horizontal start offset of the short transition background: it slides in from x = 1400 to 0
    /// and out to x = -1400, each leg taking 0.26 seconds.
    /// </summary>
    private const float _shortTransitionLoadingOffset = 1400.0f;

    private const float _shortTransitionLoadingDuration = 0.26f;

    [SerializeField]
    private UIPanel _loadingPanel;
    [SerializeField]
    private ChangeAlphaParent _loaingAnimation;
    [SerializeField]
    private UIWidget _loaingBackground;
    [SerializeField]
    private GameObject _transitionLoadingAnimation;
    [SerializeField]
    private ComicLoading _comicLoading;
    [SerializeField]
    private Shield _transitionShield;
    [SerializeField]
    private UIPanel _transitionShieldPanel;
    [SerializeField]
    private GameObject _shortTransitionLoadingBackground;

    [SerializeField]
    protected TransitionAnimation _transitionAnimation;
    [SerializeField]
    protected GameObject _transitionAnimationPanelObject;

    /// <summary>
    /// ローディング表示の要求数
    /// </summary>
    private int _loadingCounter = 0;

    /// <summary>
    /// トランジションローディングの要求数
    /// </summary>
    private int _transitionLoadingCounter = 0;

    /// <summary>
    /// True while the shield's fade-in runs; during that time HideTransitionLoading leaves the
    /// teardown to the Display callback, which checks the counter.
    /// </summary>
    private bool _displayingTransition = false;

    /// <summary>
    /// Depth captured in Init and restored after each transition hides, so a depth set through
    /// transigionShieldDepth lasts for one transition only.
    /// </summary>
    private int _defaultTransitionShieldDepth = 0;

    /// <summary>
    /// 短いトランジションローディングの要求数
    /// </summary>
    private int _shortTransitionLoadingCounter = 0;

    /// <summary>
    /// True while the slide-in tween runs; HideShortTransitionLoading then leaves the slide-out to
    /// the tween's completion.
    /// </summary>
    private bool _displayingShortTransition = false;

    /// <summary>
    /// Multicast delegate fired after the short transition has slid out and released its loading
    /// count.
    /// </summary>
    private OnFinishShortTransition _onFinishShortTransition;

    public delegate void OnFinishShortTransition();

    /// <summary>
    /// トランジション用シールドパネルの深度
    /// </summary>
    public int transigionShieldDepth {
        get { return _transitionShieldPanel.depth; }
        set { _transitionShieldPanel.depth = value; }
    }
    
    /// <summary>
    /// A transition counts as running as long as its shield panel is active, from the fade-in until
    /// Hide's callback deactivates it.
    /// </summary>
    private bool _transitioning
    {
        get { return _transitionShieldPanel.gameObject.activeSelf; }
    }
    

    /// <summary>
    /// 通信とシーン再読み込みにローディング表示を登録する
    /// </summary>
    public override void Init()
    {
        // Each request start adds one loading count and each finish removes one, so overlapping
        // requests keep the indicator up until the last one finishes.
        ApplicationLogic.Instance.AddOnStartRequest(DisplayLoading);
        ApplicationLogic.Instance.AddOnFinishRequest(HideLoading);

        SceneManager.Instance.AddOnStartReloadScene(DisplayShortTransitionLoading);
        SceneManager.Instance.AddOnFinishReloadScene(HideShortTransitionLoading);
        // The scene file kept the short transition's background hidden until a reload shows it, and the
        // transition animation's panel until a transition plays.
        _shortTransitionLoadingBackground.SetActive(false);
        _transitionAnimationPanelObject.SetActive(false);

        // Captured after setup so HideTransitionLoadingInternal can put the depth back.
        _defaultTransitionShieldDepth = transigionShieldDepth;
    }

    /// <summary>
    /// いずれかのローディングを表示中かどうか
    /// </summary>
    public bool IsDisplayingLoadings()
    {
        // Covers all three kinds: outstanding requests, a short transition background still
        // active, or a shield panel still active.
        return _loadingCounter > 0 || IsDisplayingShortTransition() || _transitioning;
    }

    /// <summary>
    /// ローディングを表示する
    /// </summary>
    public void DisplayLoading()
    {
        _loadingCounter++;

        // Only the first request builds the overlay. Example: two requests raise the counter to 2,
        // the first finish drops it to 1 and nothing is hidden.
        if (_loadingCounter == 1)
        {
            _loadingPanel.gameObject.SetActive(true);
            ShieldManager.Instance.DisplayClearShield(null);

            // トランジション中は背景とアニメーションを出さない
            if (!_transitioning)
            {
                _loaingBackground.gameObject.SetActive(true);
                _loaingAnimation.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ローディングを隠す
    /// </summary>
    public void HideLoading()
    {
        _loadingCounter--;
        if (_loadingCounter == 0)
        {
            // HideLoadingPanel keeps the shared panel open while a transition or a short
            // transition still holds a count.
            HideLoadingPanel();
            ShieldManager.Instance.HideClearShield(null);
            _loaingAnimation.gameObject.SetActive(false);
            _loaingBackground.gameObject.SetActive(false);
        }

        // More hides than displays drive the counter below zero. It is reset to 0, and the stack
        // trace is reported to the error service, with the main player's id when one is set, and
        // logged. The zero branch above did not run for this call, so nothing is hidden twice.
        if (_loadingCounter < 0)
        {
            _loadingCounter = 0;
            StackTrace stackTrace = new StackTrace(true);
            string stackTraceString = stackTrace.ToString();
            long? userId = null;
            if (MyUserData.Instance.mainPlayer != null)
            {
                userId = MyUserData.Instance.mainPlayer.userId;
            }
            
            string message = string.Format("StackTrace:{0}", new object[] { stackTraceString });
            ErrorServiceGenerated.New().Report("LoadingCounter is negative", null, message, null, null, userId, () => { }, (Metadata metadata) => { });

            UnityEngine.Debug.LogError(message);
        }
    }

    /// <summary>
    /// 短いトランジションのローディングを表示する
    /// </summary>
    public void DisplayShortTransitionLoading()
    {
        _shortTransitionLoadingCounter++;

        // First request only: it holds the scene start, slides the background in from the right,
        // and opens a plain loading with its background disabled and its animation transparent, so
        // only the slide is seen.
        if (_shortTransitionLoadingCounter == 1)
        {
            _loadingPanel.gameObject.SetActive(true);
            ShieldManager.Instance.DisplayClearShield(null);

            _displayingShortTransition = true;
            // Paired with CancelWaitStartScene in the slide-in tween's completion.
            SceneManager.Instance.WaitStartScene();

            _shortTransitionLoadingBackground.SetActive(true);
            _shortTransitionLoadingBackground.transform.localPosition = new Vector3(_shortTransitionLoadingOffset, 0, 0);
            // Takes one plain loading count; the final HideLoading in CoHideShortTransitionLoading
            // releases it.
            DisplayLoading();
            _loaingBackground.enabled = false;
            _loaingAnimation.alphaRate = 0.0f;

            // Slide-in from x = 1400 to 0 over 0.26 s. If the counter is already back at 0 when it
            // ends (the reload finished mid-slide), the slide-out starts at once; otherwise the
            // loading animation becomes visible until HideShortTransitionLoading.
            HOTween.To(_shortTransitionLoadingBackground.transform,
                _shortTransitionLoadingDuration,
                new TweenParms()
                .Prop("localPosition", Vector3.zero)
                .Ease(EaseType.EaseInOutSine)
                .OnComplete(() =>
                {
                    SceneManager.Instance.CancelWaitStartScene();
                    _displayingShortTransition = false;
                    if (_shortTransitionLoadingCounter == 0)
                    {
                        StartCoroutine(CoHideShortTransitionLoading());
                    }
                    else
                    {
                        _loaingAnimation.alphaRate = 1.0f;
                    }
                })
            );
        }
    }

    /// <summary>
    /// 短いトランジションのローディングを隠す
    /// </summary>
    public void HideShortTransitionLoading()
    {
        this._shortTransitionLoadingCounter--;
        // While the slide-in still runs, the hide is left to the tween's OnComplete; otherwise the
        // slide-out could start while the slide-in still moves the same transform.
        if (_shortTransitionLoadingCounter == 0 && !_displayingShortTransition)
        {
            StartCoroutine(CoHideShortTransitionLoading());
        }
    }

    private IEnumerator CoHideShortTransitionLoading()
    {
        // Waits up to 5 frames and stops early after the first frame shorter than 0.05 s. Example:
        // frame times 0.12, 0.08, 0.03 end the wait after the third frame.
        for (int i = 0; i < 5; i++)
        {
            yield return null;
            if (Time.deltaTime < 0.05f)
            {
                break;
            }
        }

        // The background slides out to x = -1400 while the loading animation fades to transparent,
        // both over 0.26 s; only the fade's completion does the cleanup.
        HOTween.To(_shortTransitionLoadingBackground.transform,
            _shortTransitionLoadingDuration, 
            new TweenParms()
            .Prop("localPosition", new Vector3(-_shortTransitionLoadingOffset, 0, 0))
            .Ease(EaseType.EaseInOutSine)
        );
        HOTween.To(_loaingAnimation,
            _shortTransitionLoadingDuration, 
            new TweenParms()
            .Prop("alphaRate", 0.0f)
            .Ease(EaseType.Linear)
            .OnComplete(() =>
            {
                // Restores alpha and background so a later plain DisplayLoading looks normal.
                // Deactivating the background ends IsDisplayingShortTransition, and HideLoading
                // releases the count taken on display.
                ShieldManager.Instance.HideClearShield(null);
                _shortTransitionLoadingBackground.SetActive(false);
                _loaingAnimation.alphaRate = 1.0f;
                _loaingBackground.enabled = true;
                HideLoading();
                if (_onFinishShortTransition != null)
                {
                    _onFinishShortTransition();
                }
            })
        );
    }

    /// <summary>
    /// トランジションのローディングを表示する
    /// </summary>
    public void DisplayTransitionLoading(TransitionAnimationType type, float duration = 0.4f)
    {
        _transitionLoadingCounter++;

        // First request only: it opens the panel, holds the scene start and fades the shield in
        // over duration seconds; later requests only count.
        if (_transitionLoadingCounter == 1)
        {
            _loadingPanel.gameObject.SetActive(true);
            ShieldManager.Instance.DisplayClearShield(null);

            _displayingTransition = true;
            SceneManager.Instance.WaitStartScene();

            _transitionShieldPanel.gameObject.SetActive(true);
            _transitionShield.duration = duration;
            // When the fade-in ends, a counter already at 0 fades the shield straight back out
            // with this call's duration; otherwise the animation chosen by type appears. Type and
            // duration from later calls are not used.
            _transitionShield.Display(() =>
            {
                SceneManager.Instance.CancelWaitStartScene();

                _displayingTransition = false;
                if (_transitionLoadingCounter == 0)
                {
                    HideTransitionLoadingInternal(duration);
                }
                else
                {
                    switch (type)
                    {
                        case LoadingManager.TransitionAnimationType.Dog:
                            _transitionLoadingAnimation.SetActive(true);
                            break;
                        case LoadingManager.TransitionAnimationType.Comic:
                            _comicLoading.gameObject.SetActive(true);
                            break;
                    }
                }
            });
        }
    }

    /// <summary>
    /// トランジションのローディングを隠す
    /// </summary>
    public void HideTransitionLoading(float duration = 0.4f)
    {
        _transitionLoadingCounter--;
        // During the fade-in the Display callback does the hide, using the duration given to
        // DisplayTransitionLoading rather than this one.
        if (_transitionLoadingCounter == 0 && !_displayingTransition)
        {
            HideTransitionLoadingInternal(duration);
        }
    }

    /// <summary>
    /// 短いトランジションを表示中かどうか
    /// </summary>
    public bool IsDisplayingShortTransition()
    {
        // Stays true from the slide-in until the slide-out fade completes, since only that
        // completion deactivates the background.
        return _shortTransitionLoadingBackground.activeSelf;
    }

    public void AddOnFinishShortTransition(OnFinishShortTransition onFinishShortTransition)
    {
        // Delegates combine, so a handler added twice runs twice and needs two removals.
        _onFinishShortTransition += onFinishShortTransition;
    }

    public void RemoveOnFinishShortTransition(OnFinishShortTransition onFinishShortTransition)
    {
        _onFinishShortTransition -= onFinishShortTransition;
    }

    /// <summary>
    /// トランジションのローディング演出とシールドを隠す
    /// </summary>
    private void HideTransitionLoadingInternal(float duration)
    {
        // The transition counter is 0 here, so the panel closes unless a plain or short loading
        // still holds a count.
        HideLoadingPanel();

        _transitionLoadingAnimation.SetActive(false);
        _comicLoading.gameObject.SetActive(false);

        _transitionShield.duration = duration;
        // The shield panel and clear shield stay until the fade-out finishes; then depth returns
        // to the value captured in Init.
        _transitionShield.Hide(() =>
        {
            ShieldManager.Instance.HideClearShield(null);
            _transitionShieldPanel.gameObject.SetActive(false);
            transigionShieldDepth = _defaultTransitionShieldDepth;
        });
    }

    /// <summary>
    /// すべてのローディングが終わっていればパネルを隠す
    /// </summary>
    private void HideLoadingPanel()
    {
        // Shared panel closes only when no overlay of any kind holds a count.
        if (_loadingCounter == 0 && _transitionLoadingCounter == 0 && _shortTransitionLoadingCounter == 0)
        {
            _loadingPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// トランジションアニメーションを再生する
    /// </summary>
    /// <param name="onComplete">再生完了時の処理</param>
    public void PlayTransitionAnimation(OnComplete onComplete = null)
    {
        // Calls that overlap a running animation wait in the coroutine until its panel is hidden.
        StartCoroutine(CoPlayTransitionAnimation(onComplete));
    }

    private IEnumerator CoPlayTransitionAnimation(OnComplete onComplete)
    {
        // 前のアニメーションが終わるまで待つ
        while (_transitionAnimationPanelObject.activeSelf)
        {
            yield return null;
        }

        _transitionAnimationPanelObject.SetActive(true);
        yield return null;

        bool isFinish = false;
        // Completion is detected by polling a captured flag once per frame.
        _transitionAnimation.Play(delegate ()
        {
            isFinish = true;
        });
        while (!isFinish)
        {
            yield return null;
        }

        // Extra 0.2 s pause before onComplete. The panel stays active until
        // HideTransitionAnimation, so a queued animation waits for that call, not for this
        // coroutine.
        yield return new WaitForSeconds(0.2f);

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// トランジションアニメーションを隠す
    /// </summary>
    public void HideTransitionAnimation()
    {
        // Deactivating the panel releases any queued CoPlayTransitionAnimation call.
        _transitionAnimationPanelObject.SetActive(false);
    }

    public void ShowAdMiss(object sender)
    {
        // Opens a dialog with the localized ad reward error title and message.
        string message = Localization.instance.Get("ad_reward_error_message");
        DialogWindow.Open(Localization.instance.Get("ad_reward_error_title"), message, null, null, null, false);
    }
}

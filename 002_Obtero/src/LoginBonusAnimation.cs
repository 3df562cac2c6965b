/*
 * Plays the login bonus intro in steps tracked by _part. Play resets the visuals and shows the
 * skip button, then the opening waits 0.5 seconds, scales the title from 2 down to its base scale
 * in 0.1 seconds, and after 0.2 more seconds shows the character and plays its message. When the
 * message ends without a skip, PlayImpact follows 0.25 seconds later and moves to the After part,
 * which starts the title loop and completes 0.05 seconds later. Complete hides the skip button,
 * fires onComplete once and allows Play again. _enableSkip and _part decide what a skip tap does.
 */
using System.Collections;
using UnityEngine;

public class LoginBonusAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private GameObject _characterObj;

    [SerializeField]
    private CharacterTalker _characterTalker;

    [SerializeField]
    private LoginBonusTitleAnimation _title;

    [SerializeField]
    private LoginSmokeEffectContainer _smoke;

    [SerializeField]
    private GameObject _lineEffectObj;

    [SerializeField]
    private Transform _titleOutPosT;

    [SerializeField]
    private GameObject _skipButtonObj;

    private bool _isPlay = false;
    private Vector3 _titleBaseScale;
    private bool _isOpeningSkip = false;
    private Holoville.HOTween.Tweener _titleTweener = null;
    private bool _enableSkip = false;

    private Part _part;
    private float _playAfterWaitTime;

    public LoginBonusAnimationCompleteDelegate onComplete = null;

    public override void Awake()
    {
        // The prefab scale is stored before Play enlarges the title to 2, so the opening tween can
        // shrink it back to that size.
        _titleBaseScale = _title.transform.localScale;
        // as the prefab wired: the skip button
        WireTaps(new GameObject[] { _skipButtonObj }, new string[] { "OnTapSkip" });
    }

    public override void Init()
    {
        base.Init();

        _skipButtonObj.gameObject.SetActive(false);
    }

    public override void Format()
    {
        base.Format();
        _characterTalker.Release();
        _isPlay = false;
    }

    /// <summary>準備</summary>
    /// <param name="cutieData"></param>
    /// <param name="onComplete"></param>
    public void SetupWithoutImpact(Obtero.Models.Data.CutieData cutieData, LoginBonusAnimationCompleteDelegate onComplete)
    {
        // A single space is used as the line when no login_bonus line exists for this cutie.
        string serif = " ";
        Obtero.Models.Data.CutieSerifData cutieSerifData = Obtero.Models.Data.MyUserData.Instance.GetCutieSerifData("login_bonus", cutieData.id);
        if (cutieSerifData != null)
        {
            serif = cutieSerifData.serif;
        }
        _characterTalker.SetUp(cutieData.id, cutieData.name, serif);
        this.onComplete = onComplete;
    }

    /// <summary>再生開始</summary>
    public void Play()
    {
        // Calls made while already playing are ignored until Complete clears _isPlay.
        if (_isPlay)
        {
            return;
        }

        _isPlay = true;
        _title.gameObject.SetActive(false);
        _title.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        _lineEffectObj.gameObject.SetActive(false);
        _smoke.gameObject.SetActive(false);
        _characterTalker.StopSpeak();
        _characterTalker.HideMessage();

        _part = Part.None;
        _isOpeningSkip = false;
        _titleTweener = null;
        // Skip stays disabled until the opening has started the character's message.
        _enableSkip = false;
        _skipButtonObj.gameObject.SetActive(true);

        PlayOpening();
    }

    private void PlayOpening()
    {
        _part = Part.Opening;
        StartCoroutine("CoPlayOpening");
    }

    private void PlayImpact()
    {
        _playAfterWaitTime = 0.05f;
        PlayAfter();
    }

    private void PlayAfter()
    {
        // Once in the After part, a skip tap completes the animation at once.
        _enableSkip = true;
        _part = Part.After;
        StartCoroutine("CoPlayAfter");
    }

    /// <summary>実行可能なスキップ処理</summary>
    private void Skip()
    {
        // Taps are ignored when nothing is playing or when skipping is disabled, for example
        // during the 0.25-second wait after the message has finished by itself.
        if (!_isPlay || _enableSkip == false)
        {
            return;
        }

        switch (_part)
        {
            case Part.None:
                break;

            case Part.Opening:
                // Skipping the opening stops its coroutine, finishes any running title tween and
                // sets _isOpeningSkip so that the message callback does not also schedule
                // PlayImpact. The message is then shown in full and the impact starts immediately.
                StopCoroutine("CoPlayOpening");
                if (_titleTweener != null)
                {
                    _titleTweener.Complete();
                }
                _isOpeningSkip = true;

                _characterTalker.SkipSlide();
                _characterTalker.ShowMessage();

                PlayImpact();

                break;
            case Part.After:
                Complete();
                break;
        }
    }

    IEnumerator CoPlayOpening()
    {
        yield return new WaitForSeconds(0.5f);

        _title.gameObject.SetActive(true);
        _titleTweener = Holoville.HOTween.HOTween.To(_title.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localScale", _titleBaseScale).Ease(Holoville.HOTween.EaseType.EaseInCubic).OnComplete(() =>
        {
            _titleTweener = null;
            _title.Shake();
        }));

        yield return new WaitForSeconds(0.2f);

        _characterObj.SetActive(true);
        _characterTalker.PlayMessage(() => {
            if (_isOpeningSkip == false)
            {
                _enableSkip = false;

                // Invoked by name after 0.25 seconds, with skipping turned off during that wait.
                Invoke("PlayImpact", 0.25f);

            }
        }, 0.0f);
        _enableSkip = true;
    }

    IEnumerator CoPlayAfter()
    {
        _title.Play();

        yield return new WaitForSeconds(_playAfterWaitTime);

        Complete();
    }

    private void Complete()
    {
        _skipButtonObj.gameObject.SetActive(false);
        if (onComplete != null)
        {
            // onComplete is cleared after the call, so each setup fires it at most once.
            onComplete();
            onComplete = null;
        }
        _isPlay = false;
    }

    private void HideLine()
    {
        _lineEffectObj.SetActive(false);
    }

    private enum Part
    {
        None,
        Opening,
        After,
    }

    #region Event

    /// <summary>スキップボタンを押したときの処理</summary>
    private void OnTapSkip()
    {
        Skip();
    }
    #endregion

    #region Delegate

    public delegate void LoginBonusAnimationCompleteDelegate();
    #endregion
}

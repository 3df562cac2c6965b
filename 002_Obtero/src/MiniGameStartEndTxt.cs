/*
 * Shows a start or end cut-in sprite, plays its entry animation and reports completion through one
 * stored callback. StartPlay and EndPlay reset a skip counter, set up the sprite and start a
 * coroutine that waits for the animation plus half a second before calling StartEndPlaySkip.
 * StartEndHide plays the hide animation and also finishes in StartEndPlaySkip, but it leaves the
 * counter alone. The counter therefore makes the first finish after a play restore the container
 * scale and the second finish hide the sprite.
 */
using System.Collections;
using UnityEngine;

public class MiniGameStartEndTxt : Beltelio.Scene.BaseScript
{
    [SerializeField] private UISprite _startEndSprite;
    [SerializeField] private Transform _startEndSpriteContainer;
    [SerializeField] private Animation _startEndAnimation;

    public string startSpriteName { get; set; }

    /// <summary>
    /// Number of StartEndPlaySkip calls since the last StartPlay or EndPlay: 0 selects the scale
    /// restore, 1 selects hiding the sprite, and any higher count only fires the callback.
    /// </summary>
    private int _skipCount;
    private OnCompleteDelegate _onComplete;

    public delegate void OnCompleteDelegate();

    public void Setup()
    {
        startSpriteName = "cutin_battle_start";
    }

    public void StartPlay(OnCompleteDelegate onComplete)
    {
        _skipCount = 0;
        _onComplete = onComplete;

        _startEndSprite.gameObject.SetActive(true);
        _startEndSprite.spriteName = startSpriteName;
        _startEndSprite.MakePixelPerfect();
        // MakePixelPerfect sizes the sprite to its native size, and this line then doubles that
        // size.
        _startEndSprite.transform.localScale = Vector3.one * 2;
        _startEndSprite.color = Color.white;
        _startEndAnimation.Play("EventStartAnimation");

        StartCoroutine(CoStartEndPlay());
    }

    public void EndPlay(OnCompleteDelegate onComplete)
    {
        _skipCount = 0;
        _onComplete = onComplete;

        _startEndSprite.gameObject.SetActive(true);
        _startEndSprite.spriteName = "cutin_battle_end";
        _startEndSprite.MakePixelPerfect();
        _startEndSprite.transform.localScale = Vector3.one * 2;
        _startEndSprite.color = Color.white;
        _startEndAnimation.Play("EventStartAnimation");

        StartCoroutine(CoStartEndPlay());
    }

    private IEnumerator CoStartEndPlay()
    {
        // Polls once per frame until the entry animation stops, then lingers 0.5 seconds before
        // finishing on its own.
        while (_startEndAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        StartEndPlaySkip();
    }

    public void StartEndHide(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        StartCoroutine(CoStartEndHide());
    }

    private IEnumerator CoStartEndHide()
    {
        _startEndAnimation.Play("EventHideAnimation");

        while (_startEndAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        StartEndPlaySkip();
    }

    public void StartEndPlaySkip()
    {
        // Stopping coroutines here means a manual skip during the wait cancels the pending
        // automatic call, so the callback fires once per skip.
        StopAllCoroutines();
        _startEndAnimation.GetComponent<Animation>().Stop();

        // Example: StartPlay, then an automatic or manual finish, runs with count 0 and resets the
        // container scale, leaving the count at 1. StartEndHide then finishes with count 1 and
        // deactivates the sprite, leaving the count at 2.
        if (_skipCount == 0)
        {
            _startEndSpriteContainer.localScale = Vector3.one;
        }
        else if (_skipCount == 1)
        {
            _startEndSprite.gameObject.SetActive(false);
        }

        // The callback is run and then cleared, so a second finish without a new play or hide call
        // does not repeat it.
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }

        _skipCount++;
    }
}

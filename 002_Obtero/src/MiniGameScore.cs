/*
 * Shows a score number at a given position and scale. A coroutine then tweens it to a target
 * position at unit scale and hides it when the tween completes; getPoint returns the last number
 * shown.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;

public class MiniGameScore : BaseScript
{
    [SerializeField]
    private NumberImage _getScoreNumber;

    private int _getPoint;
    public int getPoint
    {
        get
        {
            return _getPoint;
        }
    }

    private Tweener _tweener;

    public override void Awake()
    {
        base.Awake();
        _getScoreNumber.gameObject.SetActive(false);
    }

    public void ScoreNumber(int num, Vector3 position, Vector3 scale)
    {
        _getPoint = num;
        _getScoreNumber.gameObject.SetActive(true);
        _getScoreNumber.SetNumber(num);
        _getScoreNumber.transform.position = position;
        _getScoreNumber.transform.localScale = scale;
    }

    public IEnumerator CoShootScoreNumber(Vector3 targetPosition, float animTime = 0.3f, EaseType type = EaseType.EaseInCubic)
    {
        _tweener = HOTween.To(_getScoreNumber.transform, animTime, new TweenParms().Prop("localScale", Vector3.one).Prop("position", targetPosition).Ease(type));

        // Polls the tween each frame, so a caller yielding on this coroutine resumes only after
        // the flight ends.
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _getScoreNumber.gameObject.SetActive(false);
    }

    public void Hide()
    {
        _getScoreNumber.gameObject.SetActive(false);
    }
}

/*
 * Shows the breaking-ball result ball. BreakingBallResultSetting stacks the good and bad ball
 * containers at one spot and hides the star effects. AnimationPlay makes one container the current
 * ball, hides the other and plays the clip named after the enum value. CoStarAnimation then swaps
 * the good ball for the star particle that matches the grade. isPlaying and GetBallTransform read
 * the current ball, so AnimationPlay must run before them. The object hides itself in Awake until
 * something activates it.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

// 矢印ラインコントローラー
public class AbilityUpBallLineController : BaseScript
{
  // インスペクター用
  private Animation _currentBallAnimation; // 変化球用アニメーション
  [SerializeField] private GameObject _ballGoodContainer; // Good用ボール
  [SerializeField] private GameObject _ballBadContainer; // Bad用ボール
  [SerializeField] private GameObject _ballGood; // ボール  
  [SerializeField] private GameObject _ballBad; // ボール
  [SerializeField] private ParticleSystem _ballStarExcellent; // エフェクト
  [SerializeField] private ParticleSystem _ballStarNice; // エフェクト
  [SerializeField] private ParticleSystem _ballStarGood; // エフェクト
  [SerializeField] private CurveTrail _trail; // 軌跡

  // 線分塗りつぶしライン
  LineRenderer _lineRenderer;

  private GameObject _currentBall; // 変化球結果のボール用ゲームオブジェクト
  private ParticleSystem _currentStar; // 変化球結果のエフェクト用ゲームオブジェクト

  public enum AnimationName {
    BreakingBallGoodBallAnimation,
    BreakingBallBadBallAnimation,
  }

  public bool isPlaying
  {
    get {
      // The cached Animation is fetched again whenever the current ball has changed since the last
      // read, so switching between good and bad never reports the old ball.
      if(_currentBallAnimation == null || _currentBallAnimation.gameObject != _currentBall) {
        _currentBallAnimation = _currentBall.GetComponent<Animation>();
      }
      return _currentBallAnimation.isPlaying;
    }
  }

  public override void Awake()
  {
    base.Awake();
    // The controller starts hidden, and a caller must activate this object before using it.
    gameObject.SetActive(false);
  }

  // スティック操作で止める演出をスタート
  public void RotationStop()
  {
  }

  // 変化球の結果用のセッティング
  public void BreakingBallResultSetting()
  {
    _ballGoodContainer.gameObject.SetActive(true);
    _ballBadContainer.gameObject.SetActive(false);
    _ballStarExcellent.gameObject.SetActive(false);
    _ballStarNice.gameObject.SetActive(false);
    _ballStarGood.gameObject.SetActive(false);
    _ballGood.gameObject.SetActive(true);
    _ballGoodContainer.transform.localPosition = new Vector3(29.0f, -107.0f, -1.0f);
    _ballGoodContainer.transform.localScale = Vector3.one * 0.7f;
    // The bad container copies the good one's position and scale, so either result appears at the
    // same spot, 0.7 scale at (29, -107, -1).
    _ballBadContainer.transform.localPosition = _ballGoodContainer.transform.localPosition;
    _ballBadContainer.transform.localScale = _ballGoodContainer.transform.localScale;
  }

  // 軌跡
  public Transform GetBallTransform()
  {
    return _currentBall.transform;
  }

  // ボール用のアニメーションを再生
  public IEnumerator CoStarAnimation(AbilityUpSceneBase.ResultType type)
  {
    _ballGood.gameObject.SetActive(false);
    // Only Excellent, Nice and Good pick a star. Any other result type keeps whichever star an
    // earlier call chose.
    if(type == AbilityUpSceneBase.ResultType.Excellent)
    {
      _currentStar = _ballStarExcellent;
    }
    else if(type == AbilityUpSceneBase.ResultType.Nice)
    {
      _currentStar = _ballStarNice;
    }
    else if(type == AbilityUpSceneBase.ResultType.Good)
    {
      _currentStar = _ballStarGood;
    }
    // The star takes the container's world position, so it bursts where the ball is even under a
    // different parent.
    _currentStar.transform.position = _ballGoodContainer.transform.position;
    _currentStar.gameObject.SetActive(true);
    // Clear before Play restarts the effect from no particles, even when the same star is reused.
    _currentStar.Clear();
    _currentStar.Play();
    // The wait uses scaled time, so it does not end while Time.timeScale is 0.
    yield return new WaitForSeconds(0.4f);
  }


  public void AnimationPlay(AnimationName animationName)
  {
    switch(animationName)
    {
    case AnimationName.BreakingBallBadBallAnimation:
      _currentBall = _ballBadContainer;
      _ballGoodContainer.gameObject.SetActive(false);
      break;
    case AnimationName.BreakingBallGoodBallAnimation:
      _currentBall = _ballGoodContainer;
      _ballBadContainer.gameObject.SetActive(false);
      break;
    }
    _currentBall.gameObject.SetActive(true);
    // Clips are looked up by the enum's name, so the container's Animation must hold clips named
    // exactly BreakingBallGoodBallAnimation or BreakingBallBadBallAnimation.
    _currentBall.GetComponent<Animation>().Play(animationName.ToString());
  }
}

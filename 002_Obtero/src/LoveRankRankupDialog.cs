/*
 * Plays the love-rank-up popup for a cutie. Setup writes the name and both rank names into each
 * label and its shadow copy, hides the arrow and the new-rank block, and resets the title's pose.
 * Show then runs a timed sequence: the popup scales in and the title animation starts, the arrow
 * drops in at 0.35 s and the new rank grows in at 0.45 s. Complete finishes any started tweens and
 * forces both parts visible.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class LoveRankRankupDialog : BaseScript
{
  [SerializeField]
  private UILabel _name;
  [SerializeField]
  private UILabel _nameShadow;
  [SerializeField]
  private UILabel _oldRank;
  [SerializeField]
  private UILabel _oldRankShadow;
  [SerializeField]
  private UILabel _newRank;
  [SerializeField]
  private UILabel _newRankShadow;
  [SerializeField]
  private NumberImage _newLevel;
  [SerializeField]
  private NumberImage _newLevelShadow;
  [SerializeField]
  private Transform _newRankContainer;
  [SerializeField]
  private Transform _arrow;
  [SerializeField]
  private Animation _title;
  
  private Tweener _tweener;
  private Tweener _tweenerArrow;
  private Tweener _tweenerNewRank;

  public void Setup(CutieData cutie, LoveRankData oldRank, LoveRankData newRank)
  {
    _name.text = _nameShadow.text = cutie.name;
    _oldRank.text = _oldRankShadow.text = oldRank.name;
    _newRank.text = _newRankShadow.text = newRank.name;
    // The new level is always shown as 1, whichever rank is reached.
    _newLevel.SetNumber(1);
    _newLevelShadow.SetNumber(1);
    
    _arrow.gameObject.SetActive(false);
    _newRankContainer.gameObject.SetActive(false);
    
    // Restores the title's start pose, because the title animation moves it during Show.
    _title.transform.localScale = Vector3.one;
    _title.transform.localPosition = new Vector3(-1f, 369f, 0f);
  }

  public void Show()
  {
    StartCoroutine(CoShow());
  }

  private IEnumerator CoShow()
  {
    // ポップアップを出す
    transform.localScale = Vector3.zero;
    _tweener = HOTween.To(transform, 0.45f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));

    // タイトル全体が移動してくる
    _title.Play("LoveRankRankupTitleAnimation");
    yield return new WaitForSeconds(0.35f);
    
    // 矢印を出現させる
    _arrow.gameObject.SetActive(true);
    Vector3 originalPosition = _arrow.localPosition;
    // The arrow starts 20 units above its rest position and falls back to it in 0.1 s.
    _arrow.localPosition = originalPosition + new Vector3(0f, 20f, 0f);
    _tweenerArrow = HOTween.To(_arrow, 0.1f, new TweenParms().Prop("localPosition", originalPosition).Ease(EaseType.EaseOutCubic));
    
    yield return new WaitForSeconds(0.1f);
    
    // 更新のあとのランク表示が出現する
    _newRankContainer.gameObject.SetActive(true);
    // Grows from 10% to full size; with the 0.45 s of waits before it, this ends about 0.85 s
    // after Show.
    _newRankContainer.localScale = new Vector3(0.1f, 0.1f, 1f);
    _tweenerNewRank = HOTween.To(_newRankContainer, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
  }
  
  public void Complete()
  {
    if (_tweener != null)
    {
      _tweener.Complete();
    }
    if (_tweenerArrow != null)
    {
      _tweenerArrow.Complete();
    }
    if (_tweenerNewRank != null)
    {
      _tweenerNewRank.Complete();
    }
    
    _arrow.gameObject.SetActive(true);
    _newRankContainer.gameObject.SetActive(true);
    _title.Play("LoveRankRankupTitleAnimation");
  }
}

/*
 * Shows the next BP reward and a bar of progress toward it, animating from the old event point
 * total to the new one across reward sections. Setup reads the event's BP sections and finds the
 * one holding the old total. It sets the old gauge to the share of that section already earned.
 * The new gauge is the share of the section holding the new total plus the number of sections
 * crossed. PlayNeedBPGaugeAnimation tweens this raw gauge; each whole number it reaches pauses the
 * tween while a coroutine moves to the next section's reward or to the completed view. SetResult
 * skips to the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero;
using Obtero.Common;
using Beltelio;

/// <summary>
/// BP報酬ゲージおよび報酬表示
/// </summary>
public class DungeonResultBPIncentiveItem : MonoBehaviour
{
  public delegate void OnComplete();

  [SerializeField]
  private ItemIcon _incentiveItem;
  [SerializeField]
  private UILabel _itemName;
  [SerializeField]
  private UISlider _needBPGauge;
  [SerializeField]
  private GameObject _gaugeThumb;
  [SerializeField]
  private GameObject _gaugeFullEffect;
  [SerializeField]
  private GameObject _incentiveRoot;
  [SerializeField]
  private GameObject _completeIncentiveRoot;

  private Obtero.Models.State.DungeonState _state;

  private int _eventId;
  private long _oldTotalUserPoint;
  private float _oldGaugeValue;
  private long _newTotalUserPoint;
  private float _newGaugeValue;
  /// <summary>
  /// Next whole-number threshold of the raw gauge; starts at 1 and rises by one for each section
  /// crossed.
  /// </summary>
  private float _maxGauge;
  private float _gaugeUpDuration;
  private List<Obtero.Models.Data.EventPointIncentiveSectionLargeData> _sectionList;
  /// <summary>
  /// Section whose reward is shown; Setup leaves it at the section holding the old total and each
  /// gauge fill advances it by one.
  /// </summary>
  private int _sectionIndex;
  private Tweener _tweener;
  private OnComplete _onComplete;

  private float _sePrevGauge;
  private float _currentGaugeValue;
  private float _seGaugeStep = 0.015f;

  private float _sePitch = SeIdExt.GetMinPitch(SeId.GaugeUp);
  private float _sePitchMax = SeIdExt.GetMaxPitch(SeId.GaugeUp);
  private float _sePitchUp = SeIdExt.GetUpPitch(SeId.GaugeUp);

  /// <summary>
  /// Set by the tween by name. Sound is judged on the raw value; the bar then gets only its
  /// fraction, unless the value reaches the threshold, which starts a section change and raises the
  /// threshold.
  /// </summary>
  public float currentGaugeValue
  {
    get { return _currentGaugeValue; }
    set
    {
      _currentGaugeValue = value;

      PlayGaugeSe();
      if (_currentGaugeValue >= _maxGauge)
      {
        // 限界値を超えたらエフェクトして、最大値を＋1して止めない
        GaugeFull();
        _maxGauge++;
      }
      else
      {
        _currentGaugeValue = _currentGaugeValue % 1;
      }

      _needBPGauge.value = _currentGaugeValue;
    }
  }
  /// <summary>
  /// 次回報酬が無いか,Gets a value indicating whether this instance is none next incentive.
  /// </summary>
  /// <value><c>true</c> if this instance is none next incentive; otherwise, <c>false</c>.</value>
  public bool isNoneNextIncentive { set; get; }

  public void Setup(int eventId, long oldTotalPoint, long newTotalPoint)
  {
    _gaugeThumb.SetActive(false);
    _gaugeFullEffect.SetActive(false);
    _eventId = eventId;
    _oldTotalUserPoint = oldTotalPoint;
    _newTotalUserPoint = newTotalPoint;
    _maxGauge = 1;

    _sectionList = MasterDataManager.GetEventPointIncentiveSections(_eventId, Obtero.Const.EventPointType.BP);

    // With no sections the method returns before any gauge is computed, leaving the reward views
    // as they are.
    if (_sectionList == null || _sectionList.Count == 0)
    {
      isNoneNextIncentive = true;
      return;
    }

    isNoneNextIncentive = false;
    _currentGaugeValue = 0;
    _sectionIndex = 0;
    Obtero.Models.Data.EventPointIncentiveSectionLargeData section = null;
    // Picks the first section whose point exceeds the old total. Example: points 100, 300, 600 and
    // an old total of 150 stop at index 1, with 50 of a 200-point span earned, so the gauge starts
    // at 0.25.
    for (_sectionIndex = 0; _sectionIndex < _sectionList.Count; ++_sectionIndex)
    {
      section = _sectionList[_sectionIndex];
      if (section.point > _oldTotalUserPoint)
      {
        SetIncentiveItem(section);
        long sectionBeforeOnePoint = 0;
        if (_sectionIndex > 0)
        {
          Obtero.Models.Data.EventPointIncentiveSectionLargeData sectionBeforeOne = _sectionList[_sectionIndex - 1];
          sectionBeforeOnePoint = sectionBeforeOne.point;
        }
        long sectionPoint = section.point - sectionBeforeOnePoint;
        long currentPoint = _oldTotalUserPoint - sectionBeforeOnePoint;
        float gauge = (float)currentPoint / (float)sectionPoint;
        _oldGaugeValue = gauge;
        _currentGaugeValue = gauge;
        _needBPGauge.value = gauge;
        break;
      }
    }

    // If no section exceeded the old total, section is left at the last entry and every reward is
    // already earned, so the completed view shows and no new gauge is set.
    if (section.point <= _oldTotalUserPoint)
    {
      _incentiveRoot.SetActive(false);
      _completeIncentiveRoot.SetActive(true);
      isNoneNextIncentive = true;
      return;
    }

    Obtero.Models.Data.EventPointIncentiveSectionLargeData nextSection = MasterDataManager.GetEventPointIncentiveSection(_eventId, Obtero.Const.EventPointType.BP, _newTotalUserPoint);

    if (nextSection == null)
    {
      // R.12.0.0 Fix Nullの場合はありえないがとりあえず
      nextSection = _sectionList[_sectionList.Count - 1];
    }

    // Continuing the example, a new total of 450 that the lookup places at index 2 gives (450 -
    // 300) / 300 = 0.5, plus 2 - 1 crossed sections, for a new gauge of 1.5.
    int nextSectionIndex = _sectionList.FindIndex(m => m.id == nextSection.id);
    long beforeOnePoint = 0;

    if (nextSectionIndex > 0)
    {
      Obtero.Models.Data.EventPointIncentiveSectionLargeData beforeOne = _sectionList[nextSectionIndex - 1];
      beforeOnePoint = beforeOne.point;
    }
    long totalSectionPoint = nextSection.point - beforeOnePoint;
    long newCurrentPoint = _newTotalUserPoint - beforeOnePoint;
    _newGaugeValue = (float)newCurrentPoint / (float)totalSectionPoint;
    _newGaugeValue += (nextSectionIndex - _sectionIndex);

    // 0.7 gauge units per second: a rise of 1.5 - 0.25 = 1.25 takes about 1.79 s.
    _gaugeUpDuration = (_newGaugeValue - _oldGaugeValue) / 0.7f;
  }

  /// <summary>
  /// Shows only the first product; if it is null, the reward and completed views keep their current
  /// state.
  /// </summary>
  private void SetIncentiveItem(Obtero.Models.Data.EventPointIncentiveSectionLargeData section)
  {
    List<Obtero.Models.Data.EventPointIncentiveSectionProductLargeData> products = section.GetProducts();
    // 報酬は1つしかないので必ずこのパターン
    Obtero.Models.Data.EventPointIncentiveSectionProductLargeData product = products[0];
    if (product != null)
    {
      _incentiveItem.SetData(product);
      _itemName.text = ProductExt.GetProductName(product);
      _incentiveRoot.SetActive(true);
      _completeIncentiveRoot.SetActive(false);
    }
  }

  /// <summary>
  /// With no next reward the callback runs at once and no tween starts; otherwise the tween drives
  /// currentGaugeValue from the old gauge left by Setup to the new gauge.
  /// </summary>
  public void PlayNeedBPGaugeAnimation(OnComplete onComplete)
  {
    if (isNoneNextIncentive)
    {
      if (onComplete != null)
      {
        onComplete();
      }
      return;
    }
    _onComplete = onComplete;
    _sePrevGauge = currentGaugeValue;
    _gaugeThumb.SetActive(true);
    _tweener = HOTween.To(this, _gaugeUpDuration, new TweenParms().Prop("currentGaugeValue", _newGaugeValue).Ease(EaseType.Linear).OnComplete(CompleteGaugeUp));
  }

  private void PlayGaugeSe()
  {
    if (currentGaugeValue > _sePrevGauge + _seGaugeStep)
    {
      _sePrevGauge = currentGaugeValue;

      SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1,
                                           EffectSESourceIndex.Index1,
                                           _sePitch);
      // 次の要素を鳴らす時はピッチ上げる.
      if (_sePitch < _sePitchMax)
      {
        _sePitch += _sePitchUp;
      }
    }
  }

  private void GaugeFull()
  {
    if (_tweener != null)
      _tweener.Pause();

    StartCoroutine("CoGaugeFull");
  }

  private IEnumerator CoGaugeFull()
  {

    _gaugeFullEffect.SetActive(true);
    _gaugeThumb.SetActive(false);
    // Advances to the next section before CheckIncentive tests whether any reward remains.
    _sectionIndex++;

    SoundManager.Instance.PlaySE(SeId.GaugeUp, 0);

    yield return new WaitForSeconds(0.5f);

    _gaugeFullEffect.SetActive(false);
    CheckIncentive();

    if (!isNoneNextIncentive)
    {
      var section = _sectionList[_sectionIndex];
      SetIncentiveItem(section);
      // Empties the bar for the next section; when no reward remains the bar is not reset.
      _needBPGauge.value = 0;
    }

    _tweener.Play();
  }

  /// <summary>
  /// Switches to the completed view once the index runs past the list or the new total reaches the
  /// last section's point. The second test means a new total covering every reward shows the
  /// completed view at the first fill, without stepping through the rewards in between.
  /// </summary>
  private void CheckIncentive()
  {
    if (_sectionList == null || _sectionList.Count == 0) return;

    var nextMaxSection = _sectionList[_sectionList.Count - 1];

    if (_sectionIndex >= _sectionList.Count ||
        nextMaxSection.point <= _newTotalUserPoint)
    {
      isNoneNextIncentive = true;
      _incentiveRoot.SetActive(false);
      _completeIncentiveRoot.SetActive(true);
    }
    else
    {
      isNoneNextIncentive = false;
      _incentiveRoot.SetActive(true);
      _completeIncentiveRoot.SetActive(false);
    }

  }

  /// <summary>
  /// 報酬状態のセット、Sets the result.
  /// </summary>
  public void SetResult()
  {
    // Shows the final bar fraction and the reward the lookup returns for the new total, kills the
    // tween so it cannot resume, and lets CheckIncentive pick the reward or completed view.
    StopCoroutine("CoGaugeFull");
    _needBPGauge.value = _newGaugeValue % 1;
    _gaugeThumb.SetActive(false);
    _gaugeFullEffect.SetActive(false);

    var nextSection = MasterDataManager.GetEventPointIncentiveSection(_eventId,
      Obtero.Const.EventPointType.BP, _newTotalUserPoint);

    if (nextSection != null)
    {
      SetIncentiveItem(nextSection);
    }

    if (_tweener != null)
    {
      _tweener.Kill();
      _tweener = null;
    }

    CheckIncentive();
  }

  /// <summary>
  /// Clears the callback after calling it so it fires at most once per animation.
  /// </summary>
  private void CompleteGaugeUp()
  {
    _gaugeThumb.SetActive(false);

    if (_onComplete != null)
    {
      _onComplete();
      _onComplete = null;
    }
  }
}

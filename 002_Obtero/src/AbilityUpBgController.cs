/*
 * Switches among the normal, straight and radiation background ColorObjects and a thunder object.
 * Switch cancels any pending hide, picks the current background and calls Reset, which zeroes the
 * transforms and schedules the others to hide. It then shows the current one at full alpha. Hiding
 * waits for end of frame, so the old background stays visible for the rest of the frame in which
 * the new one appears. Double shows straight, radiation and thunder side by side and hides only
 * the normal background.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

// AbilityUp 背景コントローラー
public class AbilityUpBgController : BaseScript
{
  public enum BgType {
    Normal,
    Radiation,
    Straight,
    Double,
  }

  // インスペクター用
  [SerializeField] private ColorObject _bgNormal; // 背景通常
  [SerializeField] private ColorObject _bgStraight; // 背景単発
  [SerializeField] private ColorObject _bgRadiation; // 背景放射
  [SerializeField] private GameObject _thunder; // 背景シアター

  private ColorObject _currentBg; // 今表示している背景
  private ColorObject _pastBg;

  public override void Awake()
  {
    base.Awake();

    // All four start hidden, and then the normal background is shown as the default view.
    _bgNormal.gameObject.SetActive(false);
    _bgRadiation.gameObject.SetActive(false);
    _bgStraight.gameObject.SetActive(false);
    _thunder.gameObject.SetActive(false);

    // 表示確認用
    if(_bgNormal != null)
    {
      _bgNormal.gameObject.SetActive(true);
    }
  }

  public void Switch(BgType type)
  {
    // This cancels any CoHide still waiting from an earlier Switch, so that coroutine cannot
    // switch off the background chosen now.
    StopAllCoroutines();
    transform.localPosition = Vector3.zero;
    switch(type)
    {
    case BgType.Normal:
      _currentBg = _bgNormal;
      Reset(false, _bgNormal);
      break;
    case BgType.Radiation:
      _currentBg = _bgRadiation;
      Reset(false, _bgRadiation);
      break;
    case BgType.Straight:
      _currentBg = _bgStraight;
      Reset(false, _bgStraight);
      break;
    case BgType.Double:
      _bgStraight.gameObject.SetActive(true);
      _bgRadiation.gameObject.SetActive(true);
      _thunder.gameObject.SetActive(true);
      // In Double, straight counts as current, so only it is forced to alpha 1 below.
      _currentBg = _bgStraight;
      // Reset runs before the Double positions are set, as it zeroes them; only the normal
      // background is hidden in this case.
      Reset(true, _currentBg);
      _bgStraight.transform.localPosition = new Vector3(-426, 0, 0);
      _bgRadiation.transform.localPosition = new Vector3(156, 0, 0);
      break;
    }
    // The current background is activated at once, while the deferred hide spares it.
    _currentBg.gameObject.SetActive(true);
    _currentBg.alpha = 1;
  }

  // 参照を保ったまま非動作にする
  private void Hide(ColorObject bgObject = null)
  {
    // The hide is deferred to a coroutine. Inactive objects keep their references and can be shown
    // again.
    StartCoroutine(CoHide(bgObject));
  }

  private IEnumerator CoHide(ColorObject bgObject)
  {
    yield return new WaitForEndOfFrame();
    // With no background given, all four objects, thunder included, are hidden.
    if(bgObject == null)
    {
      _bgNormal.gameObject.SetActive(false);
      _bgRadiation.gameObject.SetActive(false);
      _bgStraight.gameObject.SetActive(false);
      _thunder.gameObject.SetActive(false);
    }
    else
    {
      if(bgObject != _bgNormal)
      {
        _bgNormal.gameObject.SetActive(false);
      }
      if(bgObject != _bgRadiation)
      {
        _bgRadiation.gameObject.SetActive(false);
      }
      if(bgObject != _bgStraight)
      {
        _bgStraight.gameObject.SetActive(false);
      }
      // This compares the ColorObject with the thunder GameObject, which are different objects, so
      // thunder is hidden here as well.
      if(bgObject != _thunder)
      {
        _thunder.gameObject.SetActive(false);
      }
    }
  }

  private void HideDouble()
  {
    StartCoroutine(CoHideDouble());
  }

  private IEnumerator CoHideDouble()
  {
    yield return new WaitForEndOfFrame();
    // Only the normal background is hidden, which keeps straight, radiation and thunder up for
    // Double.
    _bgNormal.gameObject.SetActive(false);
  }

  /// <summary>
  /// Reset is also public. Called with its defaults, it schedules every background to hide.
  /// </summary>
  public void Reset(bool isDouble = false, ColorObject bgObject = null)
  {
    if(!isDouble)
    {
      Hide(bgObject);
    }
    else
    {
      HideDouble();
    }
    transform.localScale = Vector3.one;
    transform.localPosition = Vector3.zero;
    // The controller and all three backgrounds return to the origin at unit scale.
    transform.localRotation = Quaternion.Euler(Vector3.zero);
    _bgNormal.transform.localPosition = Vector3.zero;
    _bgNormal.transform.localScale = Vector3.one;
    _bgRadiation.transform.localPosition = Vector3.zero;
    _bgRadiation.transform.localScale = Vector3.one;
    _bgStraight.transform.localPosition = Vector3.zero;
    _bgStraight.transform.localScale = Vector3.one;
  }
}

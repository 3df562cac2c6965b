/*
 * Scrolls the ColorObject's local Y by _offsetY units per second each frame and wraps it within 0
 * to _border. Passing above the border subtracts the border. Dropping below zero moves the object
 * back up by the border, fades it in from alpha 0 to 1 over 0.3 s and turns this object to a
 * random Z angle.
 */
using System;
using Beltelio.Scene;
using UnityEngine;

// AbilityTimingGauge パーティクル.
public class AbilityTimingGaugeParticleEffect : BaseScript
{
  // インスペクタ用
  [SerializeField] private ColorObject _colorObject; // カラーオブジェクト

  // インスペクタ用
  [SerializeField] private float _offsetY; // 縦移動速度

  // インスペクタ用
  [SerializeField] private float _border; // 縦移動の境目

  // キャッシュトランスフォーム
  private Transform _cachedTransform;

  public override void Awake()
  {
    base.Awake();

    // Caches the ColorObject's transform rather than this object's, so the movement applies to the
    // child while the random rotation turns this parent.
    _cachedTransform = _colorObject.transform;
  }

  private void Update()
  {
    // Y座標を更新
    float newY = _offsetY * Time.deltaTime;
    _cachedTransform.localPosition = _cachedTransform.localPosition + new Vector3(0, newY, 0);
    if (_cachedTransform.localPosition.y > _border)
    {
      // 境界線を超えたら上に戻す
      float y = _cachedTransform.localPosition.y - _border;
      // Example: with _border 100 and y at 103, the new y is 3. X and Z are also reset to 0 here.
      _cachedTransform.localPosition = new Vector3(0, y, 0);
    }
    else if (_cachedTransform.localPosition.y < 0) {
      float y = _border -  _cachedTransform.localPosition.y;
      _cachedTransform.localPosition = new Vector3(0, y, 0);
      _colorObject.alpha = 0;
      _colorObject.ChangeAlpha(1, 0.3f);
      transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
    }
  }
}

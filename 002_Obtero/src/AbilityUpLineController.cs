/*
 * Shows or hides the radiation arrow line. Play always calls Reset first, which hides the line and
 * restores the transform to the identity. Only the Radiation type shows the line again, so
 * Straight leaves it hidden.
 */
using Beltelio.Scene;
using UnityEngine;

// 矢印ラインコントローラー
public class AbilityUpLineController : BaseScript
{
  public enum LineType {
    Straight,
    Radiation,
  }

  public enum Direction {
    Left, // 左方向
    Right, // 右方向
  }

  // インスペクター用
  [SerializeField] private GameObject _lineRadiation; // 矢印ライン(放射)

  /// <summary>
  /// ラインを表示
  /// </summary>
  /// <param name="type">直線か放射か</param>
  public void Play(LineType type = LineType.Radiation)
  {
    Reset();
    if(type == LineType.Radiation)
    {
      // A missing line object is skipped, and then nothing is shown.
      if(_lineRadiation != null)
      {
        _lineRadiation.gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// ラインを消す
  /// </summary>
  private void Hide()
  {
    if(_lineRadiation != null)
    {
      _lineRadiation.gameObject.SetActive(false);
    }
  }

  public void Stop()
  {
    Hide();
  }

  public void Reset()
  {
    Hide();
    transform.localPosition = Vector3.zero;
    transform.localScale = Vector3.one;
    transform.localRotation = Quaternion.Euler(Vector3.zero);
  }
}

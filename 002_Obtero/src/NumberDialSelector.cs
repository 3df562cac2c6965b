/*
 * Holds a value of up to five decimal digits, each shown by its own NumberImage, and lets the
 * player step any digit place up or down. The floor property builds the value from the five digit
 * fields. Setting floor clamps the value to the min and max, splits it into digits and raises
 * onValueChange. A digit setter leaves its field unchanged when its image is not assigned, and
 * InitSelector sets the bounds and the starting value.
 */
using System;
using UnityEngine;

public class NumberDialSelector : MonoBehaviour
{
  #region ### FIELDS ###
  public Action<int> onValueChange;

  // フィールド上の最低値.
  [SerializeField] private int _minNumber = 0;

  // フィールド上の最大値.
  [SerializeField] private int _maxNumber = 99999;

  // 万のNumberImage.
  [SerializeField] private NumberImage _numberImage10000;

  // 千のNumberImage.
  [SerializeField] private NumberImage _numberImage1000;

  // 百のNumberImage.
  [SerializeField] private NumberImage _numberImage100;

  // 十のNumberImage.
  [SerializeField] private NumberImage _numberImage10;

  // 一のNumberImage.
  [SerializeField] private NumberImage _numberImage1;

  // 万.
  private int _number10000;

  // 千.
  private int _number1000;

  // 百.
  private int _number100;

  // 十.
  private int _number10;

  // 一.
  private int _number1;

  #endregion

  #region ### PROPERTIES ###
  // 万.
  private int number10000 {
    get { return _number10000; }
    set {
      // With no image assigned the digit is not stored either, so floor keeps reading the old
      // digit for this place.
      if(_numberImage10000 == null)
        return;

      _number10000 = value;
      _numberImage10000.SetNumber(value);
    }
  }

  // 千.
  private int number1000 {
    get { return _number1000; }
    set {
      if(_numberImage1000 == null)
        return;

      _number1000 = value;
      _numberImage1000.SetNumber(value);
    }
  }

  // 百.
  private int number100 {
    get { return _number100; }
    set {
      if(_numberImage100 == null)
        return;

      _number100 = value;
      _numberImage100.SetNumber(value);
    }
  }

  // 十.
  private int number10 {
    get { return _number10; }
    set {
      if(_numberImage10 == null)
        return;

      _number10 = value;
      _numberImage10.SetNumber(value);
    }
  }

  // 一.
  private int number1 {
    get { return _number1; }
    set {
      if(_numberImage1 == null)
        return;

      _number1 = value;
      _numberImage1.SetNumber(value);
    }
  }

  // セレクターの現在値.
  public int floor {
    get {
      int number = (number10000 * 10000) + (number1000 * 1000) + (number100 * 100) + (number10 * 10) + number1;
      return number;
    }
    private set {
      // Out-of-range values are not applied; the value moves to the bound only when it is not
      // there yet. With max 500 and floor 480, adding 100 gives 580, so floor becomes 500; a
      // second tap changes nothing and raises no event.
      if(value > _maxNumber) {
        if(floor < _maxNumber) {
          floor = _maxNumber;
        }

        return;
      }

      if(value < _minNumber) {
        if(floor > _minNumber) {
          floor = _minNumber;
        }

        return;
      }

      // 万
      int count = value;
      // Digits come from division and remainder; for example, 12345 gives 1, 2, 3, 4 and 5.
      number10000 = count / 10000;

      // 千
      count = count % 10000;
      number1000 = count / 1000;

      // 百
      count = count % 1000;
      number100 = count / 100;

      // 十
      count = count % 100;
      number10 = count / 10;

      // 一
      number1 = count % 10;

      // 現在の値のコールバック
      if (onValueChange != null)
        onValueChange(floor);

      Debug.Log("SetNumber:" + floor);
    }
  }
  #endregion

  #region ### METHODS ###
  /// <summary>
  /// Each step guard keeps the result within 0 to 99999 before the setter applies min and max; for
  /// example, up by 10000 is refused from 90000 on.
  /// </summary>
  private void OnTapUp10000() {
    if(floor >= 90000)
      return;

    floor += 10000;
  }

  private void OnTapDown10000() {
    if(floor < 10000)
      return;

    floor -= 10000;
  }

  private void OnTapUp1000() {
    if(floor >= 99000)
      return;

    floor += 1000;
  }

  private void OnTapDown1000() {
    if(floor < 1000)
      return;

    floor -= 1000;
  }

  private void OnTapUp100() {
    if(floor >= 99900)
      return;

    floor += 100;
  }

  private void OnTapDown100() {
    if(floor < 100)
      return;

    floor -= 100;
  }

  private void OnTapUp10() {
    if(floor >= 99990)
      return;

    floor += 10;
  }

  private void OnTapDown10() {
    if(floor < 10)
      return;

    floor -= 10;
  }

  private void OnTapUp1() {
    if(floor >= 99999)
      return;

    floor++;
  }

  /// <summary>
  /// The lower guard here is 1, so a one-step down stops at 1 even when min is 0.
  /// </summary>
  private void OnTapDown1() {
    if(floor <= 1)
      return;

    floor--;
  }

  // 初期化.
  public void InitSelector(int initNumber = 1, int maxNumber = 99999, int minNumber = 0) {
    // Min is clamped into 0 to max, then max into min to 99999, then the start value into that
    // range. For example, InitSelector(0, 300, 1) yields min 1, max 300 and floor 1, and the floor
    // assignment raises onValueChange.
    _minNumber = Mathf.Clamp(minNumber, 0, maxNumber);
    _maxNumber = Mathf.Clamp(maxNumber, _minNumber, 99999);
    floor = Mathf.Clamp(initNumber, _minNumber, _maxNumber);
  }
  #endregion
}

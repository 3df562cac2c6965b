/*
 * One tappable number cell of a floor selector. It shows a number, toggles a selection frame, and
 * reports the index given in SetUp back to its owner when tapped.
 */
using UnityEngine;

public class FloorSelectorNumber : MonoBehaviour
{
  public delegate void OnTapNumber(int index);

  [SerializeField]
  private NumberImage _number;

  [SerializeField]
  private GameObject _selectedFrame;

  private int _index;

  private OnTapNumber _onTapNumber;

  public int index
  {
    get
    {
      return this._index;
    }
  }

  private void Awake()
  {
    // as the prefab wired: a tap on the number selects it
    UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTap";
  }

  public void SetUp(int index, OnTapNumber onTapNumber)
  {
    this._index = index;
    this._onTapNumber = onTapNumber;
  }

  public void SetNumber(int number)
  {
    this._number.SetNumber(number);
  }

  public void SetSelectedFrameActive(bool isActive)
  {
    this._selectedFrame.SetActive(isActive);
  }

  /// <summary>
  /// Before SetUp no callback is set, so taps are ignored.
  /// </summary>
  private void OnTap()
  {
    if (this._onTapNumber != null)
    {
      this._onTapNumber(this._index);
    }
  }
}

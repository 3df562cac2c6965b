/*
 * A tappable two-state switch that shows one of two child objects for on or off, reports taps
 * through a delegate and reports value changes through onValueChange.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OnAndOffSwitch : MonoBehaviour
{
    public delegate void OnTapDelegate();
    public Action<bool> onValueChange;

    private OnTapDelegate _onTapDelegate;

    [SerializeField]
    GameObject _gameObjectOn;
    [SerializeField]
    GameObject _gameObjectOff;

    [SerializeField]
    bool _isOn;

    bool _canChangeValue = true;

    public bool isOn
    {
        get
        {
            return _isOn;
        }
        // Every assignment, InitState included, swaps the visible object and fires onValueChange,
        // even when the value is unchanged.
        private set
        {
            _isOn = value;
            _gameObjectOn.SetActive(_isOn);
            _gameObjectOff.SetActive(!_isOn);
            if (onValueChange != null)
            {
                onValueChange(isOn);
            }
        }
    }

    public bool canChangeValue
    {
        set
        {
            _canChangeValue = value;
        }
    }

    public OnTapDelegate onTapDelegate
    {
        set
        {
            _onTapDelegate = value;
        }
    }


    public void OnClick()
    {
        // The tap delegate runs even when canChangeValue is false, so taps are still reported
        // while the value stays locked.
        if (_onTapDelegate != null)
        {
            _onTapDelegate();
        }

        if (_canChangeValue)
        {
            isOn = !isOn;
        }
    }

    public void InitState(bool initOn)
    {
        isOn = initOn;
    }
}

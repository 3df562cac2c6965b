/*
 * Shared behaviour for dialog windows. InitWithParam swaps each caller button callback for an
 * internal handler, and that handler records which button was pressed and closes the window.
 * Format fires any delayed button callback and then onCloseComplete before clearing all state.
 * TryClose lets a generic close request press whichever button looks like a close or cancel
 * button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogWindowBase : WindowSceneRoot
{
    DialogWindowParamsBase _sceneParams;
    /// <summary>
    /// -1 means no button has been pressed yet; 1 or 2 names the button, which Format reads when
    /// button events are delayed.
    /// </summary>
    int _buttonSelected;

    Action _onButton1Clicked;
    Action _onButton2Clicked;

    protected List<Button.ButtonParams> _buttonParams = new List<Button.ButtonParams>();

    public override void InitWithParam(object sceneParams)
    {
        _sceneParams = (DialogWindowParamsBase)sceneParams;
        if (_sceneParams == null)
        {
            return;
        }

        // The caller's ButtonParams object is modified in place: its onClicked is kept aside and
        // replaced by the internal handler. Without button1, a default button with no sprite name
        // is added, so the list always holds a button 1.
        if (_sceneParams.buttonParams1 != null )
        {
            _onButton1Clicked = _sceneParams.buttonParams1.onClicked;
            _sceneParams.buttonParams1.onClicked = OnButton1Click;
            _buttonParams.Add(_sceneParams.buttonParams1);
        } else {
            _buttonParams.Add(new Button.ButtonParams(null, OnButton1Click, SeId.Button));
        }

        if (_sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = _sceneParams.buttonParams2.onClicked;
            _sceneParams.buttonParams2.onClicked = OnButton2Click;
            _buttonParams.Add(_sceneParams.buttonParams2);
        }

        _buttonSelected = -1;
    }

    static public bool existsActive
    {
        get { return Beltelio.Singleton<SceneManager>.Instance.IsActive<DialogWindow>(); }
    }

    void OnButton1Click()
    {
        _buttonSelected = 1;
        // Without isDelayButtonEvent the caller's callback runs before Close; with it, the
        // callback waits for Format.
        if (_sceneParams != null && !_sceneParams.isDelayButtonEvent && _onButton1Clicked != null)
        {
            _onButton1Clicked();
        }
        Close();
    }

    void OnButton2Click()
    {
        _buttonSelected = 2;
        if (_sceneParams != null && !_sceneParams.isDelayButtonEvent && _onButton2Clicked != null)
        {
            _onButton2Clicked();
        }
        Close();
    }

    public override void Format()
    {
        // The selected button's callback runs before onCloseComplete. Both references are dropped
        // afterwards, so a second Format fires neither.
        if (_sceneParams != null && _sceneParams.isDelayButtonEvent)
        {
            if (_buttonSelected == 1)
            {
                if (_onButton1Clicked != null)
                {
                    _onButton1Clicked();
                }
            }
            else if (_buttonSelected == 2)
            {
                if (_onButton2Clicked != null)
                {
                    _onButton2Clicked();
                }
            }
        }

        if (_sceneParams != null)
        {
            if (_sceneParams.onCloseComplete != null)
            {
                _sceneParams.onCloseComplete();
            }
        }
        _sceneParams = null;
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        _buttonParams.Clear();

        base.Format();
    }

    public override bool TryClose()
    {
        if (_sceneParams == null)
        {
            return false;
        }

        // A button 1 whose sprite name starts with a close, cancel, no or back prefix is pressed.
        // Button 2 only counts with the close prefix, and otherwise the request is refused with
        // false.
        if (_sceneParams.buttonParams1 != null && _sceneParams.buttonParams1.spriteName != null)
        {
            if (_sceneParams.buttonParams1.spriteName.StartsWith("btn_txt_close") ||
                _sceneParams.buttonParams1.spriteName.StartsWith("btn_txt_cancel") ||
                _sceneParams.buttonParams1.spriteName.StartsWith("btn_txt_no") ||
                _sceneParams.buttonParams1.spriteName.StartsWith("btn_txt_back"))
            {
                OnButton1Click();
                return true;
            }
        }

        if (_sceneParams.buttonParams2 != null && _sceneParams.buttonParams2.spriteName != null)
        {
            if (_sceneParams.buttonParams2.spriteName.StartsWith("btn_txt_close"))
            {
                OnButton2Click();
                return true;
            }
        }

        return false;
    }
}

/*
 * Standard dialog window. Open packs title, body, up to two buttons, close callback, delay flag,
 * note and colour into DialogWindowParams and asks the SceneManager singleton to add a
 * DialogWindow scene with them. InitWithParam lets the base wrap the button callbacks, then hands
 * the resulting button list and texts to the Dialog component.
 */
using UnityEngine;
using System;

public class DialogWindow : DialogWindowBase
{
    Action _onButton1Clicked;
    Action _onButton2Clicked;
    
    [SerializeField]
    Dialog _dialog;
    public Dialog dialog { get { return _dialog; } }

    public override void InitWithParam(object sceneParams)
    {
        base.InitWithParam(sceneParams);
        DialogWindowParams _sceneParams = (DialogWindowParams)sceneParams;

        // _buttonParams is filled by the base call above, so the base must run first.
        _dialog.SetUp(_sceneParams.title, _sceneParams.body, _buttonParams, _sceneParams.note, _sceneParams.colorType);
    }

    static public void Open(string title, string body, Button.ButtonParams buttonParams1 = null, Button.ButtonParams buttonParams2 = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null
        , bool isDelayButtonEvent = false, string note = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        var param = new DialogWindowParams();
        param.title = title;
        param.body = body;
        param.buttonParams1 = buttonParams1;
        param.buttonParams2 = buttonParams2;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = isDelayButtonEvent;
        param.note = note;
        param.colorType = colorType;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<DialogWindow>(null, param);
    }
}

/*
 * Dialog variant built on DialogXML. Open fills DialogXMLWindowParams, which has no note, and adds
 * the scene through the SceneManager singleton. InitWithParam lets the base wrap the buttons, then
 * passes the texts, wrapped buttons, colour, the OpenLink handler and a callback that closes this
 * window to DialogXML.
 */
using UnityEngine;

public class DialogXMLWindow : DialogWindowBase
{
    [SerializeField]
    DialogXML _dialogXML;

    public override void InitWithParam(object sceneParams)
    {
        base.InitWithParam(sceneParams);
        DialogXMLWindowParams _sceneParams = (DialogXMLWindowParams)sceneParams;

        _dialogXML.SetUp(_sceneParams.title, _sceneParams.body, _buttonParams, OpenLink, delegate() { Close(); }, _sceneParams.colorType);

    }

    static public void Open(string title, string body, Button.ButtonParams buttonParams1 = null, Button.ButtonParams buttonParams2 = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null
        , bool isDelayButtonEvent = false, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        var param = new DialogXMLWindowParams();
        param.title = title;
        param.body = body;
        param.buttonParams1 = buttonParams1;
        param.buttonParams2 = buttonParams2;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = isDelayButtonEvent;
        param.colorType = colorType;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<DialogXMLWindow>(null, param);
    }
}

/*
 * Fills a dialog whose body an XMLTextPanel builds. SetUp stores the title, buttons, color type
 * and close callback, then asks the panel to build the body and report back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogXML : DialogBase
{
    public delegate void CloseDelegate();
    public delegate void CreateXMLCallBack( bool isSuccess );

    CloseDelegate _close;

    string _title;
    List<Button.ButtonParams> _buttonParamsList;
    SpriteNameUtil.ColorType _colorType;
    [SerializeField]
    XMLTextPanel _xmlTextPanel;

    public void SetUp(string title, string body, List<Button.ButtonParams> buttonParamsList, XMLBody.OnClickedLinkItem openLink, CloseDelegate close, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        _title = title;
        _buttonParamsList = buttonParamsList;
        _colorType = colorType;
        _close = close;

        _xmlTextPanel.CreateXmlPanel(body, openLink, CreateXMLPanelSuccess);

    }
    public void CreateXMLPanelSuccess(bool isSuccess)
    {
        // Success applies the stored title and buttons through the base SetUp; failure calls the
        // stored close callback instead.
        if (isSuccess == true)
        {
            SetUp(_title, _buttonParamsList, _colorType);
        }
        else
        {
            _close();
        }
    }
}

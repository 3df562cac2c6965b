/*
 * Lets the player type a serial campaign code and send it. The send button's tap reaches
 * OnClickSendSerialCodeButton by message name. That method rejects an empty code with a dialog and
 * otherwise passes the code to the serial service; on success a dialog opens whose close button
 * clears the input. The input's select, deselect and submit events switch the label between the
 * placeholder and typed-text font sizes.
 */
using UnityEngine;

public class CommonSerialCampaignCodeScene : SceneRoot
{
    [SerializeField]
    private UIInputCustom _serialCodeInput;

    [SerializeField]
    private BitmapFontLabelSupporter _inputLabel;

    /// <summary>
    /// Pixel size for the label while the input is empty and shows its placeholder; 30 is used once
    /// text is being typed.
    /// </summary>
    private const int _placeHolderFontSize = 24;
    private const int _inputTextFontSize = 30;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file wired the send button's tap.
        GameObject sendButton = new GameObject("_sendButton"); sendButton.transform.parent = transform;
        // UIButtonMessage calls the method by its name string, so renaming
        // OnClickSendSerialCodeButton breaks the tap without any compile error.
        UIButtonMessage m = sendButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickSendSerialCodeButton";
        base.Awake();
    }

    public override void Init()
    {
        base.Init();

        EventDelegate.Add(_serialCodeInput.onSelect, OnSelectInputText);
        EventDelegate.Add(_serialCodeInput.onDeselect, OnDeselectInputText);
        EventDelegate.Add(_serialCodeInput.onSubmit, OnSubmitInputText);
    }

    private void OnClickSendSerialCodeButton()
    {
        // Null or empty input never reaches the service; the error dialog is shown instead.
        if (string.IsNullOrEmpty(_serialCodeInput.value))
        {
            DialogWindow.Open(Localization.instance.Get("error_title"),
                Localization.instance.Get("common_serial_campaign_error_message"));
            return;
        }

        // Errors come back as metadata and go to the shared system message handler, and the typed
        // code is left in place.
        Obtero.Service.CommonSerialCampaignServiceGenerated.New().UseSerial(_serialCodeInput.value,
                                                                    () =>
                                                                    {
                                                                        DialogWindow.Open(
                                                                            Localization.instance.Get("common_serial_campaign_code_input_success_title"),
                                                                            Localization.instance.Get("common_serial_campaign_code_input_success_body"),
                                                                            new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => { _serialCodeInput.value = string.Empty; }));
                                                                    },
                                                                    metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
    }

    private void OnSelectInputText()
    {
        _inputLabel.SetPixel(_inputTextFontSize);
    }

    private void OnDeselectInputText()
    {
        // Leaving a field that still holds text keeps the larger size, so the typed code is not
        // shrunk.
        if (_serialCodeInput.value == string.Empty)
        {
            _inputLabel.SetPixel(_placeHolderFontSize);
        }
    }

    private void OnSubmitInputText()
    {
        // Unlike deselect, submit sets the size in both cases: empty gives 24, any text gives 30.
        if (_serialCodeInput.value == string.Empty)
        {
            _inputLabel.SetPixel(_placeHolderFontSize);
        }
        else
        {
            _inputLabel.SetPixel(_inputTextFontSize);
        }
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_common_serial_campaign_input");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }
}

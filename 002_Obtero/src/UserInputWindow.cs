/*
 * Shows a dialog with an optional caption and a text field, where one of two buttons is the submit
 * button and is enabled only while the input validator reports the text valid. Open builds the
 * parameter object and adds the scene. InitWithParam wraps each button's handler: the caller's
 * original handler runs first, then the chosen button forwards the field text to onSubmitText.
 * SetUp fills the field and picks which dialog button to gate, and each input change re-checks
 * validity. A static flag, set only by Open_Feature, lets the Escape key close the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserInputWindow : DialogWindow
{
    public delegate void OnSubmitText(string text);

    public class UserInputWindowParam :
    DialogWindowParams
    {
        public string caption;
        public int characterLimit;
        /// <summary>
        /// Chooses the button that submits the text, and the dialog button whose enabled state
        /// follows validity.
        /// </summary>
        public SubmitButton submitButton;
        public OnSubmitText onSubmitText;
    }

    public enum SubmitButton
    {
        Button1,
        Button2
    }

    [SerializeField]
    private GameObject _captionRoot;

    [SerializeField]
    private UILabel _captionLabel;

    [SerializeField]
    private UIInput _userInput;

    [SerializeField]
    private InputValidator _userInputValidator;
    [SerializeField]
    private UITable _contentTable;

    Button _submitButtonByInput;
    InputValidator _inputValidator;
    UserInputWindowParam _windowParam;

    /// <summary>
    /// Caller handlers are saved from the button params before this window overwrites them with its
    /// own wrappers.
    /// </summary>
    System.Action onButton1Click;
    System.Action onButton2Click;

    public static void Open(string title, string caption, string initText, string note, int characterLimit,
                            OnSubmitText onSubmitText = null, Button.ButtonParams buttonParams1 = null,
                            Button.ButtonParams buttonParams2 = null, SubmitButton submitButton = SubmitButton.Button1, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null)
    {
        // Persist window shild to pevent display shield when to close of this window
        ShieldManager.Instance.PersistWindowShield();

        UserInputWindowParam param = new UserInputWindowParam();
        param.title = title;
        param.caption = caption;
        param.body = initText;
        param.note = note;
        param.characterLimit = characterLimit;
        param.buttonParams1 = buttonParams1;
        param.buttonParams2 = buttonParams2;
        param.submitButton = submitButton;
        param.onSubmitText = onSubmitText;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = false;

        // The flag is reset after the scene is added. A plain Open therefore never enables Escape
        // closing, even if an earlier Open_Feature set it.
        SceneManager.Instance.AddScene<UserInputWindow>(null, param, false);

        isEquip = false;
    }

    /// <summary>
    /// Static, so one value is shared by all instances. Update reads it every frame.
    /// </summary>
    static bool isEquip = false;
    public static void Open_Feature(string title, string caption, string initText, string note, int characterLimit,
                        OnSubmitText onSubmitText = null, Button.ButtonParams buttonParams1 = null,
                        Button.ButtonParams buttonParams2 = null, SubmitButton submitButton = SubmitButton.Button1, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null)
    {
        // Open resets the flag to false, so the flag has to be set after Open returns.
        UserInputWindow.Open(title, caption, initText, note, characterLimit, onSubmitText, buttonParams1, buttonParams2, submitButton, onCloseComplete);
        isEquip = true;
    }

    public override void Init()
    {
        base.Init();

        _windowParam = null;
        onButton1Click = null;
        onButton2Click = null;
        _inputValidator = _userInput.GetComponent<InputValidator>();

        // Init adds this handler and Format removes it, so the two calls stay paired across reuse
        // of the window.
        EventDelegate.Add(_userInput.onChange, OnChangeInputName);
    }

    public override void InitWithParam(object sceneParam)
    {
        _windowParam = sceneParam as UserInputWindowParam;
        if (_windowParam != null)
        {
            if (_windowParam.buttonParams1 != null)
            {
                // The original handler is kept and called from the wrapper, so caller behavior is
                // preserved alongside submission. The swap happens before base.InitWithParam, so
                // the base receives params that already carry the wrappers.
                onButton1Click = _windowParam.buttonParams1.onClicked;
                _windowParam.buttonParams1.onClicked = OnButton1Click;
            }
            if (_windowParam.buttonParams2 != null)
            {
                onButton2Click = _windowParam.buttonParams2.onClicked;
                _windowParam.buttonParams2.onClicked = OnButton2Click;
            }
            // The caption area is hidden when the caption is null or empty.
            _captionRoot.SetActive(!string.IsNullOrEmpty(_windowParam.caption));
            _captionLabel.text = _windowParam.caption;
            base.InitWithParam(sceneParam);
            SetUp();
        }
        else
        {
            // Without a usable param, no button is wrapped and SetUp is skipped, so no submit
            // button is tracked or gated.
            base.InitWithParam(sceneParam);
        }
    }

    private void OnButton1Click()
    {
        if (onButton1Click != null)
        {
            onButton1Click();
        }

        // The caller's handler runs before the text is submitted.
        if (_windowParam != null && _windowParam.submitButton == SubmitButton.Button1)
        {
            SubmitText();
        }
    }

    private void OnButton2Click()
    {
        if (onButton2Click != null)
        {
            onButton2Click();
        }

        if (_windowParam != null && _windowParam.submitButton == SubmitButton.Button2)
        {
            SubmitText();
        }
    }

    private void SubmitText()
    {
        if (_windowParam != null &&
            _windowParam.onSubmitText != null)
        {
            _windowParam.onSubmitText(_userInput.value);
        }
    }

    private void SetUp()
    {
        _userInput.value            = _windowParam.body;
        _userInput.defaultText      = string.Empty;
        // The character limit reaches only the serialized validator, as its maxWidth. The field
        // gets no character cap here.
        _userInputValidator.maxWidth= _windowParam.characterLimit;

        switch (_windowParam.submitButton)
        {
            case SubmitButton.Button1:
                // Indices 0 and 1 stand for buttonParams1 and buttonParams2. This assumes the
                // dialog holds a button at the chosen index.
                _submitButtonByInput = dialog.buttons[0];
                break;

            case SubmitButton.Button2:
                _submitButtonByInput = dialog.buttons[1];
                break;
        }

        // Applies the initial text's validity to the submit button at once.
        OnChangeInputName();
    }

    public override void Format()
    {
        EventDelegate.Remove(_userInput.onChange, OnChangeInputName);

        base.Format();
    }

    protected virtual void OnChangeInputName()
    {
        // Repositions on every change, keeping the table layout in step with the field.
        _contentTable.Reposition();

        if (_submitButtonByInput != null)
        {
            _submitButtonByInput.IsEnabled = _inputValidator.isValid;
        }
    }

    void Update()
    {
        if (isEquip)
        {
            // Only a window opened through Open_Feature responds to Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }
}

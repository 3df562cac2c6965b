/*
 * Shows a modal dialog with a length-capped text field, a live remaining-character count and
 * optional close and submit buttons, and passes the entered text to a caller callback. The static
 * Open packs its arguments into a parameter object and adds the window as a scene. The scene
 * lifecycle then runs Awake, Init and InitWithParam, and Format on teardown. Awake attaches the
 * validator that Init looks up, and InitWithParam wires the buttons and fills the field. Every
 * input change re-runs OnChangeInput, which gates the submit button on the validator and refreshes
 * the counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInputLimitWindow : WindowSceneRoot
{
    public delegate void OnSubmitText(string text);

    public class UserInputWindowParam : DialogWindowParams
    {
        public string caption;
        public int characterLimit;
        public OnSubmitText onSubmitText;

        /// <summary>
        /// Submit maps onto the second button slot and close onto the first, so both can be handed
        /// to the base dialog parameters without extra fields.
        /// </summary>
        public Button.ButtonParams submitButtonParams
        {
            set { buttonParams1 = value; }
            get { return buttonParams1; }
        }
        public Button.ButtonParams closeButtonParams
        {
            set { buttonParams2 = value; }
            get { return buttonParams2; }
        }
    }

    const string _txtColorName = "dialog_txt";

    [SerializeField]
    private Dialog _dialog;
    [SerializeField]
    private UIInput _input;
    [SerializeField]
    private UILabel _inputRemaining;
    [SerializeField]
    private UITable _contentTable;

    Button _submitButtonByInput;
    InputValidator _inputValidator;

    UserInputWindowParam _windowParam;
    /// <summary>
    /// Nothing is shown here. The window appears once the scene manager creates it and passes this
    /// param to InitWithParam.
    /// </summary>
    public static void Open(string title, string initText, int characterLimit, string note = null,
                            Button.ButtonParams closeButtonParams = null, Button.ButtonParams submitButtonParams = null,
                            OnSubmitText onSubmitText = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null,
                            SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        ShieldManager.Instance.PersistWindowShield();

        UserInputWindowParam param = new UserInputWindowParam();
        param.title = title;
        param.body = initText;
        param.note = note;
        param.characterLimit = characterLimit;
        param.submitButtonParams = submitButtonParams;
        param.closeButtonParams = closeButtonParams;
        param.onSubmitText = onSubmitText;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = false;
        param.colorType = colorType;

        SceneManager.Instance.AddScene<UserInputLimitWindow>(null, param, false);
    }

    public static void CloseWindow()
    {
        // Does nothing when no window of this type is the active scene.
        UserInputLimitWindow window = SceneManager.Instance.GetActiveScene<UserInputLimitWindow>();
        if (window != null)
        {
            window.Close();
        }
    }

    public override void Awake()
    {
        // The window's input carried an InputValidator, as the scene file held it.
        _input.gameObject.AddComponent<InputValidator>();
        // The validator is added before base.Awake and before Init, which fetches it with
        // GetComponent, so that lookup finds it.
        base.Awake();
    }

    public override void Init()
    {
        base.Init();

        // With the param cleared, OnChangeInput must not run until InitWithParam stores a new one,
        // because it reads the character limit from it.
        _windowParam = null;
        _inputValidator = _input.GetComponent<InputValidator>();

        EventDelegate.Add(_input.onChange, OnChangeInput);
    }

    public override void Format()
    {
        // Detaching first keeps OnChangeInput from firing against the param that is nulled below.
        EventDelegate.Remove(_input.onChange, OnChangeInput);

        if (_windowParam != null &&
            _windowParam.onCloseComplete != null)
        {
            // The caller's completion callback runs from teardown, so it fires whichever way the
            // window was closed.
            _windowParam.onCloseComplete();
        }

        _submitButtonByInput = null;
        _inputValidator = null;

        _windowParam = null;

        base.Format();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // The param must be a UserInputWindowParam, because every step below reads it.
        _windowParam = sceneParam as UserInputWindowParam;

        List<Button.ButtonParams> buttonParams = new List<Button.ButtonParams>();

        if (_windowParam.closeButtonParams != null)
        {
            // The caller's onClicked is replaced, not chained. Close just closes, and submit only
            // forwards the text, which leaves the window open.
            _windowParam.closeButtonParams.onClicked = OnCloseButtonClick;
            buttonParams.Add(_windowParam.closeButtonParams);
        }

        if (_windowParam.submitButtonParams != null)
        {
            _windowParam.submitButtonParams.onClicked = OnSubmitButtonClick;
            // Submit is added after close, so it is the last entry in the list given to the
            // dialog.
            buttonParams.Add(_windowParam.submitButtonParams);
        }

        string colorSuffix = SpriteNameUtil.GetColorSuffix(_windowParam.colorType);

        // The color key joins the base name with the color type's suffix, and that one color is
        // used for both the counter and the typed text.
        Color color = ColorSelector.GetColorByName(_txtColorName + colorSuffix);
        _inputRemaining.color = color;
        _input.activeTextColor = color;

        // Init input field
        _input.value = _windowParam.body;
        _input.defaultText = string.Empty;
        _input.characterLimit = _windowParam.characterLimit;

        // The same limit feeds the validator's maxWidth, and the validator's isValid later gates
        // the submit button.
        _inputValidator.maxWidth = _windowParam.characterLimit;

        // Init soft key
        OnChangeInput();

        // Init dialog parameters
        _dialog.SetUp(_windowParam.title, _windowParam.body, buttonParams, _windowParam.note, _windowParam.colorType);
        // Repositions the table after the dialog text is set, so the layout matches the new
        // content.
        _contentTable.Reposition();

        if (_windowParam.submitButtonParams != null)
        {
            // Relies on submit being added last, so index Count - 1 is the submit button. The
            // second OnChangeInput call then applies validity now that the button is known. The
            // first call could only refresh the counter.
            _submitButtonByInput = _dialog.buttons[_dialog.buttons.Count - 1];
            OnChangeInput();
        }
    }

    private void OnSubmitButtonClick()
    {
        if (_windowParam != null &&
                _windowParam.onSubmitText != null)
        {
            _windowParam.onSubmitText(_input.value);
        }
    }

    private void OnCloseButtonClick()
    {
        Close();
    }

    private void OnChangeInput()
    {
        if (_submitButtonByInput != null)
        {
            _submitButtonByInput.IsEnabled = _inputValidator.isValid;
        }

        // Example: with a limit of 20 and the text "hello", 20 - 5 gives 15. The value is not
        // clamped, so a longer initial text shows a negative count.
        int charactersRemaining = _windowParam.characterLimit - _input.value.Length;
        _inputRemaining.text = string.Format(Localization.instance.Get("syllable_remaining_label"), charactersRemaining);
    }

    public override bool TryClose()
    {
        // A close request shuts the window directly only when a close button was configured.
        // Otherwise the base decides.
        if (_windowParam != null && _windowParam.closeButtonParams != null)
        {
            Close();
            return true;
        }

        return base.TryClose();
    }
}

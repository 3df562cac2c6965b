/*
 * Shows a dialog whose text input has a character limit. Open packs its arguments into a
 * UserInputWindowParam and adds the window scene, and InitWithParam applies them to the input,
 * validator, colours and dialog buttons. Each edit reruns OnChangeInput, which enables the submit
 * button from the validator's result and shows how many characters remain. Update keeps the scroll
 * view at the bottom while typing changes the bar size. Format removes the listeners added in
 * Init, restores the return-key flag and calls the caller's onCloseComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInputLimitMultilineWindow : WindowSceneRoot
{
    public class UserInputWindowParam : DialogWindowParams
    {
        /// <summary>
        /// Submit maps to buttonParams2 and close to buttonParams1. InitWithParam adds close before
        /// submit, so the submit button, when present, is the dialog's last button.
        /// </summary>
        public Button.ButtonParams submitButtonParams { get { return buttonParams2; } set { buttonParams2 = value; } }

        public Button.ButtonParams closeButtonParams { get { return buttonParams1; } set { buttonParams1 = value; } }

        public string caption;
        /// <summary>
        /// Becomes the validator's maxWidth and also drives the remaining-count label.
        /// </summary>
        public int characterLimit;
        /// <summary>
        /// When true, the input is multiline, the validator accepts returns, and the return key is
        /// not treated as done.
        /// </summary>
        public bool useRetern;
        public OnSubmitText onSubmitText;
    }

    public delegate void OnSubmitText(string text);

    public static void Open(string title, string initText, int characterLimit, string note = null, bool useRetern = false,
        Button.ButtonParams closeButtonParams = null, Button.ButtonParams submitButtonParams = null, OnSubmitText onSubmitText = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null,
        SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {

        // The window shield is persisted before the scene is added.
        Beltelio.Singleton<ShieldManager>.Instance.PersistWindowShield();

        UserInputWindowParam param = new UserInputWindowParam();
        param.title = title;
        param.body = initText;
        param.note = note;
        param.characterLimit = characterLimit;
        param.useRetern = useRetern;
        param.submitButtonParams = submitButtonParams;
        param.closeButtonParams = closeButtonParams;
        param.onSubmitText = onSubmitText;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = false;
        param.colorType = colorType;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<UserInputLimitMultilineWindow>(null, param);
    }

    public static void CloseWindow()
    {
        // Does nothing when no such window is active.
        UserInputLimitMultilineWindow window = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<UserInputLimitMultilineWindow>();
        if (window != null)
        {
            window.Close();
        }
    }

    const string _scrollBarSpriteName = "slidebar_img";
    const string _txtColorName = "dialog_txt";

    [SerializeField]
    Dialog _dialog;
    [SerializeField]
    UIInput _input;
    [SerializeField]
    UILabel _inputRemaining;
    [SerializeField]
    UIScrollView _inputScrollView;
    [SerializeField]
    UITable _contentTable;
    [SerializeField]
    GameObject _openInputCollider;
    [SerializeField]
    GameObject _closeInputCollider;

    Button _submitButtonByInput;
    InputValidator _inputValidator;

    UserInputWindowParam _windowParam;
    /// <summary>
    /// SetupInputScrollView resets this to 1 on each open, and Update compares the live bar size
    /// against it.
    /// </summary>
    float _lastScrollBarSize = 1.0f; // UIScrollViewの反映タイミングにバラつきがあるので毎回チェックする

    public override void Awake()
    {
        // The window's input carried an InputValidator, as the scene file held it.
        _input.gameObject.AddComponent<InputValidator>();
        // The scene file pointed the input's scroll view at its scroll bar, whose foreground is a sprite.
        _inputScrollView.verticalScrollBar = NGUITools.AddChild<UIScrollBar>(_inputScrollView.gameObject);
        _inputScrollView.verticalScrollBar.foregroundWidget = NGUITools.AddChild<UISprite>(_inputScrollView.verticalScrollBar.gameObject);
        // The validator and scroll bar exist before base.Awake, so the GetComponent call in Init
        // and the foreground sprite lookup in InitWithParam find them.
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
        _windowParam = null;
        _inputValidator = _input.GetComponent<InputValidator>();
        // Format removes each listener added here. Submit and cancel both route to OnCloseInput.
        EventDelegate.Add(_input.onChange, OnChangeInput);
        EventDelegate.Add(_input.onSubmit, OnCloseInput);
        EventDelegate.Add(_input.onCancel, OnCloseInput);
        _openInputCollider.SetActive(true);
        _closeInputCollider.SetActive(false);
    }

    public override void Format()
    {
		// Puts the return-key flag and single-line mode back. onCloseComplete runs before
		// _windowParam is cleared.
		KeyboardReturnKeyHacker.returnKeyDone = true;
        _input.multiline = false;
        EventDelegate.Remove(_input.onChange, OnChangeInput);
        EventDelegate.Remove(_input.onSubmit, OnCloseInput);
        EventDelegate.Remove(_input.onCancel, OnCloseInput);
        if (_windowParam != null && _windowParam.onCloseComplete != null)
            _windowParam.onCloseComplete();
        _submitButtonByInput = null;
        _inputValidator = null;
        _windowParam = null;
        base.Format();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // sceneParam must be a UserInputWindowParam; any other value leaves _windowParam null, and
        // the next line then throws NullReferenceException.
        _windowParam = sceneParam as UserInputWindowParam;
        KeyboardReturnKeyHacker.returnKeyDone = !_windowParam.useRetern;
        _input.multiline = _windowParam.useRetern;
        _inputValidator.useReturn = _windowParam.useRetern;

        var buttons = new List<Button.ButtonParams>();
        if (_windowParam.closeButtonParams != null)
        {
            // The caller's onClicked is overwritten, so clicks on close and submit reach this
            // window's handlers instead.
            _windowParam.closeButtonParams.onClicked = OnCloseButtonClick;
            buttons.Add(_windowParam.closeButtonParams);
        }
        if (_windowParam.submitButtonParams != null)
        {
            _windowParam.submitButtonParams.onClicked = OnSubmitButtonClick;
            buttons.Add(_windowParam.submitButtonParams);
        }

        // カラーチェンジ対応
        string colorSufix = SpriteNameUtil.GetColorSuffix(_windowParam.colorType);
        var scrollBar = _inputScrollView.verticalScrollBar;
        var scrollBarForeSprite = scrollBar.foregroundWidget.GetComponent<UISprite>();
        // Sprite and colour names are the base name with the colour type's suffix appended.
        scrollBarForeSprite.spriteName = _scrollBarSpriteName + colorSufix;
        var txtColor = ColorSelector.GetColorByName(_txtColorName + colorSufix);
        _inputRemaining.color = txtColor;
        _input.activeTextColor = txtColor;

        // The starting text is both the input's value and the body passed to the dialog.
        _input.value = _windowParam.body;
        _input.defaultText = string.Empty;
        _inputValidator.maxWidth = _windowParam.characterLimit;
        SetupInputScrollView();
        _dialog.SetUp(_windowParam.title, _windowParam.body, buttons, _windowParam.note, _windowParam.colorType);
        _contentTable.Reposition();

        if (_windowParam.submitButtonParams != null)
            _submitButtonByInput = _dialog.buttons[_dialog.buttons.Count - 1];

        // The remaining-count label is shown only when there is a submit button.
        _inputRemaining.gameObject.SetActive(_submitButtonByInput != null);
        // Runs once here so the button state and the label match the starting text.
        OnChangeInput();
    }

    private void SetupInputScrollView()
    {
        // Resetting to 1 makes Update pin the view again on the first bar-size change.
        _lastScrollBarSize = 1.0f;
        _inputScrollView.verticalScrollBar.value = _lastScrollBarSize;

        var inputScrollPanel = _inputScrollView.GetComponent<UIPanel>();
        // ダイアログ表示させると表示位置がずれるので、下記の座標に補正
        inputScrollPanel.transform.localPosition = Vector3.zero;
        inputScrollPanel.clipRange = new Vector4(0, -112, 516, 212);
        _inputScrollView.ResetPosition();
    }

    void OnSubmitButtonClick()
    {
        // Submitting only passes the text on; the window stays open unless the callback closes it.
        if (_windowParam != null && _windowParam.onSubmitText != null)
        {
            _windowParam.onSubmitText(_input.value);
        }
    }

    void OnCloseButtonClick()
    {
        Close();
    }

    void OnOpenInput()
    {
        // ボタンをクリックするまではキーボードを表示しない
        if (_submitButtonByInput == null)
            return;

        if (!_input.isSelected)
            Input(true);
        // Only one of the two colliders is active at a time, and OnCloseInput swaps them back.
        _openInputCollider.SetActive(false);
        _closeInputCollider.SetActive(true);
    }

    void OnCloseInput()
    {
        if (_input.isSelected)
            Input(false);
        _openInputCollider.SetActive(true);
        _closeInputCollider.SetActive(false);
    }

    void Input(bool isOpen)
    {
        // DontRequireReceiver stops an error when no component handles OnSelect.
        _input.SendMessage("OnSelect", isOpen, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        // Acts only when the bar size changes, so the user can scroll freely once the size
        // settles.
        if (_input.isSelected
            && _inputScrollView.verticalScrollBar.barSize != _lastScrollBarSize)
        {
            _lastScrollBarSize = _inputScrollView.verticalScrollBar.barSize;
            _inputScrollView.verticalScrollBar.value = 1;
            _inputScrollView.RestrictWithinBounds(true, false, true);
        }
    }

    void OnChangeInput()
    {
        if (_submitButtonByInput != null)
            _submitButtonByInput.IsEnabled = _inputValidator.isValid;
        // rest can go negative: a limit of 20 with 23 characters shows -3.
        int rest = _windowParam.characterLimit - _input.value.Length;
        _inputRemaining.text = string.Format(Localization.instance.Get("syllable_remaining_label"), rest);
    }

    public override bool TryClose()
    {
        // When a close button is configured, closing always succeeds; otherwise the base class
        // decides.
        if (_windowParam != null && _windowParam.closeButtonParams != null)
        {
            Close();
            return true;
        }
        return base.TryClose();
    }
}

/*
 * Wraps a multiline text input with a remaining-character counter, an open or closed state and a
 * scroll bar whose size depends on that state. Init hooks the change, submit and cancel events and
 * clears the return-key flag; Format undoes each of these, so the two must be called in pairs. The
 * open state is read from whether _openInputCollider is hidden, and the open and close handlers
 * swap the two colliders.
 */
using UnityEngine;

public class OpinionBoxFormInput : MonoBehaviour
{
    /// <summary>
    /// The same limit feeds the counter, the validator and the form scene's over-limit message.
    /// </summary>
    public static readonly int characterLimit = 1000;

    private static readonly int _scrollPositionX = 252;
    private static readonly int _PanelHeightOffset = 16;
    private static readonly int _scrollHeightOffset = 10;
    private static readonly int _buttonOffset = 40;
    private static readonly int _scrollBarPositionYOffset = 5;
    /// <summary>
    /// A 510 by 642 clip centred at y=-321, so its top edge sits at 0.
    /// </summary>
    private static readonly Vector4 _defaultClippedPanel = new Vector4(0, -321, 510, 642);


    [SerializeField]
    public UIPanel _clippedPanel;

    [SerializeField]
    public UIScrollBar _scrollBar;

    [SerializeField]
    private GameObject _openInputCollider;

    [SerializeField]
    private GameObject _closeInputCollider;

    [SerializeField]
    private UIInput _input;

    [SerializeField]
    private UILabel _inputRemaining;

    [SerializeField]
    private InputValidator _inputValidator;

    /// <summary>
    /// The height from which every scroll bar size below is derived.
    /// </summary>
    [SerializeField]
    private int _height = 370;

    public string value
    {
        get
        {
            return _input.value;
        }
        set
        {
            _input.value = value;
            // Setting the text also scrolls back to the top and restores the default clip.
            _clippedPanel.transform.localPosition = Vector3.zero;
            _clippedPanel.clipRange = _defaultClippedPanel;
        }
    }

    public bool isOpenInput
    {
        get { return !_openInputCollider.activeSelf; }
    }

    public bool isValid
    {
        get { return _inputValidator.isValid; }
    }

    public void Init()
    {
        EventDelegate.Add(_input.onChange, OnChangeInput);
        EventDelegate.Add(_input.onSubmit, OnCloseInput);
        EventDelegate.Add(_input.onCancel, OnCloseInput);

        _openInputCollider.SetActive(true);
        _closeInputCollider.SetActive(false);

        KeyboardReturnKeyHacker.returnKeyDone = false;
        _input.multiline = true;
        // The validator's maxWidth takes the same limit that the counter shows.
        _inputValidator.maxWidth = characterLimit;

        // Called once here so the counter shows before any typing.
        OnChangeInput();
    }

    public void Format()
    {
        KeyboardReturnKeyHacker.returnKeyDone = true;
        _input.multiline = false;
        EventDelegate.Remove(_input.onChange, OnChangeInput);
        EventDelegate.Remove(_input.onSubmit, OnCloseInput);
        EventDelegate.Remove(_input.onCancel, OnCloseInput);
    }

    void OnChangeInput()
    {
        // Example: 980 characters give 20 remaining; text over the limit gives a negative number.
        int remaining = characterLimit - _input.value.Length;
        _inputRemaining.text = string.Format(Localization.instance.Get("syllable_remaining_label"), remaining);
    }

    void OnOpenInput()
    {
        // The input is selected only if it is not selected already.
        if (!_input.isSelected)
        {
            Input(true);
        }

        _openInputCollider.SetActive(false);
        _closeInputCollider.SetActive(true);

        UpdateScrollbarHeight();
    }

    public void OnCloseInput()
    {
        if (_input.isSelected)
        {
            Input(false);
        }

        _openInputCollider.SetActive(true);
        _closeInputCollider.SetActive(false);

        UpdateScrollbarHeight();
    }

    void Input(bool isOpen)
    {
        // DontRequireReceiver means nothing fails if no component answers OnSelect.
        _input.SendMessage("OnSelect", isOpen, SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateScrollbarHeight()
    {
        // Example with _height 370: height is 354. When open, the bar sits at y=-182 with a
        // foreground of 344 and a background of 334. When closed, it sits 20 higher at y=-162 and
        // both parts are 40 shorter (304 and 294), leaving room for the button.
        int height = _height - _PanelHeightOffset;
        if (isOpenInput)
        {
            _scrollBar.transform.localPosition = new Vector3(_scrollPositionX, -height / 2 - _scrollBarPositionYOffset);
            _scrollBar.foregroundWidget.height = height - _scrollHeightOffset;
            _scrollBar.backgroundWidget.height = height - _scrollHeightOffset * 2;
        }
        else
        {
            _scrollBar.transform.localPosition = new Vector3(_scrollPositionX, -height / 2 + _buttonOffset / 2 - _scrollBarPositionYOffset);
            _scrollBar.foregroundWidget.height = height - _scrollHeightOffset - _buttonOffset;
            _scrollBar.backgroundWidget.height = height - _scrollHeightOffset * 2 - _buttonOffset;
        }
    }
}

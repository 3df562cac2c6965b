/*
 * Two-position switch between the normal and precision batting modes. SwitchMode and SetSwitchBtn
 * set the mode, the sprite and the knob position, either animated or at once. OnDrag and OnPress
 * turn a horizontal swipe into the click callback when the swipe points away from the current
 * mode. Awake replaces the serialized knob paths, so the rest positions are fixed at x = -40 and x
 * = 40.
 */
using UnityEngine;
using Holoville.HOTween;
using static Obtero.Const;
using Holoville.HOTween.Plugins;

public class MiniGameBattingModeSwitchButton : Beltelio.Scene.BaseScript {

    public delegate void OnClick();

    [SerializeField]
    private SlideInOutObject _slideInout;
    [SerializeField]
    private Vector3[] _pathForOn;
    [SerializeField]
    private Vector3[] _pathForOff;
    [SerializeField]
    private UISprite _modeImage;
    [SerializeField]
    private Transform _btn;

    private bool _swiping;
    private bool _toOff;
    private MinigameBattingMode _battingMode;
    private OnClick _onClickButton;

    #region MutableAccessor

    /// <summary>
    /// Off is the start of the on-path and on is the start of the off-path, so after Awake these
    /// are x = -40 and x = 40.
    /// </summary>
    private Vector3 _positionOff {
        get { return _pathForOn[0]; }
    }

    private Vector3 _positionOn {
        get { return _pathForOff[0]; }
    }

    public OnClick onClickButton {
        get { return _onClickButton; }
        set { _onClickButton = value; }
    }

    #endregion

    #region Public
    public override void Awake() {
        base.Awake();
        // The knob's paths between its two rest positions, as the scene file filled them.
        _pathForOn = new Vector3[] { new Vector3(-40f, 0f, 0f), new Vector3(40f, 0f, 0f) };
        _pathForOff = new Vector3[] { _pathForOn[1], _pathForOn[0] };
    }

    public void ShowButton() {
        this.gameObject.SetActive(true);
        _slideInout.SlideOut(true);
        _slideInout.SlideIn();
    }

    public void HideButton(bool hideImmediate = false) {
        _slideInout.SlideOut(hideImmediate);
    }

    #endregion

    #region Private

    private void OnClickButton() {
        if (_onClickButton != null) {
            _onClickButton();
        }
    }

    /// <summary>
    /// On release after a drag, the callback fires if the last move was leftward while in precision
    /// mode, or rightward while in normal mode. Within this class the mode itself changes only
    /// through SwitchMode or SetSwitchBtn. A new press clears the drag flag, so a plain tap never
    /// fires the callback.
    /// </summary>
    private void OnPress(bool isPress) {
        if (!isPress && _swiping) {
            if (_toOff && _battingMode == MinigameBattingMode.Precision
                || !_toOff && _battingMode == MinigameBattingMode.Normal) {
                OnClickButton();
            }
        }

        if (isPress) {
            _swiping = false;
        }
    }

    /// <summary>
    /// Only the sign of the latest nonzero x movement counts. A purely vertical drag still marks a
    /// swipe but keeps the previous direction.
    /// </summary>
    private void OnDrag(Vector2 delta) {
        _swiping = true;

        if (delta.x < 0) {
            _toOff = true;
        }

        if (delta.x > 0) {
            _toOff = false;
        }
    }

    public void SwitchMode(MinigameBattingMode battingMode) {
        _battingMode = battingMode;

        if(battingMode == MinigameBattingMode.Precision) {
            _modeImage.spriteName = "bg_switch_on";
            // Snapping to the off end first makes this slide always start from x = -40, while the
            // normal branch starts from wherever the knob currently is.
            _btn.localPosition = _positionOff;
            HOTween.To(_btn, 0.3f,
                       new TweenParms().Prop("localPosition", new PlugVector3Path(_pathForOn, PathType.Linear)).
                       Ease(EaseType.EaseOutSine));
        } else {
            _modeImage.spriteName = "bg_switch_off";
            HOTween.To(_btn, 0.3f,
                       new TweenParms().Prop("localPosition", new PlugVector3Path(_pathForOff, PathType.Linear)).
                       Ease(EaseType.EaseOutSine));
        }
    }

    public void SetSwitchBtn(MinigameBattingMode battingMode) {
        _battingMode = battingMode;

        if(battingMode == MinigameBattingMode.Normal) {
            _modeImage.spriteName = "bg_switch_off";
            _btn.localPosition = _positionOff;
        } else {
            _modeImage.spriteName = "bg_switch_on";
            _btn.localPosition = _positionOn;
        }
    }

    /// <summary>
    /// Dropping the callback before base formatting means a reused button never calls back into its
    /// previous owner.
    /// </summary>
    public override void Format() {
        _onClickButton = null;
        base.Format();
    }
    #endregion
}

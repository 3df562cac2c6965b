/*
 * Drives an on/off switch whose state is saved in PlayerPrefs under a key built from an id.
 * Initialize must run first: it sets the key and change callback, takes the state from forceOnOff
 * or the saved value, and places the icon and backgrounds without animation. A tap reaches
 * OnClickAmulet through the UIButtonMessage added in Awake and calls Switch, which flips the state
 * and tweens the icon and both backgrounds. The static OpenAmuletNotEnoughWindow needs no instance
 * and only opens a two-button dialog.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

/// <summary>
/// 護符の切り替えコンポーネント
/// </summary>
public class AmuletSwitcher : MonoBehaviour
{
    public bool isOn
    {
        get
        {
            return _isOn;
        }

        private set
        {
            // Saving happens only on an actual change, but the callback below fires on every
            // assignment, including when Initialize sets the same value again.
            if (_isOn != value)
            {
                PlayerPrefs.SetInt(_id, value ? 1 : 0);
                PlayerPrefs.Save();
                _isOn = value;
            }

            if (_onValueChanged != null)
            {
                _onValueChanged(_isOn);
            }
        }
    }

    // 护符开关的值
    private bool _isOn;

    [SerializeField]
    private UISprite _onBackground;

    [SerializeField]
    private UISprite _offBackground;

    [SerializeField]
    private GameObject _amuletIcon;

    [SerializeField]
    private BoxCollider _collider;

    // PlayerPrefs的key
    private string _id = string.Format(ID_PREFIX, "default");

    // 开关改变时候调用的delegate
    private Action<bool> _onValueChanged;

    // 护符开启状态的位置
    private readonly Vector3 ICON_ON_POSITION = new Vector3(44f, 3f, 0f);

    // 护符关闭状态的位置
    private readonly Vector3 ICON_OFF_POSITION = new Vector3(-44f, 3f, 0f);

    // 护符开关值保存的key的前缀
    private const string ID_PREFIX = "amulet_state_{0}";

    // 护符动画的时间
    private const float ANIMATION_DURATION = 0.3f;

    /// <summary>
    /// The message name added here must match the private OnClickAmulet, which is reached by name.
    /// </summary>
    void Awake()
    {
        // as the scene file wired: a tap on the switch
        gameObject.AddComponent<UIButtonMessage>().functionName = "OnClickAmulet";
    }

    /// <summary>
    /// 初始化护符开关
    /// </summary>
    /// <param name="id">护符id</param>
    /// <param name="onValueChanged">护符值变化时的回调</param>
    /// <param name="forceOnOff">强制开关护符</param>
    public void Initialize(string id, Action<bool> onValueChanged, bool? forceOnOff = null)
    {
        // A null or empty id is logged and rejected with ArgumentException before any state
        // changes.
        if (string.IsNullOrEmpty(id))
        {
            Debug.LogError("id為null或空白。");
            throw (new ArgumentException());
        }

        _id = string.Format(ID_PREFIX, id);
        _onValueChanged = onValueChanged;

        // 如果强制开关护符，则_isOn的值为forceOnOff的值，否则从PlayerPrefs获得
        if (forceOnOff != null)
        {
            isOn = (bool)forceOnOff;
        }
        else
        {
            // A missing key reads as 0, so an amulet with no saved value starts off.
            isOn = PlayerPrefs.GetInt(_id) == 1 ? true : false;
        }

        // 并非Switch的时候调用的话需要进行初始化的Layout
        InitializeLayout(isOn);

        _collider.enabled = true;
    }

    /// <summary>
    /// 初始化护符的layout
    /// </summary>
    /// <param name="isAmuletOn">护符开关状态</param>
    private void InitializeLayout(bool isAmuletOn)
    {
        if (isAmuletOn)
        {
            _amuletIcon.transform.localPosition = ICON_ON_POSITION;
            _onBackground.alpha = 1.0f;
            _offBackground.alpha = 0.0f;
        }
        else
        {
            _amuletIcon.transform.localPosition = ICON_OFF_POSITION;
            _onBackground.alpha = 0.0f;
            _offBackground.alpha = 1.0f;
        }
    }

    /// <summary>
    /// 点击护符的回调
    /// </summary>
    private void OnClickAmulet()
    {
        Switch();
    }

    /// <summary>
    /// 切换护符
    /// </summary>
    public void Switch()
    {
        // The collider stays off until the icon's move tween completes, so taps during the
        // 0.3-second animation are ignored; SetEnable can turn it back on earlier.
        _collider.enabled = false;
        // The new state is saved and reported before any tween starts, and the branch below reads
        // _isOn after the flip.
        isOn = !isOn;

        Vector3 targetPosition;
        float bgAlpha;
        float offAlpha;

        // 护符开关改变的动画类型
        if (_isOn)
        {
            // The icon slides between x = -44 (off) and x = 44 (on), while the on and off
            // backgrounds cross-fade between alpha 0 and 1.
            targetPosition = ICON_ON_POSITION;
            bgAlpha = 1.0f;
            offAlpha = 0.0f;
        }
        else
        {
            targetPosition = ICON_OFF_POSITION;
            bgAlpha = 0.0f;
            offAlpha = 1.0f;
        }

        // 护符移动时候的参数
        TweenParms tweenParmsMove = new TweenParms().
            Prop("localPosition", targetPosition).
            Ease(EaseType.EaseInOutSine).
            OnComplete(() =>
            {
                _collider.enabled = true;
            }
        );

        // 背景淡入时候的参数
        TweenParms tweenParmsBg = new TweenParms().
            Prop("alpha", bgAlpha).
            Ease(EaseType.Linear);

        // 背景淡出时候的参数
        TweenParms tweenParmsOff = new TweenParms().
            Prop("alpha", offAlpha).
            Ease(EaseType.Linear);

        // 置换护符图标的位置
        HOTween.To(_amuletIcon.transform, ANIMATION_DURATION, tweenParmsMove);
        // 背景淡入
        HOTween.To(_onBackground, ANIMATION_DURATION, tweenParmsBg);
        // 背景淡出
        HOTween.To(_offBackground, ANIMATION_DURATION, tweenParmsOff);
    }

    /// <summary>
    /// 设置碰撞器的有效性
    /// </summary>
    /// <param name="enable">有效性</param>
    public void SetEnable(bool enable)
    {
        _collider.enabled = enable;
    }

    /// <summary>
    /// 弹出护符不足窗口
    /// </summary>
    /// <param name="onContinueClick">点击继续按钮时的回调</param>
    /// <param name="onCancelClick">点击取消按钮时的回调</param>
    /// <param name="onCloseComplete">弹窗关闭后的回调</param>
    public static void OpenAmuletNotEnoughWindow(ContinueDelegate onContinueClick, CancelDelegate onCancelClick = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null)
    {
        string title = Localization.instance.Get("amulet_not_enough_title");
        string message = Localization.instance.Get("amulet_not_enough_message");

        // Both button actions check their delegates, so a null onCancelClick or onContinueClick
        // results in no call.
        Button.ButtonParams cancelButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Back, () =>
        {
            if (onCancelClick != null)
            {
                onCancelClick();
            }
        });

        Button.ButtonParams continueButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Continue, () =>
        {
            if (onContinueClick != null)
            {
                onContinueClick();
            }
        });

        // 弹出护符不足对话框
        DialogWindow.Open(title, message, cancelButtonParams, continueButtonParams, onCloseComplete);
    }

    public delegate void ContinueDelegate();

    public delegate void CancelDelegate();

}

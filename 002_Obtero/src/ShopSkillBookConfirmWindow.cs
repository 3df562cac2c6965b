/*
 * Shows a confirmation window for selling a skill book, where the player picks a quantity on a
 * step counter and sees the coin total for that quantity. InitWithParam reads the Param, then sets
 * the counter range and the sell button from the book's count, lock state and sellability. Each
 * counter change calls OnChangeRequestAmount, which refreshes the total. The decide and close taps
 * both close the window, and _isDecided records which one was used. OnClose then calls the Param's
 * onDecided with the counter's final value only when decide was tapped.
 */
using UnityEngine;
using Obtero;
using Obtero.Models.Data;

/// <summary>
/// ショップのスキルブック販売用確認ウィンドウ.
/// </summary>
public class ShopSkillBookConfirmWindow : SkillBookDialogWindowBase
{
    /// <summary>
    /// パラメータ.
    /// </summary>
    public class Param : ParamBase
    {
        /// <summary>
        /// 決定/購入時の挙動.
        /// </summary>
        public OnDecidedSellDelegate onDecided
        {
            get;
            set;
        }

        /// <summary>
        /// onDecided defaults to null, and OnClose checks for null before calling it, so a window
        /// built without a callback just closes.
        /// </summary>
        public Param(UserSkillBookData userSkillBookData, bool isDisplayLock = false, OnDecidedSellDelegate onDecided = null) : base(userSkillBookData, isDisplayLock)
        {
            this.onDecided = onDecided;
        }
    }

    /// <summary>
    /// 決定/購入時の挙動.
    /// </summary>
    public delegate void OnDecidedSellDelegate(UserSkillBookData skillBook, long requestAmounts);

    /// <summary>
    /// 最大販売数.
    /// </summary>
    public static readonly int MaxSellRequestAmountNum = 20;

    [SerializeField]
    private UISprite _moneyIcon;

    [SerializeField]
    private UILabel _requestAmountsTitle;

    [SerializeField]
    private StepCounter _requestAmounts;

    [SerializeField]
    private NumberImage _currentAmount;

    [SerializeField]
    private Button _decideButton;

    private bool _isDecided;

    [SerializeField]
    private TypingText _characterSerifText;

    [SerializeField]
    private CharacterPicture _character;

    [SerializeField]
    private NumberImage _valueLabel;

    #region プロパティー
    /// <summary>
    /// パラメータをキャストして返します.
    /// </summary>
    private Param param
    {
        get { return (Param)_param; }
    }
    #endregion

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the counter reports its amount here
        _requestAmounts.eventReceiver = gameObject; _requestAmounts.methodName = "OnChangeRequestAmount";
        // as the prefab wired: the decide and close buttons
        WireTaps(new GameObject[] { _decideButton.gameObject }, new string[] { "OnTapDecide" });
        WireTaps("OnTapClose");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // When sceneParam is not a Param, _param is null and setup is skipped;
        // OnChangeRequestAmount checks for null so it does nothing in that case.
        _param = sceneParam as Param;
        if (_param == null)
        {
            return;
        }

        Setup();
        SetUpAsSell(_param.userSkillBookData);
    }

    protected virtual void SetUpAsSell(UserSkillBookData userSkillBook)
    {
        _requestAmounts.SetUp(1L);
        _requestAmountsTitle.text = "賣出數";
        // The upper bound is the owned count capped at MaxSellRequestAmountNum: owning 35 gives a
        // range of 1 to 20, and owning 7 gives 1 to 7.
        int max = userSkillBook.havingAmount;

        if (max > MaxSellRequestAmountNum)
        {
            max = MaxSellRequestAmountNum;
        }

        _currentAmount.SetNumber(userSkillBook.havingAmount);
        _requestAmounts.SetUpControlValues(1L, max, 1L);
        _decideButton.SetUp(
            new Button.ButtonParams(
                userSkillBook.isLocked ? "btn_sub_yellow_txt_error_sell_lock" : "window-shop_btn_txt_sell",
                null,
                SeId.Button,
                false,
                null,
                "btn_l_yellow"));
        // Locked books get the lock label, and whether the button can be pressed follows canSell
        // alone.
        _decideButton.IsEnabled = userSkillBook.canSell;
        _moneyIcon.spriteName = "header_coin";
        _moneyIcon.MakePixelPerfect();
    }

    public override void Init()
    {
        base.Init();
        _character.SetUp(105, CharacterPicture.Size.Large, 0, 0, false);
    }

    public override void StartScene()
    {
        _characterSerifText.text = string.Empty;
        base.StartScene();
    }

    /// <summary>
    /// 数量変化時の処理.
    /// </summary>
    public void OnChangeRequestAmount(long value)
    {
        if (_param == null)
        {
            return;
        }
        // The total is the master sale price times the chosen amount, so a price of 50 with an
        // amount of 3 shows 150.
        _valueLabel.SetNumber(_param.userSkillBookData.master.saleCoin * value);
    }

    private void OnTapClose()
    {
        _isDecided = false;
        Close();
    }

    private void OnTapDecide()
    {
        _isDecided = true;
        Close();
    }

    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();
        _character.Speak(0.5f);
        _characterSerifText.ChangeText(Localization.instance.Get("shop_confirm_sell_serif"), 0.5f);
    }

    protected override void OnClose()
    {
        if (_isDecided)
        {
            // The flag is cleared before the callback runs, so a later close that is not a decide
            // cannot send the sale again.
            _isDecided = false;
            if (param != null
                && param.onDecided != null)
            {
                param.onDecided(param.userSkillBookData, _requestAmounts.currentValue);
            }   
        }
        base.OnClose();
    }

    public override bool TryClose()
    {
        // A close request from outside counts as a cancel, and it is always accepted.
        OnTapClose();
        return true;
    }
}

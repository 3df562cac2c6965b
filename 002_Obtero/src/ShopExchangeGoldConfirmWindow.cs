/*
 * Dialog that confirms a swap of gold or gacha points for coins, and later shows its result. The
 * two Open overloads differ only in the data they carry. InitWithParam tells gold and gacha point
 * apart by which data field is non-null, and uses the show type to choose between the confirm and
 * result layouts. In the result layout, the gacha point totals are read back from the user data.
 * The scene code opens the dialog once before the server call and once after it.
 */
using Beltelio;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class ShopExchangeGoldConfirmWindow : DialogWindow
{
    public enum ShowType
    {
        ExchangeGoldConfirm,
        ExchangeGoldResult
    }

    /// <summary>
    /// Only one of the two exchange data fields is set, and which one decides the icon, the amounts
    /// and the gacha point groups.
    /// </summary>
    private class ShopExchangeGoldSceneParam : DialogWindowParams
    {
        public ShowType showType;

        public GoldExchangeLargeData goldExchangeData;

        public GachaPointExchangeLargeData gachaPointExchangeData;

        /// <summary>
        /// Used as the format string for the result message when it is non-empty, with the coin
        /// amount as its only argument.
        /// </summary>
        public string overflowMessage;
    }

    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private GameObject _confirmTypeObject;

    [SerializeField]
    private UILabel _confirmLabel;

    [SerializeField]
    private NumberImage _exchangePrice;

    [SerializeField]
    private GameObject _resultTypeObject;

    [SerializeField]
    private UILabel _resultLabel;

    [SerializeField]
    private UISprite _exchangeIconSprite;

    [SerializeField]
    private GameObject _confirmGachaPointGroup;

    [SerializeField]
    private GameObject _resultGachaPointGroup;

    [SerializeField]
    private NumberImage _currentGachaPoint;

    [SerializeField]
    private NumberImage _beforeGachaPoint;

    [SerializeField]
    private NumberImage _afterGachaPoint;

    private ShopExchangeGoldSceneParam _sceneParam;

    private readonly string gachaPointSpriteName = "icon_gacha_small_popup";

    private readonly string goldSpriteName = "icon_gold_small";

    /// <summary>
    /// Title and body are left empty here because InitWithParam replaces the title with a localized
    /// one chosen by show type.
    /// </summary>
    public static void Open(ShowType showType, GoldExchangeLargeData exchangeData, Button.ButtonParams buttonParams1 = null, Button.ButtonParams buttonParams2 = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null, bool isDelayButtonEvent = false, string overflowMessage = null)
    {
        ShopExchangeGoldSceneParam shopExchangeGoldSceneParam = new ShopExchangeGoldSceneParam();
        shopExchangeGoldSceneParam.title = string.Empty;
        shopExchangeGoldSceneParam.body = string.Empty;
        shopExchangeGoldSceneParam.buttonParams1 = buttonParams1;
        shopExchangeGoldSceneParam.buttonParams2 = buttonParams2;
        shopExchangeGoldSceneParam.onCloseComplete = onCloseComplete;
        shopExchangeGoldSceneParam.isDelayButtonEvent = isDelayButtonEvent;
        shopExchangeGoldSceneParam.overflowMessage = overflowMessage;
        shopExchangeGoldSceneParam.note = null;
        shopExchangeGoldSceneParam.showType = showType;
        shopExchangeGoldSceneParam.goldExchangeData = exchangeData;
        shopExchangeGoldSceneParam.colorType = SpriteNameUtil.ColorType.Blue;
        // The window shield is kept up before the dialog scene is added.
        Singleton<ShieldManager>.Instance.PersistWindowShield();
        Singleton<SceneManager>.Instance.AddScene<ShopExchangeGoldConfirmWindow>(null, shopExchangeGoldSceneParam);
    }

    /// <summary>
    /// This overload takes no overflow message, so gacha point results always use the localized
    /// result text.
    /// </summary>
    public static void Open(ShowType showType, GachaPointExchangeLargeData exchangeData, Button.ButtonParams buttonParams1 = null, Button.ButtonParams buttonParams2 = null, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        ShopExchangeGoldSceneParam shopExchangeGoldSceneParam = new ShopExchangeGoldSceneParam();
        shopExchangeGoldSceneParam.title = string.Empty;
        shopExchangeGoldSceneParam.body = string.Empty;
        shopExchangeGoldSceneParam.buttonParams1 = buttonParams1;
        shopExchangeGoldSceneParam.buttonParams2 = buttonParams2;
        shopExchangeGoldSceneParam.onCloseComplete = onCloseComplete;
        shopExchangeGoldSceneParam.isDelayButtonEvent = isDelayButtonEvent;
        shopExchangeGoldSceneParam.note = null;
        shopExchangeGoldSceneParam.showType = showType;
        shopExchangeGoldSceneParam.gachaPointExchangeData = exchangeData;
        shopExchangeGoldSceneParam.colorType = SpriteNameUtil.ColorType.Blue;
        Singleton<ShieldManager>.Instance.PersistWindowShield();
        Singleton<SceneManager>.Instance.AddScene<ShopExchangeGoldConfirmWindow>(null, shopExchangeGoldSceneParam);
    }

    public override void InitWithParam(object sceneParam)
    {
        _sceneParam = (ShopExchangeGoldSceneParam)sceneParam;
        // With no parameters, the method returns before any layout or base initialisation runs.
        if (_sceneParam == null)
        {
            return;
        }
        // Any show type other than the confirm type gets the result title.
        string text = (_sceneParam.showType != ShowType.ExchangeGoldConfirm) ? Localization.instance.Get("shop_exchange_gold_result_title") : Localization.instance.Get("shop_exchange_gold_confirm_title");
        _sceneParam.title = text;
        _itemIcon.SetCoinData(1);
        int coinAmount = 0;
        if (_sceneParam.goldExchangeData != null)
        {
            _exchangeIconSprite.spriteName = goldSpriteName;
            // Gold swaps count the bonus as well: coin 100 plus bonusCoin 20 shows 120 in the
            // message.
            coinAmount = _sceneParam.goldExchangeData.coin + _sceneParam.goldExchangeData.bonusCoin;
        }
        else if (_sceneParam.gachaPointExchangeData != null)
        {
            _exchangeIconSprite.spriteName = gachaPointSpriteName;
            coinAmount = _sceneParam.gachaPointExchangeData.coin;
        }
        _exchangeIconSprite.MakePixelPerfect();
        // The confirm layout shows the price being paid; for gacha points it also shows the
        // player's current balance.
        if (_sceneParam.showType == ShowType.ExchangeGoldConfirm)
        {
            _confirmTypeObject.SetActive(value: true);
            _resultTypeObject.SetActive(value: false);
            if (_sceneParam.goldExchangeData != null)
            {
                _confirmGachaPointGroup.SetActive(value: false);
                _exchangePrice.SetNumber(_sceneParam.goldExchangeData.gold);
            }
            else
            {
                _confirmGachaPointGroup.SetActive(value: true);
                _exchangePrice.SetNumber(_sceneParam.gachaPointExchangeData.gachaPoint);
                _currentGachaPoint.SetNumber(MyUserData.Instance.gachaPoint);
            }
            string confirmFormat = Localization.instance.Get("shop_exchange_gold_confirm_message");
            _confirmLabel.text = string.Format(confirmFormat, coinAmount);
        }
        else
        {
            _confirmTypeObject.SetActive(value: false);
            _resultTypeObject.SetActive(value: true);
            string resultFormat = null;
            // An empty or null overflow message falls back to the standard result text.
            resultFormat = ((!string.IsNullOrEmpty(_sceneParam.overflowMessage)) ? _sceneParam.overflowMessage : Localization.instance.Get("shop_exchange_gold_result_message"));
            _resultLabel.text = string.Format(resultFormat, coinAmount);
            if (_sceneParam.gachaPointExchangeData != null)
            {
                _resultGachaPointGroup.SetActive(value: true);
                // The current balance is taken to be the amount already after the swap, so the
                // spent points are added back to get the earlier total: current 50 with a cost of
                // 30 shows 80 before and 50 after.
                _beforeGachaPoint.SetNumber(MyUserData.Instance.gachaPoint + _sceneParam.gachaPointExchangeData.gachaPoint);
                _afterGachaPoint.SetNumber(MyUserData.Instance.gachaPoint);
            }
            else
            {
                _resultGachaPointGroup.SetActive(value: false);
            }
        }
        base.InitWithParam(_sceneParam);
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }

    public override bool TryClose()
    {
        return base.TryClose();
    }
}

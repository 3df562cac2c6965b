/*
 * Builds and opens the dialog shown when coin or gold runs short, and routes its Yes button to a
 * way of getting more. The two typed wrappers feed the general overload. That overload turns both
 * enum values into localized names through snake-case keys, fills the title, body and note format
 * strings, and passes them to the string overload. The string overload picks an opener by currency
 * and records the colour type on the shared instance. The completion callback given by the caller
 * is handed both to the shortage window and, on Yes, to the purchase or exchange window.
 */
using Beltelio;
using Beltelio.Util;
using UnityEngine;

namespace Obtero.Logic
{
    public class PurchaseLogic
    {
        public enum CurrencyType
        {
            Coin,
            Gold
        }

        public enum PurchaseType
        {
            Facility,
            Item,
            ExtensionAttach,
            ExtensionConvert,
            ExchangeGold,
            Gacha,
            RemoveSkill
        }

        /// <summary>
        /// Common signature of the two private openers, so the Yes handler can call whichever one
        /// the currency selected.
        /// </summary>
        private delegate void OpenPurchaseWindow(System.Action onPurchaseComplete);

        private static PurchaseLogic _instance;
        private SpriteNameUtil.ColorType mColorType;

        private PurchaseLogic()
        {
        }

        /// <summary>
        /// Created on first read and reused afterwards; the private constructor leaves this
        /// property as the only way to obtain an instance.
        /// </summary>
        public static PurchaseLogic Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PurchaseLogic();
                }
                return _instance;
            }
        }

        public string GetCurrencyTypeName(CurrencyType type)
        {
            // The enum member name goes through StringUtil.CamelToSnake before being placed into
            // the purchase_currency_type_{0} key, so renaming a member changes the key looked up.
            var typeName = StringUtil.CamelToSnake(System.Enum.GetName(typeof(CurrencyType), type));
            return Localization.instance.Get(string.Format("purchase_currency_type_{0}", typeName));
        }

        public string GetPurchaseTypeName(PurchaseType type)
        {
            var typeName = StringUtil.CamelToSnake(System.Enum.GetName(typeof(PurchaseType), type));
            return Localization.instance.Get(string.Format("purchase_type_{0}", typeName));
        }

        public void OpenGoldShortageDialog(PurchaseType purchaseType, int need, int now, System.Action onPurchaseComplete = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            // The int amounts widen to long here so both currencies share one overload.
            OpenShortageDialog(purchaseType, CurrencyType.Gold, need, now, onPurchaseComplete, colorType);
        }

        public void OpenCoinShortageDialog(PurchaseType purchaseType, long need, long now, System.Action onPurchaseComplete = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            OpenShortageDialog(purchaseType, CurrencyType.Coin, need, now, onPurchaseComplete, colorType);
        }

        public void OpenShortageDialog(PurchaseType purchaseType, CurrencyType currencyType, long need, long now, System.Action onPurchaseComplete = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            var currency = GetCurrencyTypeName(currencyType);
            var purchase = GetPurchaseTypeName(purchaseType);
            //不足ダイアログ↓三行
            string title = Localization.instance.Get("purchase_fail_shortage_dialog_title");
            // The title's {0} placeholder receives the localized currency name.
            title = string.Format(title, currency);
            string body = Localization.instance.Get("purchase_fail_shortage_dialog_message");
            // In the body, {0} is the currency name and {1} the purchase type name.
            body = string.Format(body, currency, purchase);
            string note = Localization.instance.Get("purchase_fail_shortage_dialog_note");
            // In the note, {0} is the currency name, {1} the needed amount and {2} the current
            // amount.
            note = string.Format(note, currency, need, now);
            this.OpenShortageDialog(title, body, note, currencyType, onPurchaseComplete, colorType);
        }

        public void OpenShortageDialog(string title, string body, string note, CurrencyType currencyType, System.Action onPurchaseComplete, SpriteNameUtil.ColorType colorType)
        {
            // The null check in the Yes handler covers any currency value without a case in the
            // switch below.
            OpenPurchaseWindow openPurchaseWindow = null;
            bool isGold = false;
            this.mColorType = colorType;
            switch (currencyType)
            {
                case CurrencyType.Coin:
                    // A coin shortage leads to the gold exchange window; a gold shortage starts
                    // the gold purchase process.
                    openPurchaseWindow = OpenExchangeGoldWindow;
                    break;
                case CurrencyType.Gold:
                    openPurchaseWindow = OpenPurchaseGoldWindow;
                    // Passed to the shortage window so it can tell the gold case from the coin
                    // case.
                    isGold = true;
                    break;
            }

            var btnNo = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.No, colorType);
            // The lambda captures the chosen opener and the callback, so nothing opens until Yes
            // is pressed.
            var btnYes = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, colorType, () =>
            {
                if (openPurchaseWindow != null)
                {
                    openPurchaseWindow(onPurchaseComplete);
                }
            });

            // The same onPurchaseComplete is also given to the window directly, in addition to
            // travelling through the Yes handler.
            CoinGoldShortageWindow.Open(title, body, btnNo, btnYes, null, onPurchaseComplete, false, note, colorType, isGold);
        }

        private void OpenPurchaseGoldWindow(System.Action onPurchaseComplete)
        {
            ShopPurchaseGoldProcess.StartPurchase(onPurchaseComplete);
        }

        private void OpenExchangeGoldWindow(System.Action onPurchaseComplete)
        {
            // The exchange window receives the completion callback through its Param and is added
            // as a scene via the SceneManager singleton.
            var param = new ShopExchangeGoldWindow.Param();
            param.onPurchaseComplete = onPurchaseComplete;
            Singleton<SceneManager>.Instance.AddScene<ShopExchangeGoldWindow>(null, param, false);
        }
    }
}

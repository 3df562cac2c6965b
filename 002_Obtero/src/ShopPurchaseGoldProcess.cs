/*
 * Static helpers for the gold purchase flow. StartPurchase opens the gold purchase window with an
 * optional completion callback. The Popup methods open blue dialogs with a single OK button, for
 * store errors or a finished purchase. UpdateCurrencyDisplay refreshes gold on the scenes that
 * show it.
 */
using UnityEngine;
using Obtero.Models.Data;

public static class ShopPurchaseGoldProcess
{
    /// <summary>
    /// onPurchaseComplete may be null; it is stored in the window parameter as given.
    /// </summary>
    public static void StartPurchase(System.Action onPurchaseComplete = null)
    {
        var param = new ShopPurchaseGoldWindow.Param ();
        param.onPurchaseComplete = onPurchaseComplete;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<ShopPurchaseGoldWindow> (null, param, false);
    }

    public static void PopupItemNotFound()
    {
        DialogWindow.Open (string.Empty,
            Localization.instance.Get ("shop_purchase_item_notfound"),
            new Button.ButtonParams ("btn_txt_ok_blue", null, SeId.Button, false, null, "btn_l_blue"),
            null, null, false, null, SpriteNameUtil.ColorType.Blue);
    }

    public static void PopupErrorGetStoreItems ()
    {
        DialogWindow.Open (string.Empty,
            Localization.instance.Get ("shop_purchase_item_notfound"),
            new Button.ButtonParams ("btn_txt_ok_blue", null, SeId.Button, false, null, "btn_l_blue"),
            null, null, false, null, SpriteNameUtil.ColorType.Blue);
    }

    public static void PopupErrorStoreApi()
    {
        DialogWindow.Open (Localization.instance.Get ("shop_purchase_platform_error_title"),
            Localization.instance.Get ("shop_purchase_platform_error_gp"),
            new Button.ButtonParams ("btn_txt_ok_blue", null, SeId.Button, false, null, "btn_l_blue"),
            null, null, false, null, SpriteNameUtil.ColorType.Blue);
    }

    public static void PopupPurchased(string message, DialogWindowParamsBase.OnCloseComplete onClose = null)
    {
        // Gold is refreshed before the dialog opens, so the totals behind it are already current.
        // onClose is passed through to the dialog.
        UpdateCurrencyDisplay();
        DialogWindow.Open(Localization.instance.Get("shop_confirm_buyitem_title"), message,
            new Button.ButtonParams("btn_txt_ok_blue", null, SeId.Button, false, null, "btn_l_blue"),
            null, onClose, false, null, SpriteNameUtil.ColorType.Blue);
    }

    public static void UpdateCurrencyDisplay()
    {
        // Only the gold number is refreshed on each active scene implementing
        // IDisplayCoinAndGoldScene, and coin is left as it is. A null scene list and null entries
        // are skipped.
        var sceens = Beltelio.Singleton<SceneManager>.Instance.GetActiveScenes();
        if(sceens != null)
        {
            foreach(var scene in sceens)
            {
                if(scene != null && scene is IDisplayCoinAndGoldScene)
                {
                    var shopGoldScene = scene as IDisplayCoinAndGoldScene;
                    if(shopGoldScene != null)
                    {
                        shopGoldScene.UpdateGoldDisplay();
                    }
                }
            }
        }
    }
}

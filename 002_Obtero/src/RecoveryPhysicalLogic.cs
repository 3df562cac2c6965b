/*
 * Drives the physical recovery dialog. OpenRecoveryDialog stores the caller's six callbacks in
 * static fields and opens the window, whose button choice is dispatched to item use, the locker,
 * the shop or cancellation. Item use asks the locker service to consume one item; on success it
 * notifies the caller and shows a result window, whose closing fires the completion callback.
 * Every ending path clears the stored callbacks, but the ad reward and success steps do not. A
 * second dialog opened before the first ends overwrites the stored callbacks.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public static class RecoveryPhysicalLogic
{
    public delegate void RecoverySuccessDelegate();
    public delegate void RecoveryCompleteDelegate();
    public delegate void RecoveryFailureDelegate(Metadata metadata);
    public delegate void GoToShopDelegate();
    public delegate void GoToLockerDelegate();
    public delegate void CancelDelegate();

    private static RecoverySuccessDelegate _onRecoverySuccess;
    private static RecoveryCompleteDelegate _onRecoveryComplete;
    private static RecoveryFailureDelegate _onRecoveryFailure;
    private static GoToShopDelegate _onGoToShop;
    private static GoToLockerDelegate _onGoToLocker;
    private static CancelDelegate _onCancel;

    /// <summary>
    /// Only the success and failure callbacks are required; each of the others may be null and is
    /// checked before every invocation.
    /// </summary>
    public static void OpenRecoveryDialog(RecoverySuccessDelegate onRecoverySuccess, RecoveryFailureDelegate onRecoveryFailure, RecoveryCompleteDelegate onRecoveryComplete = null, GoToShopDelegate onGoToShop = null, GoToLockerDelegate onGoToLocker = null, CancelDelegate onCancel = null)
    {
        _onRecoverySuccess = onRecoverySuccess;
        _onRecoveryComplete = onRecoveryComplete;
        _onRecoveryFailure = onRecoveryFailure;
        _onGoToShop = onGoToShop;
        _onGoToLocker = onGoToLocker;
        _onCancel = onCancel;

        RecoveryPhysicalWindow.Open(Localization.instance.Get("recovery_physical_window_title"), OnRecoveryPhysicalButtonSelect, SpriteNameUtil.ColorType.Default, OnReceivedAdVideoReward);
    }

    /// <summary>
    /// obj carries the item id only for UseItem, where it is unboxed as int; any other button,
    /// including ones not listed, is treated as a cancel.
    /// </summary>
    static void OnRecoveryPhysicalButtonSelect(RecoveryPhysicalWindow.ButtonType button, object obj)
    {
        switch (button)
        {
            case RecoveryPhysicalWindow.ButtonType.UseItem:
                RecoveryByItem((int)obj);
                break;
            case RecoveryPhysicalWindow.ButtonType.OtherItem:
                OpenOtherItem();
                break;
            case RecoveryPhysicalWindow.ButtonType.Shop:
                OpenShop();
                break;
            default:
                Cancel();
                break;
        }
    }

    /// <summary>
    /// Fires the success callback without clearing, so the stored callbacks remain in place after
    /// an ad reward.
    /// </summary>
    static void OnReceivedAdVideoReward()
    {
        if (_onRecoverySuccess != null)
            _onRecoverySuccess.Invoke();
    }

    #region ItemRecovery

    static void RecoveryByItem(int itemId)
    {
        // Consumes exactly one of the chosen item; the service reports back through
        // OnRecoverySuccess or OnRecoveryFailure.
        LockerServiceGenerated.New().RecoveryItemConsume(itemId, 1, OnRecoverySuccess, OnRecoveryFailure);
    }

    /// <summary>
    /// Runs the caller's success callback first, then builds the result window from the returned
    /// item and its remaining amount.
    /// </summary>
    static void OnRecoverySuccess(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem)
    {
        if (_onRecoverySuccess != null)
            _onRecoverySuccess.Invoke();

        var recoveryItemParams = userItem.item.GetRecoverItemEffect();

        ItemParameterDialogWindow.WindowParam param = new ItemParameterDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default);
        param.item = userItem.item;
        param.windowTitle = Localization.instance.Get("item_use_complete_title");
        param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam()
        {
            titleText = Localization.instance.Get("having_amount"),
            valueText = userItem.havingAmount.ToString(),
            parameterType = ItemParameterDialogWindow.ParameterType.None
        });

        // The physical row is added only when the item's recovery effect has physical above 0. Its
        // text is read from MyUserData, not from the user passed in, and is formatted as
        // current/max, for example 30/50.
        if (recoveryItemParams.physical > 0)
        {
            MyUserData userData = MyUserData.Instance;
            param.message = Localization.instance.Get("item_use_recovery_physical_complete_message");
            param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam()
            {
                titleText = Localization.instance.Get("physical"),
                valueText = string.Format("{0}/{1}", userData.physical, userData.maxPhysical),
                parameterType = ItemParameterDialogWindow.ParameterType.Physical
            });
        }

        // Completion and clearing wait until this result window closes.
        param.onCloseWindow = OnResultWindowComplete;

        Singleton<SceneManager>.Instance.AddScene<ItemParameterDialogWindow>(null, param, false);
    }

    static void OnResultWindowComplete()
    {
        if (_onRecoveryComplete != null)
            _onRecoveryComplete.Invoke();

        Clear();
    }

    /// <summary>
    /// Failure clears at once, so no completion callback follows a failed consume.
    /// </summary>
    static void OnRecoveryFailure(Metadata meta)
    {
        if (_onRecoveryFailure != null)
            _onRecoveryFailure.Invoke(meta);

        Clear();
    }

    #endregion

    static void OpenOtherItem()
    {
        if (_onGoToLocker != null)
            _onGoToLocker.Invoke();

        // Callbacks are notified and cleared before the locker scene opens on the drink list.
        Clear();

        LockerOtherScene.OpenOther(ItemListSceneBase.ListType.Drink);
    }

    static void OpenShop()
    {
        if (_onGoToShop != null)
            _onGoToShop.Invoke();

        Clear();

        // If the master data has any recovery item shop entries, the event shop opens; otherwise
        // the other shop opens on the drink list.
        var shopData = MasterDataManager.GetAllShopItems(ItemData.Category.RecoveryItem, true);
        if (shopData != null && shopData.Count > 0)
        {
            ShopOtherScene.OpenEvent();
        }
        else
        {
            ShopOtherScene.OpenOther(ItemListSceneBase.ListType.Drink);
        }
    }

    static void Cancel()
    {
        if (_onCancel != null)
            _onCancel.Invoke();

        Clear();
    }

    /// <summary>
    /// Resets every stored callback, so a later session cannot trigger a previous caller's
    /// handlers.
    /// </summary>
    static void Clear()
    {
        _onRecoverySuccess = null;
        _onRecoveryComplete = null;
        _onRecoveryFailure = null;
        _onGoToShop = null;
        _onGoToLocker = null;
        _onCancel = null;
    }
}

/*
 * Shows the items the user picked for a multi-sell, together with their count and total coin, and
 * turns the user's answer into either the decide callback or the cancel callback of the given
 * Param. InitWithParam keeps the Param and fills the list. Tapping a listed item pops this window
 * down and opens a detail dialog whose close button pops it back up; _isPopUp keeps the back
 * action from closing the window in the meantime. The decide button closes the window with
 * _isDecieded set, and OnClose then asks for a final yes or no whose buttons call MultiSellDecide
 * or MultiSellCancel, while closing through the close button cancels at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Service;
using At.Pkgs.Logging;

public class ShopMultiSellConfirmWindow : WindowSceneRoot
{
    public delegate void OnDecideMultiSellItem(List<UserItemBase> userItems);
    public delegate void OnDecideMultiSellExtension(List<UserExtensionLargeData> userExtensions);

    /// <summary>
    /// Base for the two sale kinds; it holds only the cancel callback, which runs when the window
    /// closes without a decision or when the final dialog's No is picked.
    /// </summary>
    public abstract class Param
    {
        protected Param()
        {
        }

        public Action onCancel { get; set; }
    }

    /// <summary>
    /// Carries the owned items and the callback that receives that same list on confirmation.
    /// </summary>
    public class ItemSellParam : Param
    {
        public ItemSellParam()
        {
        }

        public List<UserItemBase> userItems { get; set; }
        public OnDecideMultiSellItem onDecide { get; set; }
    }

    /// <summary>
    /// Carries the extensions and the callback that receives that same list on confirmation.
    /// </summary>
    public class ExtensionSellParam : Param
    {
        public ExtensionSellParam()
        {
        }

        public List<UserExtensionLargeData> userExtensions { get; set; }
        public OnDecideMultiSellExtension onDecide { get; set; }
    }

    [SerializeField]
    private NumberImage _amount;

    [SerializeField]
    private NumberImage _totalCoin;

    [SerializeField]
    private CharacterPicture _character;

    [SerializeField]
    private TypingText _characterSerif;

    [SerializeField]
    private ListContainer _selectedItemList;

    private readonly string _itemDialogButtonLabelSpriteName = "btn_txt_close_blue";
    private readonly string _itemDialogButtonSpriteName = "btn_l_blue";

    /// <summary>
    /// Null when InitWithParam got no Param; SetUp is then skipped and OnClose fires neither
    /// callback.
    /// </summary>
    private Param _param;
    /// <summary>
    /// Set by the two buttons just before Close so that OnClose knows which one closed the window.
    /// </summary>
    private bool _isDecieded = false;
    /// <summary>
    /// False while a detail dialog is open and this window is popped down.
    /// </summary>
    private bool _isPopUp = true;

    #region WindowSceneRoot

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close and decide buttons
        WireTaps("OnTapClose", "OnTapDecide");
        // The prefab gave the selected items' list its item prefab.
        _selectedItemList.SetListItemPrefab(Resources.Load<ShopMultiSellListItem>("ShopMultiSellListItem"));
    }

    public override void Init()
    {
        base.Init();

        _character.SetUp(105, CharacterPicture.Size.Large, 0, 0, false);
        _characterSerif.text = string.Empty;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A value that is not a Param leaves _param null, and the list stays empty.
        _param = sceneParam as Param;

        if (_param != null)
        {
            SetUp();
        }
    }

    public override void Format()
    {
        _selectedItemList.Clear();

        base.Format();
    }

    /// <summary>
    /// Items are added without repositioning, and the list is laid out once after each loop. The
    /// total adds GetSaleCoin per item, or extensionSaleCoin per extension with a missing value
    /// counted as 0: values of 100, none and 50 give 150.
    /// </summary>
    private void SetUp()
    {
        _selectedItemList.Clear();
        int coinAmount = 0;
        int userItemCount = 0;

        if (_param is ItemSellParam)
        {
            var itemParam = _param as ItemSellParam;

            userItemCount = itemParam.userItems.Count;

            foreach (var item in itemParam.userItems)
            {
                var listItem = _selectedItemList.CreateListItem<ShopMultiSellListItem>(reposition: false);
                if (listItem != null)
                {
                    listItem.SetUp(item, OnSelectListItem);
                }

                coinAmount += item.GetSaleCoin();
            }

            _selectedItemList.Reposition();
        }
        else if (_param is ExtensionSellParam)
        {
            var extensionParam = _param as ExtensionSellParam;

            userItemCount = extensionParam.userExtensions.Count;

            foreach (var extension in extensionParam.userExtensions)
            {
                var listItem = _selectedItemList.CreateListItem<ShopMultiSellListItem>(reposition: false);
                if (listItem != null)
                {
                    listItem.SetUp(extension, OnSelectListItem);
                }

                coinAmount += extension.gameItem.extensionSaleCoin.HasValue ? extension.gameItem.extensionSaleCoin.Value : 0;
            }

            _selectedItemList.Reposition();
        }

        _totalCoin.SetNumber(coinAmount);
        // The count is shown against a fixed 20, so three items read 3/20.
        _amount.SetNumberFormat(string.Format("{0}/{1}", userItemCount, 20));
    }

    #endregion

    // ポップアップ完了フック
    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();
        
        _character.Speak(0.5f);
        _characterSerif.ChangeText(Localization.instance.Get("shop_confirm_multi_sell_serif"), 0.5f);
    }

    private void OnSelectListItem(object obj)
    {
        // Returns early without a pop object, since the window is hidden through it and
        // DialogPopUp needs it to bring the window back.
        if (obj == null || popObject == null)
        {
            return;
        }

        // 売りに出すウィンドウを非表示
        popObject.PopDown();
        _isPopUp = false;

        // Game items and extensions open their own detail dialogs styled with this window's blue
        // button sprites, and their close button calls DialogPopUp; any other value pops the
        // window straight back up.
        if (obj is UserGameItemLargeData)
        {
            var gameItem = obj as UserGameItemLargeData;
            var param = new EquipItemDialogWindow.GameItemWindowParams(
                              MyUserData.Instance.mainPlayer.fieldingPositionType,
                              null,
                              gameItem,
                              MyUserData.Instance.mainPlayer,
                              null,
                              null,
                              false,
                              false);

            param.closeButtonParams.onClicked = () => DialogPopUp();
            param.colorType = SpriteNameUtil.ColorType.Blue;
            param.closeButtonParams.spriteName = _itemDialogButtonLabelSpriteName;
            param.closeButtonParams.buttonSpriteName = _itemDialogButtonSpriteName;

            Beltelio.Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, param);
        }
        else if (obj is UserExtensionLargeData)
        {
            var extensionItem = obj as UserExtensionLargeData;

            var param = new ExtensionDialogWindow.WindowParam(SpriteNameUtil.ColorType.Blue,
                                                              isDisplayProtectIcon: false,
                                                              isCanChangeLock: false);

            param.userExtension = extensionItem;
            param.positionType = MyUserData.Instance.mainPlayer.fieldingPositionType;

            param.closeButtonParams.onClicked = () => DialogPopUp();
            param.closeButtonParams.spriteName = _itemDialogButtonLabelSpriteName;
            param.closeButtonParams.buttonSpriteName = _itemDialogButtonSpriteName;

            Beltelio.Singleton<SceneManager>.Instance.AddScene<ExtensionDialogWindow>(null, param);
        }
        else
        {
            DialogPopUp();
        }
    }

    // ダイアログ表示状態に戻す
    private void DialogPopUp()
    {
        // _isPopUp is set again only when the pop object exists, so TryClose keeps refusing
        // otherwise.
        if (popObject != null)
        {
            popObject.PopUp();
            _isPopUp = true;
        }
    }

    private void OnTapClose()
    {
        _isDecieded = false;

        // ウィンドウ閉じる
        Close();
    }

    private void OnTapDecide()
    {
        _isDecieded = true;

        // ウィンドウ閉じる
        Close();
    }

    /// <summary>
    /// The decided flag is cleared first so that a later close cannot reuse it. With a Param, a
    /// Yes/No dialog opens with text chosen by IsSellHighSkillLevelItem; Yes calls MultiSellDecide
    /// and No calls MultiSellCancel. Without a decision the cancel callback runs at once.
    /// base.OnClose runs in every branch, right after the dialog is opened.
    /// </summary>
    protected override void OnClose()
    {
        if (_isDecieded)
        {
            _isDecieded = false;

            if (_param == null)
            {
                base.OnClose();
                return;
            }

            // ゲーム要素を売りに出す時高スキルレベルの場合（Lv．2以上）
            bool isSellFlag = IsSellHighSkillLevelItem();

            string desc;
            if (isSellFlag)
            {
                desc = Localization.instance.Get("shop_multi_sell_high_skill_level_items_confirm");
            }
            else
            {
                desc = Localization.instance.Get("shop_multi_sell_confirm");
            }

            var title = Localization.instance.Get("shop_multi_sell_start");

            DialogWindow.Open(title, desc, new Button.ButtonParams(Button.CommonButtonSpriteName.NoBlue, () => MultiSellCancel(), SeId.Cancel, false, null, _itemDialogButtonSpriteName),
                                           new Button.ButtonParams(Button.CommonButtonSpriteName.YesBlue, () => MultiSellDecide(), SeId.Button, false, null, _itemDialogButtonSpriteName),
                                  null, false, null, SpriteNameUtil.ColorType.Blue);
        }
        else
        {
            MultiSellCancel();
        }

        base.OnClose();
    }

    // ゲーム要素を売りに出す時高スキルレベルの場合（Lv．2以上）
    private bool IsSellHighSkillLevelItem()
    {
        // Only item sales can trigger the warning, so extension sales return false. Returns true
        // at the first game item whose GetHigherSkillLevel is 2 or more; plain items are skipped.
        var itemParam = _param as ItemSellParam;

        if (itemParam == null)
        {
            return false;
        }

        foreach (var userItem in itemParam.userItems)
        {
            var gameItem = userItem as UserGameItemLargeData;

            if (gameItem == null)
            {
                continue;
            }

            if (gameItem.GetHigherSkillLevel() >= 2)
            {
                return true;
            }
        }

        return false;
    }

    // 決定
    private void MultiSellDecide()
    {
        if (_param == null)
        {
            return;
        }

        // Hands onDecide the same list that the window displayed; a missing callback is skipped.
        if (_param is ItemSellParam)
        {
            var itemParam = _param as ItemSellParam;

            if ((itemParam != null) && (itemParam.onDecide != null))
            {
                itemParam.onDecide(itemParam.userItems);
            }
        }
        else if (_param is ExtensionSellParam)
        {
            var extensionParam = _param as ExtensionSellParam;

            if ((extensionParam != null) && (extensionParam.onDecide != null))
            {
                extensionParam.onDecide(extensionParam.userExtensions);
            }
        }
    }

    // キャンセル
    private void MultiSellCancel()
    {
        if ((_param != null) && (_param.onCancel != null))
        {
            _param.onCancel();
        }
    }

    #region SceneMain

    public override bool TryClose()
    {
        // While a detail dialog covers the window, the back action is refused; otherwise it
        // behaves like the close button and so cancels.
        if (!_isPopUp)
        {
            return false;
        }

        OnTapClose();

        return true;
    }

    #endregion
}

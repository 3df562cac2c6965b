/*
 * Shop buy list for general items, built on ItemListSceneBase with blue colors, shop music, and
 * sorting by price or kind. The Set... overrides each append one OtherItemListItem.Param per
 * master shop entry to _paramList, using buy pricing and OnSelectCell, which opens that item's
 * purchase information. Initialization first fetches gold information and then continues with the
 * base setup whether the request succeeds or fails.
 */
using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Service;
using System;
using At.Pkgs.Logging;
using System.Collections.Generic;

public class ShopOtherScene : ItemListSceneBase
{
    // アイテム
    public static void OpenOther(ItemListSceneBase.ListType listType = ListType.All)
    {
        ItemListSceneBase.OpenInternal(typeof(ShopOtherScene), ItemListSceneBase.GetBuyOtherSceneParam(), listType);
    }

    // イベントアイテム
    public static void OpenEvent()
    {
        // Opens the ShopEventScene type rather than this one, with the event buy param and the All
        // list type.
        ItemListSceneBase.OpenInternal(typeof(ShopEventScene), ItemListSceneBase.GetBuyEventSceneParam(), ListType.All);
    }

    protected override SpriteNameUtil.ColorType _colorType
    {
        get { return SpriteNameUtil.ColorType.Blue; }
    }

    public override void Awake()
    {
        // The sort settings are filled in before base.Awake runs. The default copies the base
        // sort, kind ascending, and the user can choose between price and kind.
        _useSort = true;
        _baseSort.Set(SortType.Kind, SortOrder.Ascending);
        _defaultSort.Set(_baseSort);
        _sortTypes = new SortType[]
        {
            SortType.Price, SortType.Kind
        };

        base.Awake();
        WireTaps("OnTapBack"); // as the scene file wired
    }

    public override void InitAsync(Action onComplete)
    {
        // The returned gold values are not used. base.InitAsync runs on success and on error
        // alike, so the scene still finishes initializing after a failed request, and the error is
        // handed on afterwards.
        MarketServiceGenerated.New().GoldInformation(
            false,
            (int havingAmount, int free, int paid) =>
            {
                base.InitAsync(onComplete);
            },
            (metadata) =>
            {
                base.InitAsync(onComplete);

                SystemMessageManager.Instance.HandleError(metadata);
            });
    }

    public override BgmId bgmId { get { return BgmId.Shop; } }

    protected override void SetItemList(Obtero.Models.Data.ItemData.Category category)
    {
        // The event branch ignores the category and asks for every shop item with
        // isFilterOpenEvent set; other categories are filtered by the category passed in.
        List<ShopItemDataEntity> shopItemDataList;

        // もしイベントアイテムだったら
        if (category == Obtero.Models.Data.ItemData.Category.EventItem)
        {
            // イベント終了していてもイベントアイテムは表示する
            shopItemDataList = MasterDataManager.GetAllShopItems(isFilterOpenEvent: true);
        }
        else
        {
            shopItemDataList = MasterDataManager.GetAllShopItems(category);
        }

        // 各要素設定
        foreach (var shopItemData in shopItemDataList)
        {
            var param = new OtherItemListItem.Param(shopItemData,
                                                    OtherItemListItem.PriceType.Buy,
                                                    OtherItemListItem.SellType.Shop,
                                                    OnSelectCell);

            // 数保持
            _paramList.Add(param);
        }
    }

    // キューティー用アイテムのセット
    protected override void SetUserCutieItemList()
    {
        // Growth, cure and utility items are appended in that order, each with the same buy
        // parameters as the general list.
        var shopCutieGrowthItemList = MasterDataManager.GetShopCutieGrowthItems(false);

        foreach (var shopItemData in shopCutieGrowthItemList)
        {
            var param = new OtherItemListItem.Param(shopItemData,
                                                    OtherItemListItem.PriceType.Buy,
                                                    OtherItemListItem.SellType.Shop,
                                                    OnSelectCell);

            // 数保持
            _paramList.Add(param);
        }

        var shopCutieCureItemList = MasterDataManager.GetShopCutieCureItems(false);

        foreach (var shopItemData in shopCutieCureItemList)
        {
            var param = new OtherItemListItem.Param(shopItemData,
                                                    OtherItemListItem.PriceType.Buy,
                                                    OtherItemListItem.SellType.Shop,
                                                    OnSelectCell);

            // 数保持
            _paramList.Add(param);
        }

        var shopCutieUtilityItemList = MasterDataManager.GetShopCutieUtilityItems(false);

        foreach (var shopItemData in shopCutieUtilityItemList)
        {
            var param = new OtherItemListItem.Param(shopItemData,
                                                    OtherItemListItem.PriceType.Buy,
                                                    OtherItemListItem.SellType.Shop,
                                                    OnSelectCell);

            // 数保持
            _paramList.Add(param);
        }
    }

    // ショップで見えるがお店で購入はできないアイテムのセット
    protected override void SetShowOnlyItem()
    {
        // Show-only items get the same buy parameters and select handler as every other entry.
        var showOnlyItemDataList = MasterDataManager.GetAllShopItems(ItemData.Category.ShowOnlyItem);

        // 各要素設定
        foreach (var showOnlyItemData in showOnlyItemDataList)
        {
            var param = new OtherItemListItem.Param(showOnlyItemData,
                                                    OtherItemListItem.PriceType.Buy,
                                                    OtherItemListItem.SellType.Shop,
                                                    OnSelectCell);

            // 数保持
            _paramList.Add(param);
        }
    }

    protected void OnSelectCell(System.Object data)
    {
        // Every param built here wraps a ShopItemDataEntity; any other value would throw
        // InvalidCastException at this cast.
        ShopPurchaseProcess.Instanse.ShowShopItemInformation((ShopItemDataEntity)data);
    }

    /// <summary>
    /// Returning to the shop top passes its Buy state, while any other previous scene gets a plain
    /// back.
    /// </summary>
    private void OnTapBack()
    {
        // ショップトップから遷移してきた場合
        if (Singleton<SceneManager>.Instance.previousMainScene == typeof(ShopTopScene))
        {
            Singleton<SceneManager>.Instance.BackScene(ShopTopScene.State.Buy);
        }
        else
        {
            Singleton<SceneManager>.Instance.BackScene();
        }
    }

    #region SceneMain

    public override void OnAndroidBackButton()
    {
        // The Android back button takes the same route as the on-screen back button.
        OnTapBack();
    }

    #endregion

    #region IDialogMessageWindowHost

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }

    #endregion
}

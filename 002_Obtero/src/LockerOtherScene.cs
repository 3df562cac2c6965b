/*
 * Shows the user's locker of non-equipment items on top of ItemListSceneBase. Two static openers
 * set a shared flag and open the same scene type with different scene params; Awake reads the flag
 * to choose the sort options. The Set* overrides fill _paramList with list entries for each
 * category, and every entry routes taps to OnSelectCell. OnSelectCell picks a detail dialog by the
 * data's runtime type. Recovery items also get a use flow: a confirm dialog, a consume request for
 * one unit, and a result dialog whose close rebuilds the list.
 */
using Beltelio;
using Obtero;
using static Obtero.Const;

using Obtero.Models.Data;
using Obtero.Service;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LockerOtherScene : ItemListSceneBase
{

    [SerializeField]
    private ItemAmountDisplay _itemAmount;

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }


    /// <summary>
    /// The static flag is set before opening because Awake reads it to choose the sort types. It
    /// keeps its value until the next opener call.
    /// </summary>
    public static void OpenOther(ListType listType = ListType.All)
    {
        isExtensionAndSkillScene = false;
        OpenInternal(typeof(LockerOtherScene), GetOtherSceneParam(), listType);
    }
    public static void OpenExtensionAndSkillBook(ListType listType = ListType.All)
    {
        isExtensionAndSkillScene = true;
        OpenInternal(typeof(LockerOtherScene), GetExtensionAndSkillBookSceneParam(), listType);
    }



    public override void Awake()
    {
        this._useSort = true;
        // The default sort is newest acquisition first.
        this._defaultSort = new SortUtil.SortInfo(SortType.GetDate, SortOrder.Descending);
        // The extension and skill-book list takes its sort options from Const. Every other list
        // offers only acquisition date and amount.
        if (isExtensionAndSkillScene)
        {
            this._sortTypes = Const.skillNoteSelectSortType;
        }
        else
        {
            this._sortTypes = new SortType[] { SortType.GetDate, SortType.Amount };
        }



        base.Awake();
        WireTaps("OnTapBack"); // as the scene file wired
    }

    public override void Init()
    {
        base.Init();
        // The amount display follows the current _listType and is refreshed again in OnSelectTab
        // when the tab changes.
        _itemAmount.Setup(_listType, true);
    }

    protected override void OnSelectTab(int tabIndex)
    {
        base.OnSelectTab(tabIndex);
        _itemAmount.Setup(_listType, true);
    }

    protected override void SetItemList(ItemData.Category category)
    {
        // One list entry is created per user item in the requested category, in the order
        // MyUserData returns them.
        List<UserItemLargeData> list = MyUserData.Instance.GetUserItemByCategory(category);

        foreach (var item in list)
        {
            OtherItemListItem.Param param = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            this._paramList.Add(param);
        }
    }

    protected override void SetUserExtensionList()
    {
        foreach (var item in MyUserData.Instance.userExtensions)
        {
            // Extensions attached to a game item are left out. For example, an attached id of 5 is
            // skipped, while null or 0 counts as unattached and is listed.
            if (item.attachedUserGameItemId.HasValue && item.attachedUserGameItemId != 0)
            {
                continue;
            }

            OtherItemListItem.Param param = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            _paramList.Add(param);
        }
    }

    /// <summary>
    /// Growth, cure and utility items are appended one group after another, so they appear in that
    /// order.
    /// </summary>
    protected override void SetUserCutieItemList()
    {
        foreach (var item in MyUserData.Instance.cutieGrowthItems)
        {
            OtherItemListItem.Param growthItemParam = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            _paramList.Add(growthItemParam);
        }

        foreach (var item in MyUserData.Instance.cutieCureItems)
        {
            OtherItemListItem.Param cutieCureItemParam = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            _paramList.Add(cutieCureItemParam);
        }

        foreach (var item in MyUserData.Instance.cutieUtilityItems)
        {
            OtherItemListItem.Param cutieUtilityItemParam = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            _paramList.Add(cutieUtilityItemParam);
        }
    }

    protected override void SetSkillBookItemList()
    {
        foreach (var item in MyUserData.Instance.skillBooks)
        {
            OtherItemListItem.Param param = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            this._paramList.Add(param);
        }

        // Skill removers are added after the skill books, and only when that game function is
        // enabled.
        if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Obtero.Logic.ApplicationLogic.GameFunction.Enable_Skill_Remover))
        {
            foreach (var item in MyUserData.Instance.GetUserItemByCategory(ItemData.Category.SkillRemover))
            {
                OtherItemListItem.Param param = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
                this._paramList.Add(param);
            }
        }
    }

    protected override void SetShowOnlyItem()
    {
        // Only items in the ShowOnlyItem category are listed, and only when their type allows
        // display in the locker, either on its own or together with the shop.
        List<UserItemLargeData> list = MyUserData.Instance.userItems.FindAll(m => m.item.category == ItemData.Category.ShowOnlyItem
            && (m.item.type == ItemBase.ItemType.DisplayLockerOnly || m.item.type == ItemBase.ItemType.DisplayLockerAndShop));

        foreach (var item in list)
        {
            OtherItemListItem.Param param = new OtherItemListItem.Param(item, OtherItemListItem.PriceType.None, OtherItemListItem.SellType.None, OnSelectCell, false, null);
            this._paramList.Add(param);
        }
    }

    /// <summary>
    /// Each branch tests a different data type. Data that matches none of them opens nothing.
    /// </summary>
    private void OnSelectCell(object data)
    {
        if (data is UserItemLargeData)
        {
            UserItemLargeData userItem = (UserItemLargeData)data;
            ItemDialogWindow.WindowParams param = new ItemDialogWindow.WindowParams(userItem);

            // Only recovery items get a use button; every other item dialog opens without an
            // action button.
            if (userItem.item.category == ItemData.Category.RecoveryItem)
            {
                param.actionButtonParams = new Button.ButtonParams("btn_txt_use", () =>
                {
                    OnRequestUsingItem(userItem);
                }, playSound: SeId.Button);
                param.closeButtonParams.playSound = (int)SeId.SlideTab;
            }

            SceneManager.Instance.AddScene<ItemDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
        else if (data is UserExtensionLargeData)
        {
            // The extension dialog receives ResetList as its callback and uses the main player's
            // fielding position.
            ExtensionDialogWindow.WindowParam param = new ExtensionDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default, true, true, ResetList)
            {
                userExtension = (UserExtensionLargeData)data,
                positionType = MyUserData.Instance.mainPlayer.fieldingPositionType
            };
            SceneManager.Instance.AddScene<ExtensionDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
        else if (data is UserCutieGrowthItemData)
        {
            UserCutieGrowthItemData growthItem = data as UserCutieGrowthItemData;
            CutieItemDialogWindowBase.Param param = new CutieItemDialogWindowBase.Param(SpriteNameUtil.ColorType.Default, growthItem.cutieGrowthItemId);
            SceneManager.Instance.AddScene<CutieGrowthItemDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
        else if (data is UserCutieCureItemData)
        {
            UserCutieCureItemData cureItem = data as UserCutieCureItemData;
            CutieItemDialogWindowBase.Param param = new CutieItemDialogWindowBase.Param(SpriteNameUtil.ColorType.Default, cureItem.cutieCureItemId);
            SceneManager.Instance.AddScene<CutieCureItemDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
        else if (data is UserCutieUtilityItemData)
        {
            UserCutieUtilityItemData utilityItem = data as UserCutieUtilityItemData;
            CutieItemDialogWindowBase.Param param = new CutieItemDialogWindowBase.Param(SpriteNameUtil.ColorType.Default, utilityItem.cutieUtilityItemId);
            SceneManager.Instance.AddScene<CutieUtilityItemDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
        else if (data is UserSkillBookData)
        {
            SkillBookDialogWindowBase.ParamBase param = new SkillBookDialogWindowBase.ParamBase(data as UserSkillBookData, true, true, ResetList);
            SceneManager.Instance.AddScene<SkillBookDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
        }
    }

    /// <summary>
    /// Reapplies each cell's current parameters, which redraws the visible cells without rebuilding
    /// the list. SetList is used instead when item counts change.
    /// </summary>
    private void ResetList()
    {
        foreach (var cell in _listContainer.items)
        {
            cell.SetUp(cell.currentListItemParam);
        }
    }

    private void OnRequestUsingItem(UserItemLargeData userItem)
    {
        RecoveryItemEffectData effectData = userItem.item.GetRecoverItemEffect();

        // The confirm dialog always shows the amount held. It adds a physical row such as "30/100"
        // only when the item's effect restores physical.
        ItemParameterDialogWindow.WindowParam param = new ItemParameterDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default)
        {
            item = userItem.item,
            windowTitle = Localization.instance.Get("item_use_confirm_title"),
        };

        param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam
        {
            titleText = Localization.instance.Get("having_amount"),
            valueText = userItem.havingAmount.ToString(),
            parameterType = ItemParameterDialogWindow.ParameterType.None
        });

        if (effectData.physical > 0)
        {
            param.message = Localization.instance.Get("item_use_recovery_physical_confirm_message");
            param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam
            {
                titleText = Localization.instance.Get("physical"),
                valueText = string.Format("{0}/{1}", MyUserData.Instance.physical, MyUserData.Instance.maxPhysical),
                parameterType = ItemParameterDialogWindow.ParameterType.Physical
            });
        }

        param.decideButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
        {
            // Requests consumption of exactly one unit; errors are handed to SystemMessageManager.
            LockerServiceGenerated.New().RecoveryItemConsume(userItem.itemId, 1, OnSuccessRecoveryItemConsume, Beltelio.Singleton<SystemMessageManager>.Instance.HandleError);
        }, playSound: SeId.GetItem);
        param.closeButtonParams.playSound = (int)SeId.SlideTab;

        SceneManager.Instance.AddScene<ItemParameterDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
    }

    private void OnSuccessRecoveryItemConsume(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem)
    {
        // The result dialog reads the amount held from the userItem returned by the consume call.
        RecoveryItemEffectData effectData = userItem.item.GetRecoverItemEffect();

        ItemParameterDialogWindow.WindowParam param = new ItemParameterDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default)
        {
            item = userItem.item,
            windowTitle = Localization.instance.Get("item_use_complete_title")
        };

        param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam
        {
            titleText = Localization.instance.Get("having_amount"),
            valueText = userItem.havingAmount.ToString(),
            parameterType = ItemParameterDialogWindow.ParameterType.None
        });
        // Closing the result dialog rebuilds the whole list, so a used-up or reduced stack is
        // shown correctly.
        param.closeButtonParams.onClicked = () => { SetList(); };

        if (effectData.physical > 0)
        {
            param.message = Localization.instance.Get("item_use_recovery_physical_complete_message");
            param.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam
            {
                titleText = Localization.instance.Get("physical"),
                valueText = string.Format("{0}/{1}", MyUserData.Instance.physical, MyUserData.Instance.maxPhysical),
                parameterType = ItemParameterDialogWindow.ParameterType.Physical
            });
        }

        SceneManager.Instance.AddScene<ItemParameterDialogWindow>((SceneManager.OnFinishLoadingOnce)null, param);
    }

    private void OnTapBack()
    {
        SceneManager.Instance.BackScene();
    }

    /// <summary>
    /// The Android back button behaves the same as the on-screen back tap.
    /// </summary>
    public override void OnAndroidBackButton()
    {
        this.OnTapBack();
    }

    /// <summary>
    /// Because the field is static, it is shared by every instance and outlives the scene.
    /// </summary>
    private static bool isExtensionAndSkillScene = false;
}

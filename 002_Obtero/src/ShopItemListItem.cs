/*
 * Renders one shop list cell for either a store item to buy or an item the user owns and may sell.
 * Each SetUp call stores a ListItemParam in the base class, enables long tap only when a
 * long-select callback is given, and then redraws the cell. The redraw first restores the common
 * layout, then picks the price, icon, labels and sizes from the runtime type of the stored value.
 * Owned items with game elements get a taller layout with an experience bar, while equipped or
 * set-registered owned items are grayed or lose their select callback. The select effect is
 * toggled both by the multi-sell selection flag and by PlaySelect and StopSelect.
 */
using UnityEngine;
using System;
using Obtero.Models.Data;
using At.Pkgs.Logging;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Beltelio.Util;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView), typeof(ColorSelector))]
public class ShopItemListItem : ListItemBase
{
    private const string SPRITE_NAME_COIN = "icon_coin";
    private const string SPRITE_NAME_GOLD = "icon_gold_medium";

    // 共通のときの大きさ
    private const int BACKGROUND_COMMON_HEIGHT = 228;

    // ゲーム要素サエルのときの大きさ
    private const int BACKGROUND_SELL_GAMEITEM_HEIGHT = 258;

    [SerializeField]
    private ItemIcon _itemIconPrefab;

    [SerializeField]
    private Transform _itemIconRoot;
    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private UIWidget _background;

    [SerializeField]
    private BoxCollider _collider;

    [SerializeField]
    private Transform _moneyRootTransform;
    [SerializeField]
    private UISprite _moneyIcon;

    [SerializeField]
    private NumberImage _valueLabel;

    [SerializeField]
    private NumberImage _amount;

    [SerializeField]
    private GameObject _experienceRoot;
    
    [SerializeField]
    private UISlider _experienceSlider;
    
    [SerializeField]
    private GameObject _experienceMaxSign;
    
    // セル選択エフェクト
    [SerializeField]
    private Transform _selectEffectBottomTransfrom;

    [SerializeField]
    private UISprite _errorLabelSprite;

    [SerializeField]
    private SelectEffect _selectEffect;
    public SelectEffect selectEffect { get { return _selectEffect; } }

    // ゲーム要素なしサエルのときの所持金の高さ
    private readonly Vector3 MONEY_ROOT_COMMON_POSITION = new Vector3(1, -83.4f);

    // ゲーム要素サエルのときの所持金の高さ
    private readonly Vector3 MONEY_ROOT_SELL_GAMEITEM_HEIGHT = new Vector3(1, -113);

    // ゲーム要素サエルのときの選択エフェクトの高さ
    private readonly Vector3 SELECT_EFFECT_BOTTOM_SELL_GAMEITEM_HEIGHT = new Vector3(0, -31);

    // ゲーム要素なしサエルのときのコライダーのサイズ
    private readonly Vector3 COLLIDER_COMMON_POSITION = new Vector3(190, 230, 1);

    // ゲーム要素サエルのときのコライダーのサイズ
    private readonly Vector3 COLLIDER_SELL_GAMEITEM_POSITION = new Vector3(190, 260, 1);

    private bool _isSelectedMultiSellItem;
    public bool isSelectedMultiSellItem
    {
        get { return _isSelectedMultiSellItem; }
        // Showing or hiding the select effect here only switches its GameObject; unlike PlaySelect
        // and StopSelect it never calls Select on the effect.
        set
        {
            _isSelectedMultiSellItem = value;
            _selectEffect.gameObject.SetActive(_isSelectedMultiSellItem);
        }
    }

    /// <summary>
    /// Matches by GetId rather than by reference; returns false when either side is null or the
    /// stored value is not a ShopItemDataEntity, so a cell showing an owned item never equals a
    /// store item.
    /// </summary>
    public bool EqualData(ShopItemDataEntity data)
    {
        if ((data != null) && (listItemParam != null) && (listItemParam.val != null))
        {
            ShopItemDataEntity itemData = listItemParam.val as ShopItemDataEntity;
            return (itemData != null) && (itemData.GetId() == data.GetId());
        }
        return false;
    }

    /// <summary>
    /// Same id comparison for owned items; a cell holding a store item or no value gives false.
    /// </summary>
    public bool EqualData(UserItemBase data)
    {
        if ((data != null) && (listItemParam != null) && (listItemParam.val != null))
        {
            UserItemBase itemData = listItemParam.val as UserItemBase;
            return (itemData != null) && (itemData.id == data.id);
        }
        return false;
    }

    /// <summary>
    /// Only this overload forwards a long-select callback; the two typed overloads below build the
    /// param from the data and the select callback alone.
    /// </summary>
    public void SetUp(object data, Action<object> callback, Action<object> onLongSelect)
    {
        SetUp(new ListItemParam(data, callback, onLongSelect));
    }

    public void SetUp(ShopItemDataEntity shopItemData, Action<object> callback)
    {
        SetUp(new ListItemParam(shopItemData, callback));
    }

    public void SetUp(UserItemBase userItemData, Action<object> callback)
    {
        SetUp(new ListItemParam(userItemData, callback));
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // Long tap follows the param on every SetUp, so a null onLongSelect turns it off again on
        // a cell that had it before.
        isLongTapEnable = (listItemParam.onLongSelect != null);

        UpdateDisplay();
    }

    /// <summary>
    /// Both price colors are looked up by name on the ColorSelector that RequireComponent
    /// guarantees on this GameObject.
    /// </summary>
    public Color GetCoinValueColor()
    {
        return ColorSelector.GetColorByName("txt_coin_value");
    }

    public Color GetGoldValueColor()
    {
        return ColorSelector.GetColorByName("txt_gold_value");
    }

    /// <summary>
    /// Every layout value that the sell-game-item branch changes is first set back to its common
    /// value, so calling SetUp again on the same cell with another kind of data starts from the
    /// common layout. InitIcon runs first so that _itemIcon exists before any branch writes to it.
    /// </summary>
    private void UpdateDisplay()
    {
        InitIcon();

        // セルの色
        ColorGroupWidget colorWidget = gameObject.GetComponent<ColorGroupWidget>();
        if (colorWidget != null)
        {
            colorWidget.color = Color.white;
        }

        // 大きいアイコンかどうか
        bool isSellGameItem = false;

        // エラーラベルを見えなくする
        _errorLabelSprite.gameObject.SetActive(false);

        // 経験値表示を見えなくする
        _experienceRoot.SetActive(false);

        // 大きさ
        _background.height = BACKGROUND_COMMON_HEIGHT;

        // コインの位置
        _moneyRootTransform.transform.localPosition = MONEY_ROOT_COMMON_POSITION;

        // コインの大きさ
        _moneyIcon.transform.localScale = Vector3.one;

        // 選択エフェクトの高さ
        _selectEffectBottomTransfrom.localPosition = Vector3.zero;

        // コライダーの大きさ
        _collider.center = Vector3.zero;
        _collider.size = COLLIDER_COMMON_POSITION;

        if (listItemParam != null)
        {
            // Dataがストアアイテム
            if (listItemParam.val is ShopItemDataEntity)
            {
                ShopItemDataEntity shopItem = listItemParam.val as ShopItemDataEntity;
                _itemIcon.SetShopItemData(shopItem);
                // Store items are priced in gold or coin depending on IsGold; both branches show
                // GetPrice, and only the sprite and the color differ.
                if (shopItem.IsGold())
                {
                    _moneyIcon.spriteName = SPRITE_NAME_GOLD;
                    _valueLabel.SetNumber(shopItem.GetPrice());
                    _valueLabel.color = GetGoldValueColor();
                }
                else
                {
                    _moneyIcon.spriteName = SPRITE_NAME_COIN;
                    _valueLabel.SetNumber(shopItem.GetPrice());
                    _valueLabel.color = GetCoinValueColor();
                }
            }

            // Dataがユーザーが持っているアイテム
            else if (listItemParam.val is UserItemBase)
            {
                UserItemBase userItem = listItemParam.val as UserItemBase;

                // Owned items are sold for coin whatever their type, so the coin sprite is set
                // before the game-item check.
                _moneyIcon.spriteName = SPRITE_NAME_COIN;

                // Dataがゲーム要素あるアイテムかどうか
                if (listItemParam.val is UserGameItemLargeData)
                {
                    isSellGameItem = true;

                    // Game items are drawn at quantity 1 with the lock icon enabled, and their
                    // count badge is hidden instead of showing an amount.
                    UserGameItemLargeData gameItem = (UserGameItemLargeData)userItem;
                    _itemIcon.isDisplayLockIcon = true;
                    _itemIcon.SetGameItemData(gameItem, 1);

                    // 個数は見えなくする
                    _amount.gameObject.SetActive(false);

                    // 大きさ
                    _background.height = BACKGROUND_SELL_GAMEITEM_HEIGHT;

                    // コインの位置，選択エフェクトの高さ，コライダーの位置は
                    // ゲーム要素サエルのときは変える
                    _moneyRootTransform.localPosition = MONEY_ROOT_SELL_GAMEITEM_HEIGHT;
                    _selectEffectBottomTransfrom.localPosition = SELECT_EFFECT_BOTTOM_SELL_GAMEITEM_HEIGHT;
                    // The collider grows by 30 in y (230 to 260) and its center moves by half the
                    // difference, (230 - 260) / 2 = -15, so the box spans -145 to 115 instead of
                    // -115 to 115: the top edge stays put and the extra height goes downward,
                    // matching the background growing from 228 to 258.
                    _collider.size = COLLIDER_SELL_GAMEITEM_POSITION;

                    // 大きさが変わるとコライダーの位置も変わる
                    _collider.center = (COLLIDER_COMMON_POSITION - COLLIDER_SELL_GAMEITEM_POSITION) / 2f;                    
                    
                    // 経験値
                    SetupExperience(gameItem.experiencePoint, gameItem.gameItem.maxExperiencePoint);

                    // 装備しているか
                    if (gameItem.isEquipped)
                    {
                        // メイン装備できるアイテムかどうか
                        if (gameItem.IsMainEquiped())
                        {
                            // メイン装備アイテム装備中
                            SetErrorLabelSprite("label_txt_equiped_main");
                        }
                        else
                        {
                            // サブ装備アイテム装備中
                            SetErrorLabelSprite("label_txt_equiped_sub");
                        }

                        // Equipped game items are grayed but keep their select callback, unlike
                        // equipped plain items below, which lose it.
                        if (colorWidget != null)
                        {
                            colorWidget.color = Color.gray;
                        }
                    }

                    // 装備セット登録してるか
                    else if (gameItem.isRegisteredEquipmentSet)
                    {
                        // 装備セット登録済みアイテム表示
                        SetErrorLabelSprite("label_txt_equiped_set");

                        if (colorWidget != null)
                        {
                            colorWidget.color = Color.gray;
                        }
                    }
                }

                // Dataがゲーム要素ないアイテム
                else if (listItemParam.val is UserItemLargeData)
                {
                    UserItemLargeData item = (UserItemLargeData)userItem;
                    _itemIcon.SetItemData(item.itemId, 1);
                    int havingAmount = item.havingAmount;
                    // The count badge appears only for more than one; an amount of 1 or 0 hides
                    // it.
                    if (havingAmount > 1)
                    {
                        _amount.gameObject.SetActive(true);
                        _amount.SetNumber(havingAmount);
                    }
                    else
                    {
                        _amount.gameObject.SetActive(false);
                    }

                    // 装備しているか
                    if (item.isEquipped)
                    {
                        // 装備中
                        SetErrorLabelSprite("label_txt_equiped");

                        // 装備中のアイテムは売ることできない
                        listItemParam.onSelect = null;
                    }

                    // 装備セットに登録しているか
                    else if (item.isRegisteredEquipmentSet)
                    {
                        // 装備セット登録済みアイテム表示
                        SetErrorLabelSprite("label_txt_equiped_set");

                        // 装備セットに登録しているアイテムは売ることできない
                        listItemParam.onSelect = null;
                    }
                }

                // 値段
                _valueLabel.SetNumber(userItem.GetSaleCoin());
                // The sale price comes from GetSaleCoin and uses the coin color for every owned
                // item.
                _valueLabel.color = GetCoinValueColor();
            }

            // MakePixelPerfect resizes the sprite to the chosen icon; the 0.85 scale for game
            // items is then applied to the transform, on top of the Vector3.one reset at the start
            // of the redraw.
            _moneyIcon.MakePixelPerfect();

            // 大きいアイコンかどうか
            if (isSellGameItem)
            {
                // コインの大きさ
                _moneyIcon.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
        }
        else
        {
            // Without a param the cell shows the error icon, no count and a price of 0, while the
            // other widgets keep the common values set above.
            _itemIcon.SetErrorData(1);

            _amount.gameObject.SetActive(false);
            _valueLabel.SetNumber(0);
        }
    }

    // エラーラベルSPを設定
    private void SetErrorLabelSprite(string spriteName)
    {
        // The label is hidden at the start of every redraw and shown only here, so at most one
        // label, the last one set, is visible.
        _errorLabelSprite.spriteName = spriteName;
        _errorLabelSprite.MakePixelPerfect();
        _errorLabelSprite.gameObject.SetActive(true);
    }

    // アイテムアイコンを生成
    private void InitIcon()
    {
        // The clone is made once and kept in _itemIcon, so later redraws reuse it; nothing is
        // created while the object is inactive or when no prefab is set, and an icon assigned in
        // the inspector is used as is.
        if (gameObject.activeSelf && _itemIcon == null && _itemIconPrefab != null)
        {
            _itemIcon = ObjectUtil.CloneGameObject(_itemIconPrefab, _itemIconRoot);
            _itemIcon.depth = 40;
        }
    }

    // 経験値バー表示
    private void SetupExperience(int currentExp, int maxExp)
    {
        // 経験値設定
        _experienceRoot.SetActive(true);
        // The fill is the plain ratio, e.g. 30 of 120 gives 0.25; the max sign shows only when
        // that ratio is within float epsilon of 1, as with 120 of 120.
        _experienceSlider.value = (float)currentExp / (float)maxExp;
        _experienceMaxSign.SetActive((Math.Abs(_experienceSlider.value - 1f) < Mathf.Epsilon));
    }

    // 選択エフェクトを再生
    public void PlaySelect()
    {
        // The effect's GameObject is activated before Select is called on it.
        _selectEffect.gameObject.SetActive(true);
        _selectEffect.Select();        
    }

    // 選択エフェクトを停止
    public void StopSelect()
    {
        // Stopping leaves the effect hidden, the same state the multi-sell flag produces when it
        // is cleared.
        _selectEffect.gameObject.SetActive(false);
        _selectEffect.Select(false);
    }
}

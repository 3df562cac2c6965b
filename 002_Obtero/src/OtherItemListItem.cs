/*
 * Shows one item row for owned items, extensions, skill books and shop goods, optionally with a
 * coin or gold price and a multi-sell selection mark. The Param constructor derives summary fields
 * (date, amount, name, price, order, grade and skill values) from whichever data type it wraps.
 * SetUp resets the shared widgets and then dispatches on the same value's type to a SetupWith
 * method, which fills the icon, amount, name, explanation and price. ShowPrice is the shared step
 * that turns the price widget on and picks its sprite and color by currency.
 */
using System;
using Obtero;
using Obtero.Models.Data;
using Beltelio.Util;
using UnityEngine;

public class OtherItemListItem : ListItemBase
{
    /// <summary>
    /// Of these values, only Sell is tested in the shown methods. With Sell, owned-item, extension,
    /// cutie and skill book rows show a price, and with None or Buy they show none. Shop item rows
    /// show their price whatever the value is.
    /// </summary>
    public enum PriceType
    {
        None,
        Buy,
        Sell
    }

    /// <summary>
    /// Used only for UserItemLargeData: None gives Param.price 0, and Shop takes
    /// GetSalePriceBySort.
    /// </summary>
    public enum SellType
    {
        None,
        Shop
    }

    /// <summary>
    /// Every value is fixed at construction except isSelected. When val matches none of the tested
    /// types, each derived field keeps its default: zero, a null name and a default DateTime.
    /// </summary>
    public class Param : ListItemParam
    {
        public PriceType priceType { get; private set; }

        public DateTime date { get; private set; }

        public int amount { get; private set; }

        public string name { get; private set; }

        public int price { get; private set; }

        public SellType sellType { get; private set; }

        public int sortOrder { get; private set; }

        public int personalityId { get; private set; }

        public int skillLevel { get; private set; }

        public int grade { get; private set; }

        public bool isSelected { get; set; }

        /// <summary>
        /// onLongSelect defaults to null, and SetUp treats that as long taps being disabled.
        /// </summary>
        public Param(object val, PriceType priceType, SellType sellType, Action<object> onSelect, bool isSelected = false, Action<object> onLongSelect = null) : base(val, onSelect, onLongSelect)
        {
            this.priceType = priceType;
            this.sellType = sellType;
            this.isSelected = isSelected;
            // The type tests run in order and the first match wins, so a value that derives from
            // two tested types takes the earlier branch. Shop entries leave date unset and use an
            // amount of 1, while owned entries copy their having amount.
            if (val is UserItemLargeData)
            {
                UserItemLargeData userItem = (UserItemLargeData)val;
                date = userItem.lastGotAt;
                amount = userItem.havingAmount;
                name = userItem.item.name;
                switch (this.sellType)
                {
                    case SellType.None:
                        price = 0;
                        break;
                    case SellType.Shop:
                        price = userItem.GetSalePriceBySort();
                        break;
                }
            }
            else if (val is UserExtensionLargeData)
            {
                UserExtensionLargeData userExtension = (UserExtensionLargeData)val;
                date = userExtension.createdAt;
                amount = 1;
                name = userExtension.elementalAttribute.ExtensionName();
                // An extension counts as one item, and its price here comes from GetSortPrice, not
                // from the extensionSaleCoin value that SetupWithUserExtension shows.
                price = userExtension.gameItem.GetSortPrice();
                grade = userExtension.grade;
            }
            else if (val is ShopItemDataEntity)
            {
                ShopItemDataEntity shopItem = (ShopItemDataEntity)val;
                amount = 1;
                name = shopItem.GetName();
                price = shopItem.GetSortPrice();
                // sortOrder is set only for shop entries, through SortOrderExt.
                sortOrder = SortOrderExt.GetSortOrder(shopItem);
            }
            else if (val is ShopCutieGrowthItemLargeData)
            {
                ShopCutieGrowthItemLargeData shopCutieGrowthItem = (ShopCutieGrowthItemLargeData)val;
                amount = 1;
                name = shopCutieGrowthItem.GetName();
                price = shopCutieGrowthItem.GetSortPrice();
                sortOrder = SortOrderExt.GetSortOrder(shopCutieGrowthItem);
            }
            else if (val is ShopCutieCureItemLargeData)
            {
                ShopCutieCureItemLargeData shopCutieCureItem = (ShopCutieCureItemLargeData)val;
                amount = 1;
                name = shopCutieCureItem.GetName();
                price = shopCutieCureItem.GetSortPrice();
                sortOrder = SortOrderExt.GetSortOrder(shopCutieCureItem);
            }
            else if (val is ShopCutieUtilityItemLargeData)
            {
                ShopCutieUtilityItemLargeData shopCutieUtilityItem = (ShopCutieUtilityItemLargeData)val;
                amount = 1;
                name = shopCutieUtilityItem.GetName();
                price = shopCutieUtilityItem.GetSortPrice();
                sortOrder = SortOrderExt.GetSortOrder(shopCutieUtilityItem);
            }
            else if (val is UserCutieGrowthItemData)
            {
                UserCutieGrowthItemData userCutieGrowthItem = (UserCutieGrowthItemData)val;
                date = userCutieGrowthItem.createdAt;
                amount = userCutieGrowthItem.havingAmount;
                name = userCutieGrowthItem.GetName();
                price = userCutieGrowthItem.GetSaleCoin();
            }
            else if (val is UserCutieCureItemData)
            {
                UserCutieCureItemData userCutieCureItem = (UserCutieCureItemData)val;
                date = userCutieCureItem.createdAt;
                amount = userCutieCureItem.havingAmount;
                name = userCutieCureItem.GetName();
                price = userCutieCureItem.GetSaleCoin();
            }
            else if (val is UserCutieUtilityItemData)
            {
                UserCutieUtilityItemData userCutieUtilityItem = (UserCutieUtilityItemData)val;
                date = userCutieUtilityItem.createdAt;
                amount = userCutieUtilityItem.havingAmount;
                name = userCutieUtilityItem.GetName();
                price = userCutieUtilityItem.GetSaleCoin();
            }
            else if (val is UserSkillBookData)
            {
                // Only skill books fill personalityId and skillLevel; grade is set here and for
                // extensions.
                UserSkillBookData userCutieSkillData = (UserSkillBookData)val;
                date = userCutieSkillData.createdAt;
                amount = userCutieSkillData.havingAmount;
                name = userCutieSkillData.master.name;
                price = userCutieSkillData.master.saleCoin;
                personalityId = userCutieSkillData.personalityId;
                skillLevel = userCutieSkillData.skillLevel;
                grade = userCutieSkillData.grade;
            }
        }
    }

    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private NumberImage _amountNumberImage;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private GameObject _shortExplanationObj;

    [SerializeField]
    private UILabel _shortExplanationCaption;

    [SerializeField]
    private UILabel _shortExplanationLabel;

    [SerializeField]
    private OtherItemAbilityTable _abilityTable;

    [SerializeField]
    private GameObject _extensionRoot;

    [SerializeField]
    private UILabel _normalSkillName;

    [SerializeField]
    private UILabel _activeSkillName;

    [SerializeField]
    private GameObject _priceObj;

    [SerializeField]
    private UISprite _priceSprite;

    [SerializeField]
    private NumberImage _priceLabel;

    [SerializeField]
    private GameObject _selectedIcon;

    private bool _isSelectedMultiSell;

    /// <summary>
    /// The price widget sits low by default and moves up for extensions. SetUp restores the default
    /// each time, so a row set up again after an extension shows the price in the usual place.
    /// </summary>
    private static readonly Vector3 _priceDefaultPosition = new Vector3(0f, -67f, 0f);
    private static readonly Vector3 _priceExtensionPosition = new Vector3(0f, 63f, 0f);

    private const string SPRITE_NAME_COIN = "icon_coin";

    private const string SPRITE_NAME_GOLD = "icon_gold_medium";

    public GameObject selectedIcon
    {
        get { return _selectedIcon; }
    }

    /// <summary>
    /// Setting this also toggles the selected icon to match. The icon is optional, and the flag is
    /// still stored when the icon is missing.
    /// </summary>
    public bool isSelectedMultiSell
    {
        get
        {
            return _isSelectedMultiSell;
        }
        set
        {
            _isSelectedMultiSell = value;
            if (_selectedIcon != null)
                _selectedIcon.SetActive(_isSelectedMultiSell);
        }
    }

    /// <summary>
    /// Named colors for the price number, chosen by ShowPrice according to the currency.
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
    /// Turns off the amount, explanation, extension and price widgets and resets the icon, the
    /// color group and the price position, so earlier content does not carry over. The SetupWith
    /// methods then turn on only what their type needs. A val of no tested type leaves the row in
    /// this reset state.
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var param = (OtherItemListItem.Param)listItemParam;
        // Long taps are enabled only when a long-select callback was given.
        isLongTapEnable = param.onLongSelect != null;

        _itemIcon.FormatData();

        var colorGroup = gameObject.GetComponent<ColorGroupWidget>();
        if (colorGroup != null)
        {
            colorGroup.color = Color.white;
        }

        _amountNumberImage.gameObject.SetActive(false);

        _shortExplanationObj.SetActive(false);
        _extensionRoot.gameObject.SetActive(false);
        _priceObj.SetActive(false);

        isSelectedMultiSell = param.isSelected;

        _priceObj.transform.localPosition = _priceDefaultPosition;

        if (param.val is UserItemLargeData)
        {
            SetupWithUserItem((UserItemLargeData)param.val, param.priceType);
        }
        else if (param.val is UserExtensionLargeData)
        {
            SetupWithUserExtension((UserExtensionLargeData)param.val, param.priceType);
        }
        else if (param.val is ShopItemDataEntity)
        {
            SetupWithShopItem((ShopItemDataEntity)param.val);
        }
        else if (param.val is CutieItemEntity)
        {
            // Cutie item and skill book rows take the amount that Param copied from havingAmount.
            SetupWithUserCutieItem((CutieItemEntity)param.val, param.amount, param.priceType);
        }
        else if (param.val is UserSkillBookData)
        {
            SetupWithSkillBook((UserSkillBookData)param.val, param.amount, param.priceType);
        }
    }

    /// <summary>
    /// The shown sale price comes from GetSaleCoin in coins, a separate call from the
    /// GetSalePriceBySort value in Param.price.
    /// </summary>
    void SetupWithUserItem(UserItemLargeData userItem, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(userItem.GetSaleCoin(), false);
        }

        _itemIcon.SetItemData(userItem.itemId);

        // The count is shown only above one: 3 shows "3", while 1 or 0 hides it. The other
        // SetupWith methods follow the same rule.
        if (userItem.havingAmount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(userItem.havingAmount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = userItem.item.name;
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = userItem.item.shortExplanation;
    }

    /// <summary>
    /// Shows the extension block with skill names and the ability table, lifts the price above it,
    /// and turns on the lock icon before the icon data is set.
    /// </summary>
    void SetupWithUserExtension(UserExtensionLargeData userExt, PriceType priceType)
    {
        _extensionRoot.gameObject.SetActive(true);
        _priceObj.transform.localPosition = _priceExtensionPosition;

        if (priceType == PriceType.Sell)
        {
            ShowPrice(userExt.gameItem.extensionSaleCoin.Value, false);
        }

        _itemIcon.isDisplayLockIcon = true;
        _itemIcon.SetExtensionData(userExt);
        _nameLabel.text = userExt.elementalAttribute.ExtensionName();

        // When the normal or active skill is missing, its label shows the fixed no-skill text
        // instead.
        _normalSkillName.text = userExt.normalSkillData != null ? userExt.normalSkillData.skillNameWithLv : "無技能";
        _activeSkillName.text = userExt.activeSkillData != null ? userExt.activeSkillData.skillNameWithLv : "無技能";

        _abilityTable.Setup(userExt);
    }

    /// <summary>
    /// Shop items always show a price, in gold when IsGold is true and in coins otherwise.
    /// </summary>
    void SetupWithShopItem(ShopItemDataEntity shopItem)
    {
        ShowPrice(shopItem.GetPrice(), shopItem.IsGold());
        _itemIcon.SetShopItemData(shopItem);

        if (shopItem.GetAmount() > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(shopItem.GetAmount());
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = shopItem.GetName();
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = shopItem.GetShortExplanation();
    }

    /// <summary>
    /// Picks the icon setter by the concrete cutie item type; another CutieItemEntity type leaves
    /// the icon as FormatData left it.
    /// </summary>
    void SetupWithUserCutieItem(CutieItemEntity cutieItem, int amount, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(cutieItem.GetSaleCoin(), false);
        }

        if (cutieItem is UserCutieGrowthItemData)
        {
            _itemIcon.SetCutieGrowthItemData(cutieItem.GetItemId());
        }
        else if (cutieItem is UserCutieCureItemData)
        {
            _itemIcon.SetCutieCureItemData(cutieItem.GetItemId());
        }
        else if (cutieItem is UserCutieUtilityItemData)
        {
            _itemIcon.SetCutieUtilityItemData(cutieItem.GetItemId());
        }

        if (amount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(amount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = cutieItem.GetName();
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = cutieItem.GetShortExplanation();
    }

    /// <summary>
    /// These overloads take shop cutie items. With Sell they show the shop price in the item's own
    /// currency, and they set the icon from the item's id.
    /// </summary>
    void SetupWithCutieItem(ShopCutieGrowthItemLargeData cutieItem, int amount, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(cutieItem.GetPrice(), cutieItem.IsGold());
        }

        _itemIcon.SetCutieGrowthItemData(cutieItem.cutieGrowthItemId);

        if (amount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(amount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = cutieItem.GetName();
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = cutieItem.GetShortExplanation();
    }

    void SetupWithCutieItem(ShopCutieCureItemLargeData cutieItem, int amount, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(cutieItem.GetPrice(), cutieItem.IsGold());
        }

        _itemIcon.SetCutieCureItemData(cutieItem.cutieCureItemId);

        if (amount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(amount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = cutieItem.GetName();
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = cutieItem.GetShortExplanation();
    }

    void SetupWithCutieItem(ShopCutieUtilityItemLargeData cutieItem, int amount, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(cutieItem.GetPrice(), cutieItem.IsGold());
        }

        _itemIcon.SetCutieUtilityItemData(cutieItem.cutieUtilityItemId);

        if (amount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(amount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = cutieItem.GetName();
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = cutieItem.GetShortExplanation();
    }

    /// <summary>
    /// In sell mode the row is recolored: the color group becomes white, the caption white with a
    /// fixed outline color, and the explanation a fixed darker color. SetUp does not reset the
    /// caption and explanation colors.
    /// </summary>
    void SetupWithSkillBook(UserSkillBookData skillBook, int amount, PriceType priceType)
    {
        if (priceType == PriceType.Sell)
        {
            ShowPrice(skillBook.master.saleCoin, false);

            var colorGroup = gameObject.GetComponent<ColorGroupWidget>();
            if (colorGroup != null)
            {
                colorGroup.color = Color.white;
            }

            if (_shortExplanationCaption != null)
            {
                _shortExplanationCaption.color = Color.white;
                _shortExplanationCaption.effectColor = ColorUtil.HexToColor("cc5500");
            }

            _shortExplanationLabel.color = ColorUtil.HexToColor("883322");
        }

        _itemIcon.isDisplayLockIcon = true;
        _itemIcon.SetSkillBookData(skillBook);

        if (amount > 1)
        {
            _amountNumberImage.gameObject.SetActive(true);
            _amountNumberImage.SetNumber(amount);
        }
        else
        {
            _amountNumberImage.gameObject.SetActive(false);
        }

        _nameLabel.text = skillBook.master.name;
        _shortExplanationObj.SetActive(true);
        _shortExplanationLabel.text = skillBook.master.explanation;
    }

    /// <summary>
    /// Switches the sprite between the coin and gold names, and MakePixelPerfect then resizes it to
    /// the new sprite's native size. The number color follows the same currency choice.
    /// </summary>
    void ShowPrice(int price, bool isGold)
    {
        _priceObj.SetActive(true);

        _priceSprite.spriteName = isGold ? SPRITE_NAME_GOLD : SPRITE_NAME_COIN;
        _priceSprite.MakePixelPerfect();

        _priceLabel.SetNumber(price);
        _priceLabel.color = isGold ? GetGoldValueColor() : GetCoinValueColor();
    }
}

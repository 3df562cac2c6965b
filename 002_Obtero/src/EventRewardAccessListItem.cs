/*
 * Renders one cell of the reward catalogue from the rows that share a cell position. The param
 * holds those rows and answers three questions about them. SetUp uses the answers to turn on
 * exactly one of three layouts: a title, one icon with a name and description, or two icons with a
 * shared name and description. Icons are cloned from a prefab the first time a slot needs one and
 * are reused on later setups. SetUpIcon fills each icon from the row's product type and background
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

using static Obtero.Const;

public class EventRewardAccessListItem : ListItemBase
{
    public class EventRewardAccessListItemParam : ListItemParam
    {
        /// <summary>
        /// The constructor replaces this initial empty list with the list it is given, holding that
        /// list's reference rather than a copy.
        /// </summary>
        public List<EventRewardListData> dataLists = new List<EventRewardListData>();

        public EventRewardAccessListItemParam(List<EventRewardListData> dataLists)
            : base(null, null)
        {
            this.dataLists = dataLists;
        }

        /// <summary>
        /// Only the first row is checked. The scene sorts the rows of a cell by ascending category,
        /// so a category-1 row comes ahead of categories 2 to 5.
        /// </summary>
        public bool IsTitle()
        {
            return dataLists[0].category == 1;
        }

        /// <summary>
        /// True if any row sits at icon position 2. A cell whose rows use only position 1, or no
        /// position, gets the one-icon layout.
        /// </summary>
        public bool IsTwoIcons()
        {
            return dataLists.FindIndex(e => e.iconPosition == 2) >= 0;
        }

        /// <summary>
        /// True if any row of the cell has category 5. This only drives whether the pick-up marker
        /// is shown.
        /// </summary>
        public bool IsPickUp()
        {
            return dataLists.FindIndex(e => e.category == 5) >= 0;
        }
    }

    /// <summary>The category of a row of the reward catalogue (1 is the title, 5 the pick-up marker).</summary>
    private enum RewardListType
    {
        ITEM = 2,
        NAME = 3,
        DESCRIPTION = 4,
    }

    /// <summary>The background of a reward's icon.</summary>
    private enum IconType
    {
        Normal = 1,
        Gold = 2,
        Blue = 3,
        Green = 4,
        Pink = 5,
        Red = 6,
    }

    /// <summary>
    /// The param from the latest SetUp; rows are read from it while laying out.
    /// </summary>
    private EventRewardAccessListItemParam _param;

    [SerializeField]
    private GameObject _titleRoot;

    [SerializeField]
    private UILabel _titleLabel;

    [SerializeField]
    private GameObject _oneIconRoot;

    [SerializeField]
    private UILabel _oneIconNameLabel;

    [SerializeField]
    private UILabel _oneIconItemDescriptionLabel;

    [SerializeField]
    private GameObject _oneIconPickUp;

    [SerializeField]
    private GameObject _twoIconsRoot;

    [SerializeField]
    private UILabel _twoIconNameLabel;

    [SerializeField]
    private UILabel _twoIconItemDescriptionLabel;

    [SerializeField]
    private GameObject _twoIconsPickUp;

    [SerializeField]
    private ItemIcon _itemIconPrefab;

    [SerializeField]
    private Transform _oneItemIconRoot;

    [SerializeField]
    private Transform _leftIconItemIconRoot;

    [SerializeField]
    private Transform _rightIconItemIconRoot;

    /// <summary>
    /// The three icon fields start null and are filled by SetUpIcon on first use, so a reused row
    /// keeps its icons and only refreshes their contents.
    /// </summary>
    private ItemIcon _oneItemIcon;

    private ItemIcon _leftItemIcon;

    private ItemIcon _rightItemIcon;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // The checks run in priority order. A title cell wins even if it also has a second icon,
        // and anything that is neither a title nor two-icon falls to the one-icon layout.
        _param = listItemParam as EventRewardAccessListItemParam;
        if(_param.IsTitle())
        {
            _titleRoot.SetActive(true);
            _oneIconRoot.SetActive(false);
            _twoIconsRoot.SetActive(false);
            _titleLabel.text = _param.dataLists[0].summaryName;
        }
        else if(_param.IsTwoIcons())
        {
            _titleRoot.SetActive(false);
            _oneIconRoot.SetActive(false);
            _twoIconsRoot.SetActive(true);
            EventRewardListData data = null;
            // The loop visits categories 2, 3 and 4 in turn, and the switch picks the row for
            // each. For the item category two rows are looked up, one per icon position: rows
            // (category 2, position 1) and (category 2, position 2) fill the left and right slots.
            for(int i=(int)RewardListType.ITEM; i<=(int)RewardListType.DESCRIPTION; ++i)
            {
                switch(i)
                {
                    case (int)RewardListType.ITEM:
                    {
                        data = _param.dataLists.Find(e => (e.category == (int)RewardListType.ITEM && e.iconPosition == 1));
                        SetUpIcon(ref _leftItemIcon, data, _leftIconItemIconRoot);
                        data = _param.dataLists.Find(e => (e.category == (int)RewardListType.ITEM && e.iconPosition == 2));
                        SetUpIcon(ref _rightItemIcon, data, _rightIconItemIconRoot);
                        break;
                    }
                    case (int)RewardListType.NAME:
                    {
                        // The name comes from the category-3 row's caption and the description
                        // from the category-4 row's explanation; the first matching row wins.
                        data = _param.dataLists.Find(e => e.category == (int)RewardListType.NAME);
                        _twoIconNameLabel.text = data.caption;
                        break;
                    }
                    case (int)RewardListType.DESCRIPTION:
                    {
                        data = _param.dataLists.Find(e => e.category == (int)RewardListType.DESCRIPTION);
                        _twoIconItemDescriptionLabel.text = data.explanation;
                        break;
                    }
                }
            }
            // The pick-up marker is shown or hidden on every setup, so a reused row does not keep
            // the previous cell's state.
            _twoIconsPickUp.SetActive(_param.IsPickUp());
        }
        else
        {
            _titleRoot.SetActive(false);
            _oneIconRoot.SetActive(true);
            _twoIconsRoot.SetActive(false);
            EventRewardListData data = null;
            for(int i=(int)RewardListType.ITEM; i<=(int)RewardListType.DESCRIPTION; ++i)
            {
                // Here the row is looked up by the loop's category itself. Only one item row is
                // used: the first with category 2, whatever its icon position.
                data = _param.dataLists.Find(e => e.category == i);
                switch(i)
                {
                    case (int)RewardListType.ITEM:
                    {
                        SetUpIcon(ref _oneItemIcon, data, _oneItemIconRoot);
                        break;
                    }
                    case (int)RewardListType.NAME:
                    {
                        _oneIconNameLabel.text = data.caption;
                        break;
                    }
                    case (int)RewardListType.DESCRIPTION:
                    {
                        _oneIconItemDescriptionLabel.text = data.explanation;
                        break;
                    }
                }
            }
            // This is the same pick-up rule as the two-icon layout, applied to the one-icon
            // layout's own marker.
            _oneIconPickUp.SetActive(_param.IsPickUp());
        }
    }

    /// <summary>
    /// A clone is made under itemRoot only when the field passed in is still null, and is kept in
    /// that field for the row's later setups.
    /// </summary>
    private void SetUpIcon(ref ItemIcon icon, EventRewardListData data, Transform itemRoot)
    {
        if(icon == null)
        {
            icon = Beltelio.Util.ObjectUtil.CloneGameObject(_itemIconPrefab, itemRoot);
        }

        // productNumber and productType are read with .Value, so both must be set on any row
        // passed here. The id is not used for coins.
        var id = data.productNumber.Value;
        switch(data.productType.Value)
        {
        // Coin icons get a fixed amount of 1. The item-like types pass the id with a quantity of
        // 1, and skill books pass false as the second argument. A type not listed here makes no
        // Set call at all.
        case (int)Obtero.Const.ProductType.Coin:
            icon.SetCoinData(1);
        break;
        case (int)Obtero.Const.ProductType.Item:
            icon.SetItemData(id, 1);
        break;
        case (int)Obtero.Const.ProductType.GameItem:
            icon.SetGameItemData(id);
        break;
        case (int)Obtero.Const.ProductType.GachaVoucher:
            icon.SetGachaVoucherData(id);
        break;
        case (int)Obtero.Const.ProductType.Medal:
            icon.SetMedalData(id);
        break;
        case (int)Obtero.Const.ProductType.Gold:
            icon.SetGoldData(id);
        break;
        case (int)Obtero.Const.ProductType.Avatar:
            icon.SetAvatarData(id);
        break;
        case (int)Obtero.Const.ProductType.CutieCure:
            icon.SetCutieCureItemData(id, 1);
        break;
        case (int)Obtero.Const.ProductType.CutieGrowth:
            icon.SetCutieGrowthItemData(id, 1);
        break;
        case (int)Obtero.Const.ProductType.CutieUtility:
            icon.SetCutieUtilityItemData(id, 1);
        break;
        case (int)Obtero.Const.ProductType.Skillbook:
            icon.SetSkillBookData(id, false);
        break;
        case (int)Obtero.Const.ProductType.Cutie:
            icon.SetCutieData(id);
        break;
        }

        // The background is only overridden when the row names one. Each case sets the sprite,
        // then MakePixelPerfect resizes the sprite to its native pixel size. A value outside 1 to
        // 6 leaves the sprite as it was.
        if(data.iconBackgroundType.HasValue)
        {
            switch(data.iconBackgroundType.Value)
            {
            case (int)IconType.Normal:
                icon.background.spriteName = "thumb_item_back_1";
                icon.background.MakePixelPerfect();
                break;
            case (int)IconType.Gold:
                icon.background.spriteName = "thumb_item_back_2";
                icon.background.MakePixelPerfect();
                break;
            case (int)IconType.Blue:
                icon.background.spriteName = "thumb_item_back_blue";
                icon.background.MakePixelPerfect();
                break;
            case (int)IconType.Green:
                icon.background.spriteName = "thumb_item_back_green";
                icon.background.MakePixelPerfect();
                break;
            case (int)IconType.Pink:
                icon.background.spriteName = "thumb_item_back_pink";
                icon.background.MakePixelPerfect();
                break;
            case (int)IconType.Red:
                icon.background.spriteName = "thumb_item_back_red";
                icon.background.MakePixelPerfect();
                break;
            }
        }

        // Set on every call, after the background choice and whatever the product type.
        icon.forceKeepBackground = true;
    }
}

/*
 * A shop scene for trying on avatar items, set up entirely through overrides. It sorts by price
 * and kind, allows avatar equipping, plays the shop music, shows a localized header, and maps four
 * tabs to cap, uniform, emblem and face items.
 */
using static Obtero.Const;
using Obtero.Models.Data;

public class ShopAvatarItemScene : ShopTryOnSceneBase
{
    /// <summary>
    /// Static and shared, so every instance returns the same array.
    /// </summary>
    private static readonly SortType[] _sortTypes = new[] { SortType.Price, SortType.Kind };

    protected override SortType[] sortTypes
    {
        get
        {
            return _sortTypes;
        }
    }

    protected override bool canEquipAvatarScene
    {
        get
        {
            return true;
        }
    }

    protected override ItemBase.ItemType TabIndexToItemType(int index)
    {
        switch (index)
        {
            case 0:
                {
                    return ItemBase.ItemType.Cap;
                }
            case 1:
                {
                    return ItemBase.ItemType.Uniform;
                }
            case 2:
                {
                    return ItemBase.ItemType.Emblem;
                }
            case 3:
                {
                    return ItemBase.ItemType.Face;
                }
            // Any index outside 0 to 3, including a negative one, falls back to the cap type.
            default:
                {
                    return ItemBase.ItemType.Cap;
                }
        }
    }

    #region Override [BgmSceneBase]

    public override BgmId bgmId
    {
        get { return BgmId.Shop; }
    }

    #endregion

    #region Override [ShopSceneBase]

    public override string GetHeader()
    {
        return Localization.instance.Get("header_shop_avatar_item");
    }

    #endregion
}

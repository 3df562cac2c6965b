/*
 * Sets up the avatar item sell tabs: tab indexes 0 to 3 map to cap, uniform, emblem and face, and
 * price is the only sort, ascending by default.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Logic;
using SmoothMoves;


public class ShopSellAvatarItemScene : ShopTabSellItemSceneBase
{
    protected static readonly SortType[] _sortTypes = new SortType[]{
        SortType.Price
    };
	protected override SortType[] sortTypes
    {
        get {
            return _sortTypes;
        }
    }

    protected override ItemBase.ItemType TabIndexToItemType(int index)
    {
        switch(index)
        {
            case 0:
                return ItemBase.ItemType.Cap;
            case 1:
                return ItemBase.ItemType.Uniform;
            case 2:
                return ItemBase.ItemType.Emblem;
            case 3:
                return ItemBase.ItemType.Face;
        }
		// Any index outside 0 to 3 falls back to Cap.
		return ItemBase.ItemType.Cap;
	}
	
    public override void Awake()
    {
        // Set before base.Awake runs, so the default sort is already in place during it.
        _defaultSort = new SortUtil.SortInfo(SortType.Price, SortOrder.Ascending);
        
        base.Awake();
    }

    public override BgmId bgmId
    {
        get { return BgmId.Shop; }
    }
    
    public override string GetHeader()
    {
        return Localization.instance.Get("header_shop_sell_avatar_item");
    }
}

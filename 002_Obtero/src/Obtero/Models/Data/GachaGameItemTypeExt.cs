/*
 * Maps a gacha game item type to the matching item type for Glove, Bat and Spike.
 */
using System;

namespace Obtero.Models.Data
{
    public static class GachaGameItemTypeExt
    {
        public static ItemBase.ItemType GetItemType( this GachaData.GachaGameItemType self )
        {
            switch ( self ) {
            case GachaData.GachaGameItemType.Glove: return ItemBase.ItemType.Glove;
            case GachaData.GachaGameItemType.Bat:   return ItemBase.ItemType.Bat;
            case GachaData.GachaGameItemType.Spike: return ItemBase.ItemType.Spike;
            }
            // Any other gacha item type throws NotSupportedException instead of returning a
            // default.
            throw new NotSupportedException( );
        }
    }
}

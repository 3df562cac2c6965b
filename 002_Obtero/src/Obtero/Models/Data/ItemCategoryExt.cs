/*
 * Maps an item category to the item types it contains, and gives the type name shown for an item
 * within a category. Each category's types live in a static readonly array. GetItemTypeList copies
 * that array into a new list, so callers can change the list without altering the shared table.
 * Categories without an entry yield null.
 */
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
	public static class ItemCategoryExt
	{
		/// <summary>
		/// 回復アイテム
		/// </summary>
		private static readonly ItemBase.ItemType[] _recoveryItemTypes = new []{ 
			ItemBase.ItemType.Recovery
		};
		
		/// <summary>
		/// コレクションアイテム
		/// </summary>
		private static readonly ItemBase.ItemType[] _collectionItemTypes = new []{ 
			ItemBase.ItemType.CollectionItem
		};
		
		/// <summary>
		/// アバターアイテム
		/// </summary>
		private static readonly ItemBase.ItemType[] _avatarItemTypes = new []{ 
			ItemBase.ItemType.Cap,
			ItemBase.ItemType.Face,
			ItemBase.ItemType.Belt,
			ItemBase.ItemType.Uniform,
			ItemBase.ItemType.Emblem,
		};
		
		/// <summary>
		/// カードアイテム
		/// </summary>
		private static readonly ItemBase.ItemType[] _cardItemTypes = new []{ 
			ItemBase.ItemType.CardForward,
			ItemBase.ItemType.CardAbilityGaugeSquare,
			ItemBase.ItemType.CardMultiCoinGetSquare,
			ItemBase.ItemType.CardDiceCount,
			ItemBase.ItemType.CardTeamBand,
			ItemBase.ItemType.CardEventCheer,
		};
		
		/// <summary>
		/// イベントアイテム
		/// </summary>
		private static readonly ItemBase.ItemType[] _eventItemTypes = new []{ 
			ItemBase.ItemType.EventItem
		};
		
		/// <summary>
		/// These are the types returned for the GachaTicket category.
		/// </summary>
		private static readonly ItemBase.ItemType[] _eventTicketItemTypes = new []{ 
			ItemBase.ItemType.EventTicket
		};
		
		public static List<ItemBase.ItemType> GetItemTypeList( this ItemData.Category self )
		{
			switch ( self ) {
			case ItemData.Category.RecoveryItem:
				return new List<ItemBase.ItemType>( _recoveryItemTypes );
			case ItemData.Category.CollectionItem:
				return new List<ItemBase.ItemType>( _collectionItemTypes );
			case ItemData.Category.AvatarItem:
				return new List<ItemBase.ItemType>( _avatarItemTypes );
			case ItemData.Category.CardItem:
				return new List<ItemBase.ItemType>( _cardItemTypes );
			case ItemData.Category.EventItem:
				return new List<ItemBase.ItemType>( _eventItemTypes );
			case ItemData.Category.GachaTicket:
				return new List<ItemBase.ItemType>( _eventTicketItemTypes );
			}
			// Categories not listed here return null rather than an empty list.
			return null;
		}
		
		/// <summary>
		/// カテゴリに合わせたアイテムタイプの名前を返します。
		/// </summary>
		public static string GetItemTypeNameForCategory( this ItemData.Category self, ItemBase.ItemType itemType )
		{
			// Every category except AvatarItem gets the generic item name.
			string typeName = "道具";
			switch ( self ) {
			case ItemData.Category.AvatarItem:
				typeName = GetItemTypeNameForAvatarItemCategory( itemType );
				break;
			}
			return typeName;
		}
		
		/// <summary>
		/// This is not an extension method; it takes a plain item type. Types outside the five
		/// avatar types fall back to the generic name.
		/// </summary>
		public static string GetItemTypeNameForAvatarItemCategory( ItemBase.ItemType itemType )
		{
			string typeName = "道具";
			switch ( itemType ) {
			case ItemBase.ItemType.Cap:		typeName = "帽子";	break;
			case ItemBase.ItemType.Face:	typeName = "臉";	break;
			case ItemBase.ItemType.Uniform:	typeName = "制服";	break;
			case ItemBase.ItemType.Emblem:	typeName = "徽章";	break;
			case ItemBase.ItemType.Belt:	typeName = "皮帶扣";	break;
			}
			return typeName;
		}
	}
}

/*
 * Extension methods on ItemBase.ItemType that sort item types into in-game equipment (glove, bat,
 * spike) and avatar parts, and that map a type to a fixed item id. The ids cover an emptied avatar
 * slot, an initial avatar item and default equipment. Each method is a switch in which any type
 * not listed falls through to one fixed result: false, true or 0. GetItemTypeName instead builds a
 * localization key from the enum name.
 */
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	public static class ItemTypeExtension
	{
		/// <summary>
		/// ゲーム内で使われるアイテムかどうか
		/// </summary>
		public static bool IsGameItem(this ItemBase.ItemType self)
		{
			// Types other than these three, including every avatar type, return false.
			switch (self) {
			case ItemBase.ItemType.Glove:
			case ItemBase.ItemType.Bat:
			case ItemBase.ItemType.Spike:
				return true;
			}
			return false;
		}

		/// <summary>
		/// アバター関連のアイテムかどうか
		/// </summary>
		public static bool IsAvatarItem(this ItemBase.ItemType self)
		{
			switch (self) {
			case ItemBase.ItemType.Cap:
			case ItemBase.ItemType.Face:
			case ItemBase.ItemType.Belt:
			case ItemBase.ItemType.Uniform:
			case ItemBase.ItemType.Emblem:
				return true;
			}
			return false;
		}

		/// <summary>
		/// アバターの装備を外せるかどうか.
		/// 
		/// 外してはいけないもの
		/// ・ユニフォーム
		/// </summary>
		/// <returns><c>true</c>, if the avatar item can be removed, <c>false</c> otherwise.</returns>
		/// <param name="self">Self.</param>
		public static bool CanRemoveAvatarItem(this ItemBase.ItemType self)
		{
			// Only Uniform is blocked; every other type, including non-avatar ones, returns true.
			switch (self) {
			case ItemBase.ItemType.Uniform:
				return false;
			}
			return true;
		}

		/// <summary>
		/// 装備取っちゃった時に入れるためのidを返す.
		/// 
		/// <para>Capはもう関係ないので入れてあります</para>
		/// </summary>
		/// <returns>The avatar item.</returns>
		/// <param name="self">Self.</param>
		public static int GetEmptyIdAvatarItem(this ItemBase.ItemType self)
		{
				// Uniform and all non-avatar types are not listed here and get 0.
				switch (self) {
				case ItemBase.ItemType.Cap:
						return 70000;
				case ItemBase.ItemType.Face:
						return 80000;
				case ItemBase.ItemType.Belt:
						return 99999;
				case ItemBase.ItemType.Emblem:
						return 110000;
				}
				return 0;
		}

		/// <summary>
		/// 初期データがあるアバターアイテムのID.<para />
		/// 有るのはUniform, Cap, Belt
		/// </summary>
		public static int GetInitialIdAvatarItem(this ItemBase.ItemType self)
		{
			// Face, Emblem and every non-avatar type return 0 here.
			switch (self) {
			case ItemBase.ItemType.Uniform:
				return 100001;
			case ItemBase.ItemType.Cap:
				return 70002;
            case ItemBase.ItemType.Belt:
                return 90000;
			}
			return 0;
		}

		public static int GetDefaultId(this ItemBase.ItemType self)
		{
			switch (self) {
			case ItemBase.ItemType.Glove:
				return 20001;
			case ItemBase.ItemType.Bat:
				return 30001;
			case ItemBase.ItemType.Spike:
				return 40001;
			}
			return 0;
		}

		public static string GetItemTypeName(this ItemBase.ItemType self)
		{
			// The key is item_type_ followed by the enum name passed through
			// StringUtil.CamelToSnake, looked up in Localization.instance.
			return Localization.instance.Get("item_type_" + StringUtil.CamelToSnake(self.ToString()));
		}
	}
}

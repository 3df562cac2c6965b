/*
 * Describes one saved equipment set from JSON: its number, its name, the list of equipped user
 * items and whether the set is currently equipped, with is_equipped read through BoolConverter.
 * The scalar values sit behind virtual properties over private fields. userItems is a public list
 * that stays null when the user_items key is absent.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Beltelio;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ユーザーのゲームアイテムを含む装備セット編成情報
	/// </summary>
	[Serializable]
	public class UserGameItemEquipmentSetData : AbstractEntity, UserEquipmentSetEntity
	{
		private int _setNumber;

		/// <summary>
		/// セットNo.
		/// </summary>
		[JsonProperty("set_number")]
		public virtual int
			setNumber {
			get { return _setNumber; }
			set { _setNumber = value; }
		}

		private string _name;

		/// <summary>
		/// 設定名
		/// </summary>
		[JsonProperty("name")]
		public virtual string
			name {
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// ユーザー装備情報配列
		/// </summary>
		[JsonProperty("user_items")]
		public List<UserEquipmentSetGameItemData> userItems;

		private bool _isEquipped;

		/// <summary>
		/// 装備中かどうか
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
		[JsonProperty("is_equipped")]
		public virtual bool
			isEquipped {
			get { return _isEquipped; }
			set { _isEquipped = value; }
		}

		public UserGameItemEquipmentSetData() { }
	}
}

/*
 * A player's equipment by slot: each nullable field holds an item id, or null when nothing is set.
 * The *Id properties turn a null slot into a fixed fallback id, taken from
 * DICT_BASE_AVATAR_ITEM_ID for the avatar slots and from literals for glove, bat and spike, and
 * the *GameItem properties look those ids up in master data.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class EquippedItemData : AbstractEntity
	{
		/// <summary>
		/// グローブ
		/// </summary>
		[JsonProperty("glove")]
		public int? glove;
		
		/// <summary>
		/// スパイク
		/// </summary>
		[JsonProperty("spike")]
		public int? spike;
		
		/// <summary>
		/// バット
		/// </summary>
		[JsonProperty("bat")]
		public int? bat;
		
		/// <summary>
		/// Fallback ids shared by every instance; the five keys read by uniformId, faceId, capId,
		/// emblemId and beltId are all present here.
		/// </summary>
		public static readonly Dictionary<ItemBase.ItemType, int> DICT_BASE_AVATAR_ITEM_ID = new Dictionary<ItemBase.ItemType, int>
		{
			{ItemBase.ItemType.Uniform, 100001},
			{ItemBase.ItemType.Cap, 70000},
			{ItemBase.ItemType.Face, 80000},
			{ItemBase.ItemType.Belt, 99999},
			{ItemBase.ItemType.Emblem, 110000},
		};

		/// <summary>
		/// キャップ
		/// </summary>
		[JsonProperty("cap")]
		public int? cap;
		
		/// <summary>
		/// スカウター
		/// </summary>
		[JsonProperty("face")]
		public int? face;
		
		/// <summary>
		/// ベルト
		/// </summary>
		[JsonProperty("belt")]
		public int? belt;
		
		/// <summary>
		/// ユニホーム
		/// </summary>
		[JsonProperty("uniform")]
		public int? uniform;
		
		/// <summary>
		/// エンブレム
		/// </summary>
		[JsonProperty("emblem")]
		public int? emblem;

		[JsonIgnore]
		public int gloveId
		{
			get
			{
				// An unset glove resolves to a literal fallback; the glove, bat and spike defaults
				// are not in DICT_BASE_AVATAR_ITEM_ID.
				return this.glove.HasValue ? this.glove.Value : 20001;
			}
		}

		[JsonIgnore]
		public int batId
		{
			get
			{
				return this.bat.HasValue ? this.bat.Value : 30001;
			}
		}

		[JsonIgnore]
		public int uniformId
		{
			get
			{
				return this.uniform.HasValue ? this.uniform.Value : DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Uniform];
			}
		}

		[JsonIgnore]
		public int faceId
		{
			get
			{
				return this.face.HasValue ? this.face.Value : DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Face];
			}
		}

		[JsonIgnore]
		public int capId
		{
			get
			{
				return this.cap.HasValue ? this.cap.Value : DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Cap];
			}
		}

		[JsonIgnore]
		public int emblemId
		{
			get
			{
				return this.emblem.HasValue ? this.emblem.Value : DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Emblem];
			}
		}

		[JsonIgnore]
		public int beltId
		{
			get
			{
				return this.belt.HasValue ? this.belt.Value : DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Belt];
			}
		}
		
		[JsonIgnore]
		public int spikeId
		{
			get
			{
				return this.spike.HasValue ? this.spike.Value : 40001;
			}
		}

		[JsonIgnore]
		public GameItemData gloveGameItem
		{
			get
			{
				// Looks the item up again on every read; no result is cached.
				return MasterDataManager.GetGameItem (this.gloveId);
			}
		}

		[JsonIgnore]
		public GameItemData batGameItem
		{
			get
			{
				return MasterDataManager.GetGameItem (this.batId);
			}
		}

		[JsonIgnore]
		public GameItemData spikeGameItem
		{
			get
			{
				return MasterDataManager.GetGameItem (this.spikeId);
			}
		}
		
		public void ResetAvatarItem ()
		{
			// Clears only the avatar slots, so their Id properties fall back to the dictionary
			// values; glove, spike and bat keep their ids.
			cap = null;
			face = null;
			belt = null;
			uniform = null;
			emblem = null;
		}
		
		public EquippedItemData () : base()
		{
		}
	}
}

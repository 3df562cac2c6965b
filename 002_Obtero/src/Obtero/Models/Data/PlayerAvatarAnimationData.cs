/*
 * Holds the body and equipment values used to draw a player avatar, with value equality over all
 * of them. Create reads the values from a player's equipped items. CreateFromAvatar fills every
 * slot with fixed base values for a bare avatar. Equipment slots stay settable after construction,
 * while avatar id, gender, figure and costume are fixed.
 */
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
	public class PlayerAvatarAnimationData
	{
		public enum CostumeType
		{
			Normal = 0,
			SchoolUniform = 1,
		}

		/// <summary>
		/// Base item id per slot, read by CreateFromAvatar. Indexing a type that is missing here
		/// throws KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<ItemBase.ItemType, int> DICT_BASE_AVATAR_ITEM_ID = new Dictionary<ItemBase.ItemType, int> () {
			{ ItemBase.ItemType.Uniform, 100001 },
			{ ItemBase.ItemType.Cap, 70000 },
			{ ItemBase.ItemType.Face, 80000 },
			{ ItemBase.ItemType.Belt, 90000 },
			{ ItemBase.ItemType.Emblem, 110000 },
		};

		public int avatarId {
			get;
			private set;
		}

		public int gender {
			get;
			private set;
		}

		/// <summary>
		/// Equipment setters are public and feed Equals and GetHashCode. Changing one while the
		/// object sits in a dictionary or set leaves it under a stale hash.
		/// </summary>
		public int gloveImageNumber {
			get;
			set;
		}

		public int batImageNumber {
			get;
			set;
		}

		public int uniformId {
			get;
			set;
		}

		public int glassesId {
			get;
			set;
		}

		public int capId {
			get;
			set;
		}

		public int emblemId {
			get;
			set;
		}

		public int innerId {
			get;
			set;
		}

		public int beltId {
			get;
			set;
		}

		public int spikeImageNumber {
			get;
			set;
		}

		public BaseAvatarAnimation.Figure figure {
			get;
			private set;
		}

		public CostumeType costumeType {
			get;
			private set;
		}

		public PlayerAvatarAnimationData (int avatarId, int gender, int gloveImageNumber, int batImageNumber, int uniformId, int glassesId, int capId, int emblemId, int innerId, int beltId, int spikeImageNumber, BaseAvatarAnimation.Figure figure, CostumeType costumeType = CostumeType.Normal)
		{
			this.avatarId = avatarId;
			this.gender = gender;
			this.gloveImageNumber = gloveImageNumber;
			this.batImageNumber = batImageNumber;
			this.uniformId = uniformId;
			this.glassesId = glassesId;
			this.capId = capId;
			this.emblemId = emblemId;
			this.innerId = innerId;
			this.beltId = beltId;
			this.spikeImageNumber = spikeImageNumber;
			this.figure = figure;
			this.costumeType = costumeType;
		}

		/// <summary>
		/// T must be both PlayerMinimumData and EquippedPlayerEntity. Glove, bat and spike take
		/// image numbers of the equipped items, glassesId takes faceId, and innerId is always 0.
		/// </summary>
		public static PlayerAvatarAnimationData Create<T> (T playerData, CostumeType costumeType = CostumeType.Normal) where T : PlayerMinimumData, EquippedPlayerEntity
		{
			return new PlayerAvatarAnimationData (playerData.avatarId, playerData.avatar.gender, playerData.equippedItem.gloveGameItem.imageNumber, playerData.equippedItem.batGameItem.imageNumber, playerData.equippedItem.uniformId, playerData.equippedItem.faceId, playerData.equippedItem.capId, playerData.equippedItem.emblemId, 0 /* playerData.equippedItem.innerId はサーバに定義がない */, playerData.equippedItem.beltId, playerData.equippedItem.spikeGameItem.imageNumber, (BaseAvatarAnimation.Figure)playerData.avatar.figure, costumeType);
		}

		/// <summary>
		/// Uses fixed literal image numbers for glove, bat and spike and table ids for the other
		/// slots. The Face entry fills glassesId.
		/// </summary>
		public static PlayerAvatarAnimationData CreateFromAvatar (AvatarData avatarData, CostumeType costumeType = CostumeType.Normal)
		{
			return new PlayerAvatarAnimationData (avatarData.id, avatarData.gender, 20000 /* 素手リテラル */, 30000 /* バットリテラル */, DICT_BASE_AVATAR_ITEM_ID [ItemBase.ItemType.Uniform], DICT_BASE_AVATAR_ITEM_ID [ItemBase.ItemType.Face], DICT_BASE_AVATAR_ITEM_ID [ItemBase.ItemType.Cap], DICT_BASE_AVATAR_ITEM_ID [ItemBase.ItemType.Emblem], 0 /* playerData.equippedItem.innerId はサーバに定義がない */, DICT_BASE_AVATAR_ITEM_ID [ItemBase.ItemType.Belt], 40000 /* スパイクリテラル */, (BaseAvatarAnimation.Figure)avatarData.figure, costumeType);
		}

		/// <summary>
		/// Null or any other type gives false. Otherwise all thirteen compared values must match.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null) {
				return false;
			}

			PlayerAvatarAnimationData other = obj as PlayerAvatarAnimationData;
			if (other == null) {
				return false;
			}

			return this.avatarId == other.avatarId &&
			this.gender == other.gender &&
			this.gloveImageNumber == other.gloveImageNumber &&
			this.batImageNumber == other.batImageNumber &&
			this.uniformId == other.uniformId &&
			this.glassesId == other.glassesId &&
			this.capId == other.capId &&
			this.emblemId == other.emblemId &&
			this.innerId == other.innerId &&
			this.beltId == other.beltId &&
			this.spikeImageNumber == other.spikeImageNumber &&
			this.figure == other.figure &&
			this.costumeType == other.costumeType;
		}

		/// <summary>
		/// XORs the same values that Equals compares, so equal objects hash alike. XOR ignores
		/// order, so cap 1 with belt 2 hashes like cap 2 with belt 1.
		/// </summary>
		public override int GetHashCode ()
		{
			return avatarId ^ gender ^
			gloveImageNumber ^ batImageNumber ^
			uniformId ^ glassesId ^ capId ^ emblemId ^ innerId ^ beltId ^
			spikeImageNumber ^ figure.GetHashCode () ^ costumeType.GetHashCode ();
		}
	}
}

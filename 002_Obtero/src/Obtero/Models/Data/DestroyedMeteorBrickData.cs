/*
 * Records what one destroyed meteor brick yielded, filled from a MeteorDropData by SetData and
 * written as JSON with Newtonsoft.Json. SetData adds to point across calls, overwrites mk, fever,
 * cheer and friend, and sets at most one drop field per call. Nullable fields left null are left
 * out of the JSON.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DestroyedMeteorBrickData : AbstractEntity, DestroyedMeteorBrickDataEntity
	{
		[JsonProperty("mk", NullValueHandling = NullValueHandling.Ignore)]
		public long mk
		{ 
			get; 
			set;
		}
		
		[JsonProperty("fever", NullValueHandling = NullValueHandling.Ignore)]
		public int fever
		{ 
			get; 
			set;
		}

		[JsonProperty("cheer", NullValueHandling = NullValueHandling.Ignore)]
		public float? cheer
		{ 
			get; 
			set;
		}

		[JsonProperty("friend", NullValueHandling = NullValueHandling.Ignore)]
		public int friend
		{ 
			get; 
			set;
		}

		private int? _point;
		[JsonProperty("point", NullValueHandling = NullValueHandling.Ignore)]
		public int? point
		{ 
			get
			{
				// A stored zero reads as null, so with NullValueHandling.Ignore a zero total is
				// left out of the JSON instead of being sent as 0.
				if (_point.HasValue && _point.Value == 0)
				{
					return null;
				}
				return _point;
			}
			set
			{
				_point = value;
			}
		}

		[JsonProperty("ability_type", NullValueHandling = NullValueHandling.Ignore)]
		public int? abilityType
		{ 
			get; 
			set;
		}

		[JsonProperty("ability", NullValueHandling = NullValueHandling.Ignore)]
		public int? ability
		{ 
			get; 
			set;
		}

		[JsonProperty("ball", NullValueHandling = NullValueHandling.Ignore)]
		public int? ball
		{ 
			get; 
			set;
		}

		[JsonProperty("coin", NullValueHandling = NullValueHandling.Ignore)]
		public int? coin
		{ 
			get; 
			set;
		}

		[JsonProperty("item_id", NullValueHandling = NullValueHandling.Ignore)]
		public int? itemId
		{ 
			get; 
			set;
		}

		public DestroyedMeteorBrickData() : base()
		{
			this.ability = null;
			this.ball = null;
			this.coin = null;
			this.itemId = null;
		}
		
		public void SetData(MeteorDropData dd)
		{
			this.mk = dd.mk;
			this.fever = dd.isInFever ? 1 : 0;
			// A zero cheer ratio becomes null, so the cheer key is omitted.
			this.cheer = dd.cheerRatio != 0 ? dd.cheerRatio : null;

			if (dd.friendNum > 0)
			{
				// The bonus comes from master data, keyed by the friend count and the drop's
				// condition type; with no friends, friend is 0.
				var bonus = MasterDataManager.GetEventFriendBonus(dd.friendNum, dd.GetFriendBonusConditionType());
				this.friend = bonus.bonus;
			}
			else
			{
				this.friend = 0;
			}

			// Accumulates: 30 already stored plus a dropPoint of 20 gives 50. A stored 0 reads as
			// null and takes the else branch, which gives the same sum.
			if (this.point != null)
			{
				this.point = this.point + dd.dropPoint;
			}
			else
			{
				this.point = dd.dropPoint;
			}

			// Drop fields are set only for a positive dropValue, and only the one that matches
			// dropType; fields set by earlier calls stay as they were.
			if (dd.dropValue > 0)
			{
				switch (dd.dropType)
				{
					case MeteorDropData.Type.Ability:
					{
						this.abilityType = (int)dd.abilityType;
						this.ability = dd.dropValue;
						break;
					}
					case MeteorDropData.Type.Ball:
					{
						this.ball = dd.dropValue;
						break;
					}
					case MeteorDropData.Type.Coin:
					{
						this.coin = dd.dropValue;
						break;
					}
					case MeteorDropData.Type.Goods:
					{
						this.itemId = dd.dropValue;
						break;
					}
				}
			}
		}
	}
}

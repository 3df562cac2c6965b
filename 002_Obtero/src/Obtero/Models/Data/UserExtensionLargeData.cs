/*
 * Models one extension item a user owns, deserialized from JSON, and exposes it for sorting and
 * selling. Grade, elemental attribute and sale price come from the master item, which is looked up
 * by gameItemId on every read. The seven ability values read and write straight through
 * plusAbility. Normal and active skills are found by scanning skillIds against master skill data.
 * Lock state is asked of MyUserData each time, and canSell combines it with the price; SameItem
 * compares two owned items value by value.
 */
using Obtero.Common;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
	/// <summary>
	/// プレイヤー拡張アイテムデータ
	/// </summary>
	[Serializable]
	public class UserExtensionLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity, AbilityEntity, SortItemDataEntity
	{
		private long _id;
		private DateTime _createdAt;
		private DateTime _updatedAt;

		/// <summary>
		/// ユーザーNo.
		/// </summary>
		[JsonProperty("user_id")]
		public long userID;

		/// <summary>
		/// ゲームアイテムId
		/// </summary>
		[JsonProperty("game_item_id")]
		public int gameItemId;

		/// <summary>
		/// アタッチ中のスキルユーザーゲームアイテムId	ユーザーゲームアイテムId
		/// </summary>
		[JsonProperty("attached_user_game_item_id")]
		public long? attachedUserGameItemId;

		/// <summary>
		/// スキルNo.配列
		/// </summary>
		[JsonProperty("skill_ids")]
		public List<int> skillIds;

		/// <summary>
		/// 上昇能力値
		/// </summary>
		[JsonProperty("plus_ability")]
		public AbilityData plusAbility;

		/// <summary>
		/// Client-side flag only: isInTutorial is JsonIgnore, so it starts false after
		/// deserialization and is excluded from JSON.
		/// </summary>
		private bool _isInTutorial = false;


		public UserExtensionLargeData() { }

		#region プロパティ

		/// <summary>
		/// リレーションシップキー
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 作成日時
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("created_at")]
		public virtual DateTime createdAt
		{
			get { return _createdAt; }
			set { _createdAt = value; }
		}

		/// <summary>
		/// 更新日時
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("updated_at")]
		public virtual DateTime updatedAt
		{
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}

		/// <summary>
		/// ゲームアイテム
		/// </summary>
		[JsonIgnore]
		public GameItemData gameItem
		{
			// Not cached: every access repeats the master lookup, and grade, elementalAttribute,
			// price and several sort getters all go through it.
			get
			{
				return MasterDataManager.GetGameItem(this.gameItemId);
			}
		}

		/// <summary>
		/// 属性
		/// </summary>
		[JsonIgnore]
		public Const.ElementalAttribute elementalAttribute
		{
			get
			{
				return this.gameItem.elementalAttribute;
			}
		}

		/// <summary>
		/// グレード
		/// </summary>
		[JsonIgnore]
		public int grade
		{
			get
			{
				return this.gameItem.grade;
			}
		}

		/// <summary>
		/// パワー上昇能力値
		/// </summary>
		[JsonIgnore]
		public int power
		{
			// The ability accessors dereference plusAbility directly, so plusAbility must be
			// non-null; a setter changes that AbilityData object in place.
			get
			{
				return this.plusAbility.power;
			}
			set
			{
				this.plusAbility.power = value;
			}
		}

		/// <summary>
		/// ミート上昇能力値
		/// </summary>
		[JsonIgnore]
		public int meet
		{
			get
			{
				return this.plusAbility.meet;
			}
			set
			{
				this.plusAbility.meet = value;
			}
		}

		/// <summary>
		/// 走力上昇能力値
		/// </summary>
		[JsonIgnore]
		public int run
		{
			get
			{
				return this.plusAbility.run;
			}
			set
			{
				this.plusAbility.run = value;
			}
		}

		/// <summary>
		/// 球速上昇能力値
		/// </summary>
		[JsonIgnore]
		public int velocity
		{
			get
			{
				return this.plusAbility.velocity;
			}
			set
			{
				this.plusAbility.velocity = value;
			}
		}

		/// <summary>
		/// コントロール上昇能力値
		/// </summary>
		[JsonIgnore]
		public int control
		{
			get
			{
				return this.plusAbility.control;
			}
			set
			{
				this.plusAbility.control = value;
			}
		}

		/// <summary>
		/// 変化球上昇能力値
		/// </summary>
		[JsonIgnore]
		public int breakingBall
		{
			get
			{
				return this.plusAbility.breakingBall;
			}
			set
			{
				this.plusAbility.breakingBall = value;
			}
		}

		/// <summary>
		/// 守備上昇能力値
		/// </summary>
		[JsonIgnore]
		public int fielding
		{
			get
			{
				return this.plusAbility.fielding;
			}
			set
			{
				this.plusAbility.fielding = value;
			}
		}

		/// <summary>
		/// チュートリアル中かどうか
		/// </summary>
		[JsonIgnore]
		public bool isInTutorial
		{
			get
			{
				return this._isInTutorial;
			}
			set
			{
				this._isInTutorial = value;
			}
		}

		#endregion プロパティ
		/// <summary>
		/// These getters serve SortItemDataEntity. Each owned extension counts as amount 1, and the
		/// experience, skill level, personality and weather keys are fixed at 0, so sorting by
		/// those keys leaves extensions tied.
		/// </summary>
		public long GetSortUniqueId()
		{
			return this.id;
		}

		public string GetSortName()
		{
			return this.gameItem.GetSortName();
		}

		public int GetSortPrice()
		{
			return this.price;
		}

		public int GetSortAmount()
		{
			return 1;
		}

		public int GetSortPower()
		{
			return this.power;
		}

		public int GetSortMeet()
		{
			return this.meet;
		}

		public int GetSortRun()
		{
			return this.run;
		}

		public int GetSortFielding()
		{
			return this.fielding;
		}

		public int GetSortVelocity()
		{
			return this.velocity;
		}

		public int GetSortControl()
		{
			return this.control;
		}

		public int GetSortBreakingBall()
		{
			return this.breakingBall;
		}

		public int GetSortGrade()
		{
			return this.gameItem.GetSortGrade();
		}

		public int GetSortExperiencePoint()
		{
			return 0;
		}

		/// <summary>
		/// Returns -1 when no normal skill is found, 0 when one exists without a level, and its
		/// level otherwise. For example, a level-3 normal skill gives 3 and a null skillIds gives
		/// -1.
		/// </summary>
		public int GetSortSkillNormal()
		{
			return normalSkillData != null ? (normalSkillData.level.HasValue ? normalSkillData.level.Value : 0) : -1;
		}
		public int GetSortSkillActive()
		{
			return activeSkillData != null ? (activeSkillData.level.HasValue ? activeSkillData.level.Value : 0) : -1;
		}

		public DateTime GetSortDate()
		{
			return this.createdAt;
		}

		public int GetSortSkillLevel()
		{
			return 0;
		}

		public int GetSortPersonality()
		{
			return 0;
		}

		public int GetSortWeather()
		{
			return 0;
		}

		/// <summary>
		/// Returns the first id in skillIds whose master skill has the Normal action type. Ids with
		/// no master entry are skipped, and the result is null when skillIds is null or nothing
		/// matches. Every read repeats the lookups.
		/// </summary>
		public SkillData normalSkillData
		{
			get
			{
				if (this.skillIds != null)
				{
					foreach (int skillId in this.skillIds)
					{
						var data = MasterDataManager.GetSkillData(skillId);

						if (data == null)
						{
							continue;
						}

						if (data.actionType == Const.SkillActionType.Normal)
						{
							return data;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Same scan as normalSkillData, but it returns the first skill with the Active action
		/// type.
		/// </summary>
		public SkillData activeSkillData
		{
			get
			{
				if (this.skillIds != null)
				{
					foreach (int skillId in this.skillIds)
					{
						var data = MasterDataManager.GetSkillData(skillId);

						if (data == null)
						{
							continue;
						}

						if (data.actionType == Const.SkillActionType.Active)
						{
							return data;
						}
					}
				}

				return null;
			}
		}
		/// <summary>
		/// 売却価値
		/// </summary>
		[JsonIgnore]
		public int price
		{
			get
			{
				// Sale coins come from the master item; a missing value counts as 0.
				return this.gameItem.extensionSaleCoin.HasValue ? this.gameItem.extensionSaleCoin.Value : 0;
			}
		}
		/// <summary>
		/// 売却可能か
		/// </summary>
		[JsonIgnore]
		public virtual bool canSell
		{
			get
			{
				// Sellable only when the price is positive and the item is unlocked. For example,
				// a price of 0 makes it unsellable even when unlocked.
				return this.price > 0 && !this.isLocked;
			}
		}

		/// <summary>
		/// 施錠中か
		/// </summary>
		[JsonIgnore]
		public bool isLocked
		{
			// Lock state is kept in MyUserData, keyed by this item's id, and not in this record.
			get { 
				return MyUserData.Instance.IsLockedUserExtension(this.id);
			}
		}

		/// <summary>
		/// 同じ品物か判定
		/// </summary>
		/// <param name="compare">Compare.</param>
		public bool SameItem(UserExtensionLargeData compare)
		{
			// Items match only when the skill count, every ability value, the attribute, the grade
			// and the owner all agree. id and createdAt are not compared, so two distinct owned
			// copies can count as the same item.
			if(skillIds.Count != compare.skillIds.Count || breakingBall != compare.breakingBall
				|| control != compare.control || velocity != compare.velocity || meet != compare.meet 
				|| power != compare.power || run != compare.run || fielding != compare.fielding
				|| elementalAttribute != compare.elementalAttribute || grade != compare.grade || userID != compare.userID)
			{
				return false;
			}

			// Skill ids must match position by position, so the same skills in a different order
			// count as different.
			for(int skillIndex = 0; skillIndex < skillIds.Count; skillIndex++)
			{
				if(skillIds[skillIndex] != compare.skillIds[skillIndex])
				{
					return false;
				}
			}

			return true;
		}
	}
}

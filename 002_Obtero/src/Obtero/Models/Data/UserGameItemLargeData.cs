/*
 * Represents one user-owned game item as read from JSON: its master id, experience, talent slots,
 * sale prices, ability stats, skill ids and equip priority. Master data is looked up lazily
 * through MasterDataManager and kept in _gameItem. Lock state and equipment-set membership are
 * read from MyUserData.Instance on every access. The class fills in the UserItemBase hooks for
 * selling and list sorting. It also works out the stat bonus the item grants when used as
 * enhancement material, and applies league caps to abilities. Clone builds a copy field by field,
 * starting with Merge for the base fields.
 */
#pragma warning disable 0414
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserGameItemLargeData : UserItemBase,
		IdentifiableLongEntity,
		DateModifiedAuditEntity,
		AbilityEntity,		// 能力情報（タレント、強化込み）がほしきとき
		GameItemAttrsEntity,	// 能力情報以外ほしいとき
		UserGameItemPriorityEntity
	{
		[JsonProperty("game_item_id")]
		public int gameItemId;
		[JsonProperty("experience_point")]
		public int experiencePoint;
		[JsonProperty("extension_slot")]
		public int extensionSlot;	//タレント強化をする際に使用するタレントの人数
		[JsonProperty("recycle_sale_coin")]
		public int recycleSaleCoin;	//リサイクル販売価格
		[JsonProperty("sale_coin")]
		public int saleCoin;		//販売価格
		[JsonProperty("is_deleted")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isDeleted;		//非表示状態かどうか

		/// <summary>
		/// Equip priority values for the priority property. In this class, only
		/// mainEquipItemPriority is compared, by IsMainEquiped.
		/// </summary>
		public static readonly int mainEquipItemPriority = 1;
		public static readonly int sub1EquipItemPriority = 2;
		public static readonly int sub2EquipItemPriority = 3;

		public UserGameItemLargeData()
		{
		}

		#region AbilityEntity
		/// <summary>
		/// Backing fields for the AbilityEntity properties below. Those properties are virtual
		/// pass-throughs, so an override changes what sorting, the extension values and SameItem
		/// read.
		/// </summary>
		int _power;
		int _meet;
		int _fielding;
		int _run;
		int _velocity;
		int _control;
		int _breakingBall;
		int? _activeSkillId;
		int? _normalSkillId;
		int? _typeImageNumber;
		int _priority;

		[JsonProperty("power")]
		public virtual int power
		{
			get {
				return _power; 	 		
			} 
			set {
				_power = value; 			
			} 
		}
			
		[JsonProperty("meet")]
		public virtual int meet
		{
			get {
				return _meet; 	 		
			} 
			set {
				_meet = value; 			
			} 
		}
			
		[JsonProperty("fielding")]
		public virtual int fielding
		{
			get {
				return _fielding; 	 		
			} 
			set {
				_fielding = value; 			
			} 
		}
			
		[JsonProperty("run")]
		public virtual int run
		{
			get {
				return _run; 	 		
			} 
			set {
				_run = value; 			
			} 
		}
			
		[JsonProperty("velocity")]
		public virtual int velocity
		{
			get {
				return _velocity; 	 		
			} 
			set {
				_velocity = value; 			
			} 
		}
			
		[JsonProperty("control")]
		public virtual int control
		{
			get {
				return _control; 	 		
			} 
			set {
				_control = value; 			
			} 
		}
			
		[JsonProperty("breaking_ball")]
		public virtual int breakingBall
		{
			get {
				return _breakingBall; 	 		
			} 
			set {
				_breakingBall = value; 			
			} 
		}
			
		[JsonProperty("active_skill_id")]
		public virtual Nullable<int> activeSkillId
		{
			get {
				return _activeSkillId; 	 		
			} 
			set {
				_activeSkillId = value; 			
			} 
		}
			
		[JsonProperty("normal_skill_id")]
		public virtual Nullable<int> normalSkillId
		{
			get {
				return _normalSkillId; 	 		
			} 
			set {
				_normalSkillId = value; 			
			} 
		}
			
		[JsonProperty("type_image_number")]
		public virtual Nullable<int> typeImageNumber
		{
			get {
				return _typeImageNumber; 	 		
			} 
			set {
				_typeImageNumber = value; 			
			} 
		}
			
		[JsonProperty("priority")]
		public virtual int priority
		{
			get {
				return _priority; 	 		
			} 
			set {
				_priority = value; 			
			} 
		}
			
		#endregion AbilityEntity

		/// <summary>
		/// Copies only the five UserItemBase fields: id, both timestamps, userId and isEquipped.
		/// Ability, skill and item fields keep their values, which is why Clone copies them
		/// separately afterwards.
		/// </summary>
		public virtual void Merge(UserItemBase data)
		{
			id = data.id;
			createdAt = data.createdAt;
			updatedAt = data.updatedAt;
			userId = data.userId;
			isEquipped = data.isEquipped;
		}
		#region UserItemBase実装
		[JsonIgnore]
		public override ItemBase masterData
		{
			get
			{
				// Goes through the cached gameItem, so masterData runs the same lazy lookup and is
				// null whenever gameItem is.
				return (ItemBase)this.gameItem;
			}
		}

		[JsonIgnore]
		public override int masterId
		{
			get
			{
				return this.gameItemId;
			}
		}

		[JsonIgnore]
		public override bool canSell
		{
			// Adds the lock check on top of UserItemBase.canSell, which already needs
			// canSellAmount > 0 and GetSaleCoin() (saleCoin here) > 0. For example, an unlocked,
			// unequipped item with saleCoin 0 still cannot be sold.
			get
			{
				//ロック判定を追加
				return base.canSell && !this.isLocked;
			}
		}

		[JsonIgnore]
		public override int canSellAmount
		{
			// Each record is a single unit, so the sellable amount is only 1 or 0. Initial items,
			// equipped items and items registered in any equipment set give 0.
			get
			{
				// 非装備
				// 非編成中（リーダー用）
				return ( this.isInitialItem || this.isEquipped || this.isRegisteredEquipmentSet ) ? 0 : 1;
			}
		}
		#endregion

		#region GameItemAttrsEntity
		private GameItemData _gameItem = null;
		[JsonIgnore]
		public GameItemData gameItem
		{
			get
			{
				// The lookup runs on first access and its result is kept. A null result is not
				// kept, so the lookup repeats on the next read. A later change to gameItemId does
				// not refresh a non-null cached value.
				if ( _gameItem == null )
				{
					_gameItem = Obtero.Common.MasterDataManager.GetGameItem(gameItemId);
				}
				return _gameItem;
			}
		}
		#endregion

		#region インスタンスメソッド
		[JsonIgnore]
		public override bool isRegisteredEquipmentSet
		{
			get
			{
				// Scans every equipment set on each read and returns on the first hit. Set entries
				// are matched by this record's id, not its master id. canSellAmount and SameItem
				// both trigger this scan.
				List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList = MyUserData.Instance.userGameItemEquipmentSetList;
				foreach ( UserGameItemEquipmentSetData userEquipmentGameItemSet in userGameItemEquipmentSetList )
				{
					int findUserGameItemFromUserEquipmentSetGameItem = userEquipmentGameItemSet.userItems.FindIndex( item => item.userGameItemId == this.id );
					if ( 0 <= findUserGameItemFromUserEquipmentSetGameItem )
					{
						return true;
					}
				}
				return false;
			}
		}

		[JsonIgnore]
		public bool isInitialItem
		{
			get
			{
				// Checked by master id, so every record of an initial game item counts as initial.
				return Array.IndexOf<int>(Const.initialGameItemIds, this.masterId) != -1;
			}
		}

		/// <summary>
		/// 所持数追加イベントで配られるデフォルトアイテムかどうか
		/// </summary>
		[JsonIgnore]
		public bool isDefaultItem
		{
			get
			{
				// ゲームアイテムタイプのDefaultId取得
				int defaultId = ItemTypeExtension.GetDefaultId(this.masterData.type);

				return defaultId == this.masterId;
			}
		}

		public override int GetSaleCoin ()
		{
			return this.saleCoin;
		}

		[JsonIgnore]
		public bool isMaxExperiencePoint
		{
			get
			{
				// Reads the master once. It gives false with no master data, and true only when
				// experience has reached the master maximum and the master allows experience
				// items.
				GameItemData gameItem = this.gameItem;
				return gameItem != null
						&& gameItem.maxExperiencePoint <= this.experiencePoint
						&& gameItem.canGetExperienceItem;
			}
		}

		#region ユーザーアイテム一覧画面で使用するインターフェース
		public override string GetSortName()
		{
			return this.gameItem.GetSortName();
		}

		public override int GetSortAmount()
		{
			// Each record counts as one unit in list sorting.
			return 1;
		}

		public override int GetSortPower()
		{
			return this.power;
		}

		public override int GetSortMeet()
		{
			return this.meet;
		}

		public override int GetSortRun()
		{
			return this.run;
		}

		public override int GetSortFielding()
		{
			return this.fielding;
		}

		public override int GetSortVelocity()
		{
			return this.velocity;
		}

		public override int GetSortControl()
		{
			return this.control;
		}

		public override int GetSortBreakingBall()
		{
			return this.breakingBall;
		}

		public override int GetSortGrade()
		{
			return this.gameItem.GetSortGrade();
		}

		public override int GetSortExperiencePoint()
		{
			return this.experiencePoint;
		}

		public override int GetSortSkillNormal()
		{
			// Gives -1 when there is no normal skill (no id, or no master entry), 0 when the skill
			// has no level, and the level otherwise. This places skill-less items below levelled
			// ones.
			return this.normalSkillData != null ?
				this.normalSkillData.level.HasValue ?
					this.normalSkillData.level.Value : 0 : -1;
		}

		public override int GetSortSkillActive()
		{
			// Uses the same -1 / 0 / level scheme as GetSortSkillNormal, for the active skill.
			return this.activeSkillData != null ?
				this.activeSkillData.level.HasValue ?
					this.activeSkillData.level.Value : 0 : -1;
		}

		public override DateTime GetSortDate()
		{
			return this.createdAt;
		}

		public override int GetSortWeather()
		{
			// The enum is cast to int, so its numeric order decides the sort.
			return (int)this.gameItem.weatherAttribute;
		}
		#endregion
		#endregion

		#region カスタムプロパティ
		[JsonIgnore]
		public SkillData normalSkillData
		{
			get
			{
				// Looks up master data on every read, with no caching. It returns null when there
				// is no skill id.
				if ( this.normalSkillId.HasValue == true )
				{
					return Obtero.Common.MasterDataManager.GetSkillData( this.normalSkillId.Value );
				}
				return null;
			}
		}

		[JsonIgnore]
		public SkillData activeSkillData
		{
			get
			{
				if ( this.activeSkillId.HasValue == true )
				{
					return Obtero.Common.MasterDataManager.GetSkillData( this.activeSkillId.Value );
				}
				return null;
			}
		}

		/// <summary>
		/// スキルLvの高い方を返却（カットイン演出用）
		/// </summary>
		/// <returns>大きい方のスキルレベル (ない場合は0)</returns>
		public int GetHigherSkillLevel()
		{
			// Starts at 0, so an item with no levelled skill returns 0. The active level replaces
			// the normal one only when strictly higher: normal 3 and active 5 give 5, normal 4 and
			// active 4 give 4.
			int higherSkillLevel = 0;
			SkillData normalSkillData = this.normalSkillData;
			if(normalSkillData != null && normalSkillData.level.HasValue)
			{
				higherSkillLevel = normalSkillData.level.Value;
			}
			SkillData activeSkillData = this.activeSkillData;
			if(activeSkillData != null && activeSkillData.level.HasValue && higherSkillLevel < activeSkillData.level)
			{
				higherSkillLevel = activeSkillData.level.Value;
			}
			return higherSkillLevel;
		}
	
		// 強化素材としてこのアイテムを使用した際にもらえるキャラの能力値を算出
		[JsonIgnore]
		public int extensionPower
		{
			get
			{
				// Scales the stat by the master extensionPercent and rounds up. For example, power
				// 55 at 30 percent is 16.5, returned as 17. The other extension properties use the
				// same formula on their own stat.
				return (int)Math.Ceiling( this.power * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionMeet
		{
			get
			{
				return (int)Math.Ceiling( this.meet * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionRun
		{
			get
			{
				return (int)Math.Ceiling( this.run * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionVelocity
		{
			get
			{
				return (int)Math.Ceiling( this.velocity * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionControl
		{
			get
			{
				return (int)Math.Ceiling( this.control * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionBreakingBall
		{
			get
			{
				return (int)Math.Ceiling( this.breakingBall * this.gameItem.extensionPercent / 100f );
			}
		}

		[JsonIgnore]
		public int extensionFielding
		{
			get
			{
				return (int)Math.Ceiling( this.fielding * this.gameItem.extensionPercent / 100f );
			}
		}

		/// <summary>
		/// 能力のキャップを適用した能力値を返す
		/// </summary>
		/// <returns>キャップを適用した値</returns>
		public int GetCappedAbilityValue( Const.AbilityType abilityType, int leagueId )
		{
			// Without league data the raw value comes back uncapped. Otherwise the result is the
			// smaller of value and cap: value 120 with cap 100 gives 100, value 80 gives 80.
			LeagueMinimumData leagueData = Obtero.Common.MasterDataManager.GetLeagueData( leagueId );
			int abilityValue = this.GetAbilityValue( abilityType );
			if ( leagueData == null )
			{
				return abilityValue;
			}

			// キャップ値を超えないように
			int gameItemAbilityCapValue = leagueData.GetMaxGameItemAbility( abilityType );
			return gameItemAbilityCapValue < abilityValue ? gameItemAbilityCapValue : abilityValue;
		}

		/// <summary>
		/// 能力のキャップに"達しているかどうか"を返す
		/// </summary>
		public bool IsAbilityCapped( Const.AbilityType abilityType, int leagueId )
		{
			LeagueMinimumData leagueData = Obtero.Common.MasterDataManager.GetLeagueData( leagueId );
			if ( leagueData == null )
			{
				return false;
			}

			int abilityValue = this.GetAbilityValue( abilityType );
			int gameItemAbilityCapValue = leagueData.GetMaxGameItemAbility( abilityType );
			// True only when the value is strictly above the cap, so a value equal to the cap
			// gives false. A missing league also gives false.
			return gameItemAbilityCapValue < abilityValue;
		}

		/// <summary>
		/// 強化素材となったときの能力値を返す コマンドで指定するためのショートカット
		/// </summary>
		public int GetExtensionAbility( Const.AbilityType abilityType )
		{
			// Maps each ability type to its extension property. Any type not listed falls through
			// to 0.
			switch ( abilityType )
			{
				case Const.AbilityType.Fielding:					return this.extensionFielding;
				case Const.AbilityType.Meet:						return this.extensionMeet;
				case Const.AbilityType.Run:							return this.extensionRun;
				case Const.AbilityType.Power:						return this.extensionPower;
				case Const.AbilityType.Velocity:					return this.extensionVelocity;
				case Const.AbilityType.Control:						return this.extensionControl;
				case Const.AbilityType.BreakingBall:				return this.extensionBreakingBall;
			}

			return 0;
		}

		[JsonIgnore]
		public bool isLocked
		{
			get
			{
				// Asks MyUserData by record id on every read. canSell and SameItem depend on this.
				return MyUserData.Instance.IsLockedUserGameItem( this.id );
			}
		}
		#endregion

		/// <summary>
		/// 強化素材ゲーム<-ユーザー化
		/// </summary>
		public UserExtensionLargeData GetExtensionData()
		{
			// Builds a fresh material record locally: id 0, zero plus ability, both timestamps set
			// to now, and gameItemId taken from the master record.
			var extensionData = new UserExtensionLargeData();
			{
				extensionData.id = 0;
				extensionData.plusAbility = new AbilityData( 0, 0, 0, 0, 0, 0, 0 );
				extensionData.createdAt = DateTimeUtil.Now;
				extensionData.gameItemId = this.gameItem.id;
				extensionData.isInTutorial = false;
				extensionData.breakingBall = this.GetExtensionAbility( Const.AbilityType.BreakingBall ); 
				extensionData.control = this.GetExtensionAbility( Const.AbilityType.Control ); 
				extensionData.fielding = this.GetExtensionAbility( Const.AbilityType.Fielding ); 
				extensionData.meet = this.GetExtensionAbility( Const.AbilityType.Meet ); 
				extensionData.power = this.GetExtensionAbility( Const.AbilityType.Power ); 
				extensionData.run = this.GetExtensionAbility( Const.AbilityType.Run ); 
				extensionData.velocity = this.GetExtensionAbility( Const.AbilityType.Velocity );
				// Always two entries, normal first and then active, with 0 where a skill id is
				// missing.
				extensionData.skillIds = new List<int> {this.normalSkillId.HasValue ? this.normalSkillId.Value : 0, this.activeSkillId.HasValue ? this.activeSkillId.Value : 0};
				extensionData.updatedAt = DateTimeUtil.Now;
			}
			return extensionData;
		}

		public bool SameItem( UserGameItemLargeData compare )
		{
			// Compares a fixed set of fields and returns false at the first difference. id,
			// timestamps, sale prices and isDeleted are not compared, so two separate records can
			// match. isRegisteredEquipmentSet and isLocked are recomputed from MyUserData on both
			// sides.
			if( this.gameItem.id != compare.gameItemId)
			{
				return false;
			}
			if( this.extensionSlot != compare.extensionSlot )
			{
				return false;
			}
			// Nullable comparison: null equals null, and null differs from any value.
			if( this.activeSkillId != compare.activeSkillId )
			{
				return false;
			}
			if( this.normalSkillId != compare.normalSkillId )
			{
				return false;
			}
			if( this.breakingBall != compare.breakingBall )
			{
				return false;
			}
			if( this.control != compare.control )
			{
				return false;
			}
			if( this.velocity != compare.velocity )
			{
				return false;
			}
			if( this.meet != compare.meet )
			{
				return false;
			}
			if( this.power != compare.power )
			{
				return false;
			}
			if( this.run != compare.run )
			{
				return false;
			}
			if( this.fielding != compare.fielding )
			{
				return false;
			}
			if( this.typeImageNumber != compare.typeImageNumber )
			{
				return false;
			}
			if( this.isEquipped != compare.isEquipped )
			{
				return false;
			}
			if( this.priority != compare.priority )
			{
				return false;
			}
			if( this.isRegisteredEquipmentSet != compare.isRegisteredEquipmentSet )
			{
				return false;
			}
			if( this.experiencePoint != compare.experiencePoint )
			{
				return false;
			}
			if( this.isLocked != compare.isLocked )
			{
				return false;
			}
			return true;
		}
		
		//メインで装備しているかどうか
		public bool IsMainEquiped()
		{
			// True only for priority 1; the sub slots use 2 and 3.
			return this.priority == UserGameItemLargeData.mainEquipItemPriority;
		}

		//タレント強化枠が全開放しているかどうか
		public bool IsFullExtensionSlot()
		{
			// Counts as full once extensionSlot reaches or exceeds the master maxExtensionSlot.
			return this.gameItem.maxExtensionSlot <= this.extensionSlot;
		}

		public UserGameItemLargeData Clone()
		{
			// Merge copies the base fields, then MergeAbility runs, then the rest are copied one
			// by one. The _gameItem cache is not set here, so the clone does its own master
			// lookup.
			var item = new UserGameItemLargeData();
			item.Merge( this );
			item.MergeAbility( this );
			item.activeSkillId = activeSkillId;
			item.normalSkillId = normalSkillId;
			item.typeImageNumber = typeImageNumber;
			item.priority = priority;
			item.gameItemId = gameItemId;
			item.experiencePoint = experiencePoint;
			item.extensionSlot = extensionSlot;
			item.recycleSaleCoin = recycleSaleCoin;
			item.saleCoin = saleCoin;
			item.isDeleted = isDeleted;
			return item;
		}
	}
}

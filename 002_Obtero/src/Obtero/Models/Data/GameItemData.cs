using Newtonsoft.Json;
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// ゲームで使用するアイテムデータのLargeデータ。
    /// </summary>
    [Serializable]
    public class GameItemData : ItemBase, AbilityEntity, WeatherAttributeEntity
    {
		/// <summary>
		/// パワーを取得・設定します。
		/// </summary>
		/// <value>パワー</value>
		[JsonProperty("power")]
		public virtual int power
		{
			get
			{
				return _power;
			}
			set
			{
				_power = value;
			}
		}

		/// <summary>
		/// ミート力を取得・設定します。
		/// </summary>
		/// <value>ミート力</value>
		[JsonProperty("meet")]
		public virtual int meet
		{
			get
			{
				return _meet;
			}
			set
			{
				_meet = value;
			}
		}

		/// <summary>
		/// 巧打を取得・設定します。
		/// </summary>
		/// <value>巧打</value>
		[JsonProperty("fielding")]
		public virtual int fielding
		{
			get
			{
				return _fielding;
			}
			set
			{
				_fielding = value;
			}
		}

		/// <summary>
		/// 足を取得・設定します。
		/// </summary>
		/// <value>足</value>
		[JsonProperty("run")]
		public virtual int run
		{
			get
			{
				return _run;
			}
			set
			{
				_run = value;
			}
		}

		/// <summary>
		/// 球速を取得・設定します。
		/// </summary>
		/// <value>球速</value>
		[JsonProperty("velocity")]
		public virtual int velocity
		{
			get
			{
				return _velocity;
			}
			set
			{
				_velocity = value;
			}
		}

		/// <summary>
		/// 制球力を取得・設定します。
		/// </summary>
		/// <value>制球力</value>
		[JsonProperty("control")]
		public virtual int control
		{
			get
			{
				return _control;
			}
			set
			{
				_control = value;
			}
		}

		/// <summary>
		/// 変化球を取得・設定します。
		/// </summary>
		/// <value>変化球</value>
		[JsonProperty("breaking_ball")]
		public virtual int breakingBall
		{
			get
			{
				return _breakingBall;
			}
			set
			{
				_breakingBall = value;
			}
		}

		/// <summary>
		/// 天候属性を取得・設定します。
		/// </summary>
		/// <value>天候属性</value>
		[JsonProperty("weather_attribute")]
		public virtual Const.WeatherAttribute weatherAttribute
		{
			get
			{
				return _weatherAttribute;
			}
			set
			{
				_weatherAttribute = value;
			}
		}

        /// <summary>
        /// グレードを取得・設定します。
        /// </summary>
        /// <value>グレード</value>
        [JsonProperty("grade")]
        public int grade;

        /// <summary>
        /// ゲームで使用する画像番号を取得・設定します。
        /// </summary>
        /// <value>ゲームで使用する画像番号</value>
        [JsonProperty("image_number")]
        public int imageNumber;

        /// <summary>
        /// 拡張スロットの最大数を取得・設定します。
        /// </summary>
        /// <value>拡張スロットの最大数</value>
        [JsonProperty("max_extension_slot")]
        public int maxExtensionSlot;

        /// <summary>
        /// 属性を取得・設定します。
        /// </summary>
        /// <value>属性</value>
        [JsonProperty("elemental_attribute")]
        public Const.ElementalAttribute elementalAttribute;

        /// <summary>
        /// アクティブスキル(投球)を取得・設定します。
        /// </summary>
        /// <value>アクティブスキル(投球)</value>
        [JsonProperty("active_skill_id")]
        public int? activeSkillId;

        /// <summary>
        /// ノーマルスキル（捕球）を取得・設定します。
        /// </summary>
        /// <value>ノーマルスキル（捕球）</value>
        [JsonProperty("normal_skill_id")]
        public int? normalSkillId;

        /// <summary>
		/// <para>拡張率を取得・設定します。</para>
		/// </summary>
		/// <value>拡張率</value>
        [JsonProperty("extension_percent")]
        public int extensionPercent;

        /// <summary>
        /// 拡張時ゲームItem変換のスロット数に応じた売却球団通貨を取得・設定します。
        /// </summary>
        /// <value>売却球団通貨</value>
        [JsonProperty("extension_sale_coin")]
        public int? extensionSaleCoin;

        /// <summary>
        /// 拡張時ゲームItem変換のスロット数に応じた変換球団通貨を取得・設定します。
        /// </summary>
        /// <value>変換球団通貨</value>
        [JsonProperty("extension_convert_coin")]
        public int extensionConvertCoin;

        /// <summary>
        /// 拡張時ゲームItem変換のスロット数に応じた装着球団通貨を取得・設定します。
        /// </summary>
        /// <value>装着球団通貨</value>
        [JsonProperty("extension_attach_coin")]
        public int extensionAttachCoin;

        /// <summary>
        /// 経験値付与可能とする閾値を取得・設定します。
        /// </summary>
        /// <value>経験値指数</value>
        [JsonProperty("max_experience_point")]
        public int maxExperiencePoint;

        /// <summary>
        /// 経験値上昇可能かを返します。
        /// </summary>
        /// <value><c>true</c> if this instance is lvup; otherwise, <c>false</c>.</value>
        public bool canGetExperienceItem
        {
            get
            {
                // A threshold of zero or below means the item cannot gain experience.
                return (maxExperiencePoint > 0);
            }
        }

        #region ソート用

        /// <summary>
        /// ソート用関数
		/// $"<see cref="GameItemData"/>.name"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>name</returns>
        public string GetSortName()
        {
            return this.name;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.extensionSaleCoin"で、装備ソートと拡張ソートで使用されます
        /// </summary>
        /// <returns>extensionSaleCoin</returns>
        public int GetSortPrice()
        {
            // An item with no extension sale price sorts as 0, the same as an item priced at 0.
            return (extensionSaleCoin.HasValue) ? extensionSaleCoin.Value : 0;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.amount"で、装備ソートで使用されます。別データを参照する。
        /// </summary>
        /// <returns>0</returns>
        public int GetSortAmount()
        {
            // Always 0, so amount sorting gives no order among these items; the count comes from
            // other data.
            return 0;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.power"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>power</returns>
        public int GetSortPower()
        {
            return this.power;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.meet"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>meet</returns>
        public int GetSortMeet()
        {
            return this.meet;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.run"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>run</returns>
        public int GetSortRun()
        {
            return this.run;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.fielding"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>fielding</returns>
        public int GetSortFielding()
        {
            return this.fielding;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.velocity"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>velocity</returns>
        public int GetSortVelocity()
        {
            return this.velocity;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.control"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>control</returns>
        public int GetSortControl()
        {
            return this.control;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.breakingBall"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>breakingBall</returns>
        public int GetSortBreakingBall()
        {
            return this.breakingBall;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.grade"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>grade</returns>
        public int GetSortGrade()
        {
            return this.grade;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.maxExperiencePoint"で、拡張ソートで使用されます。
        /// </summary>
        /// <returns>0</returns>
        public int GetSortExperiencePoint()
        {
            // Always 0, so experience sorting does not order these items among themselves.
            return 0;
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.CalculateSkillNormal"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>CalculateSkillNormal</returns>
        public int GetSortSkillNormal()
        {
			// No skill sorts as -1, below any skill with a level, and a skill without a level
			// sorts as 0.
			if (normalSkillId.HasValue)
			{
				// The result is used without a null check, so an ID missing from the master data
				// throws here.
				SkillData skillData = MasterDataManager.GetSkillData(normalSkillId.Value);
				return (skillData.level != null) ? skillData.level.Value : 0;
			}
			else
			{
				return -1;
			}
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.CalculateSkillActive"で、装備ソートで使用されます。
        /// </summary>
        /// <returns>CalculateSkillActive</returns>
        public int GetSortSkillActive()
        {
			
            // Same ordering as GetSortSkillNormal: no skill is -1 and a skill without a level is
            // 0.
            if (activeSkillId.HasValue)
			{
				SkillData skillData = MasterDataManager.GetSkillData(activeSkillId.Value);
				return skillData.level != null ? skillData.level.Value : 0;
			}
			else
			{
				return -1;
			}
        }

        /// <summary>
        /// ソート用関数
        /// $"<see cref="GameItemData"/>.DateTime.MinValue"で、取得日ソートで使用されます。
        /// Obtain
        /// </summary>
        /// <returns>DateTime.MinValue</returns>
        public System.DateTime GetSortDate()
        {
            // Always MinValue, so in date sorting these items come before any dated entry.
            return System.DateTime.MinValue;
        }

		/// <summary>
		/// 拡張効果のあるゲームアイテムかを返します。
		/// </summary>
		/// <returns><c>true</c>, for extension game item, <c>false</c> otherwise.</returns>
		public bool IsExtensionGameItem()
		{
			// 100 or more counts as an extension item; for example 99 is not and 100 is.
			return (extensionPercent >= 100);
		}
        #endregion

		/// <summary>
		/// ゲームアイテムの天候属性を取得・設定する。
		/// </summary>
		/// <value>ゲームアイテムの天候属性</value>
        public Const.WeatherAttribute itemWeatherAttribute
		{
			get
			{
				// Unlike weatherAttribute, this accessor passes the stored value through the
				// feature-switch mapping both when reading and when writing.
				return Weather.GetFeatureSwitchAppliedValue(_weatherAttribute);
			}

			set
			{
				_weatherAttribute = Weather.GetFeatureSwitchAppliedValue(value);
			}
		}

		#region コンストラクタ
		public GameItemData() : base()
        {
        }
        #endregion

		#region フィールド

        private int _power;
        private int _meet;
        private int _fielding;
        private int _run;
        private int _velocity;
        private int _control;
        private int _breakingBall;
		private Const.WeatherAttribute _weatherAttribute;
		#endregion


		/// <summary>
		/// Copies only the ItemBase fields; the stats, grade, skills and extension values set on
		/// this item are kept.
		/// </summary>
		public virtual void Merge(ItemBase data)
		{
			this.id = data.id;
			this.name = data.name;
			this.type = data.type;
			this.shortExplanation = data.shortExplanation;
			this.explanation = data.explanation;
			this.expiredAt = data.expiredAt;
			this.canRecycle = data.canRecycle;
			this.recycleCoin = data.recycleCoin;
			this.recycleSaleCoin = data.recycleSaleCoin;
			this.saleCoin = data.saleCoin;
		}
	}
}

/*
 * Extends a player's normal data with what a game needs: valid ability, batting and pitching
 * scores, equipped game items, skills, and the remaining yell and stamina-recovery counts. Seven
 * ability values, the equipped item and the enabled skill list are virtual properties over private
 * fields, which lets the class satisfy the equipped, enabled-skill and ability interfaces.
 * GetEquippedData turns a one-based priority into a list index. Merge refreshes the identity and
 * stamina values inherited from PlayerNormalData without touching any game-specific data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームに参加する選手の詳細データです。
	/// </summary>
	[Serializable]
	public class GamePlayerDetailData : PlayerNormalData, EquippedPlayerEntity, EnabledSkillPlayerEntity, AbilityEntity
	{
		/// <summary>
		/// <para>装備能力を取得・設定します。</para>
		/// <para>使用しません。</para>
		/// </summary>
		/// <value>装備能力</value>
		[Obsolete]
		[JsonProperty("equipped_ability")]
		public AbilityData equippedAbility;
		/// <summary>
		/// <para>有効な能力を取得・設定します。</para>
		/// <para>この値が最終的な選手の能力値となるため、試合画面では使用しない可能性があります。</para>
		/// </summary>
		/// <value>Valid ability</value>
		[JsonProperty("valid_ability")]
		public GameValidPlayerAbilityData validAbility;
		/// <summary>
		/// 試合時の打者成績を取得・設定します。
		/// </summary>
		/// <value>試合時の打者成績</value>
		[JsonProperty("game_batting_score")]
		public GameBattingScoreMinimumData gameBattingScore;
		/// <summary>
		/// 試合時の投手成績を取得・設定します。
		/// </summary>
		/// <value>試合時の投手成績</value>
		[JsonProperty("game_pitching_score")]
		public GamePitchingScoreMinimumData gamePitchingScore;
		/// <summary>
		/// 試合で使用するゲームアイテムを取得・設定します。
		/// </summary>
		/// <value>試合で使用するゲームアイテム</value>
		[JsonProperty("equipped_user_game_items")]
		public List<EquippedUserGameItemData> equippedUserGameItems;
		/// <summary>
		/// 使用する特技データを取得・設定します。
		/// </summary>
		/// <value>使用する特技データ</value>
		[JsonProperty("player_skills")]
		public List<PlayerSkillData> playerSkills;
		/// <summary>
		/// たかき声が使用できるリミットを取得・設定します。
		/// </summary>
		/// <value>残りのたかき声リミット</value>
		[JsonProperty("remain_yell_count")]
		public int remainYellCount;
		/// <summary>
		/// メガエナジー回復の試行回数を取得・設定します。
		/// </summary>
		/// <value>残りメガエナジー回復試行回数</value>
		[JsonProperty("remain_stamina_recovery_count")]
		public int remainStaminaRecoveryCount;

		/// <summary>
		/// 指定した優先度のゲームアイテムのEquippedUserGameItemDataを返します。
		/// </summary>
		/// <returns>EquippedUserGameItemData</returns>
		/// <param name="priority">優先度（プレイヤー所持のゲームアイテムデータの順番)</param>
		public EquippedUserGameItemData GetEquippedData(int priority)
		{
			// Priority is one-based: priority 1 reads index 0, and priority 3 reads index 2.
			int index = priority - 1;
			// A null list, a priority of 0 or below, or a priority past the list's count yields
			// null rather than an exception; for example, with two items, priority 3 gives index 2
			// and returns null.
			if (equippedUserGameItems != null && (0 <= index && index < equippedUserGameItems.Count))
			{
				return equippedUserGameItems[index];
			}
			return null;
		}

		/// <summary>
		/// <para>装備能力を取得・設定します。</para>
		/// </summary>
		[JsonProperty("equipped_item")]
        public virtual EquippedItemData equippedItem
        {
            get
            {
                return _equippedItem;
            }

            set
            {
                _equippedItem = value;
            }
        }

		/// <summary>
		/// Skill ids read from "enabled_skill"; the list stays null if the key is absent.
		/// </summary>
		[JsonProperty("enabled_skill")]
        public virtual List<int> enabledSkill
        {
            get
            {
                return _enabledSkill;
            }

            set
            {
                _enabledSkill = value;
            }
        }

		/// <summary>
		/// Ability values come straight from the JSON keys with no clamping and default to 0 when
		/// absent.
		/// </summary>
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

		#region コンストラクタ

		public GamePlayerDetailData() : base()
		{
		}

        #endregion

        #region ローカル変数

        /// <summary>
        /// Backing fields for the equipped item and enabled skill properties; both stay null until
        /// set.
        /// </summary>
        EquippedItemData _equippedItem;
        List<int> _enabledSkill;
        #endregion
        #region ローカル変数
        /// <summary>
        /// Backing fields for the seven ability properties, each 0 until the JSON or a caller sets
        /// it.
        /// </summary>
        int _power;
        int _meet;
        int _fielding;
        int _run;
        int _velocity;
        int _control;
        int _breakingBall;
        #endregion
		/// <summary>
		/// Copies twelve inherited values from any PlayerNormalData; valid ability, scores,
		/// equipped items, skills, remaining counts and the ability fields declared here are kept
		/// as they were.
		/// </summary>
		public virtual void Merge(PlayerNormalData data)
		{
			this.id = data.id;
			this.weatherAttribute = data.weatherAttribute;
			this.userId = data.userId;
			this.avatarId = data.avatarId;
			this.syllable = data.syllable;
			this.name = data.name;
			this.maxStamina = data.maxStamina;
			this.stamina = data.stamina;
			this.maxScale = data.maxScale;
			this.rank = data.rank;
			this.positionType = data.positionType;
			this.growthLockLeagueId = data.growthLockLeagueId;
		}
	}
}

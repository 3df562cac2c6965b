/*
 * Represents one player's slot in a game: the base class holds order, position and participation
 * values, and most read-only properties here forward into the nested user and player objects,
 * falling back when they are null. Stored integers are cast to position enums, and the avatar
 * animation is built from the player on first read and then cached.
 */
using Obtero.Common;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームに参加する選手の詳細データを取得・設定する
	/// </summary>
	[Serializable]
	public class GamePlayerData : GamePlayerMinimumData
	{
		/// <summary>
		/// ユーザーIDを取得します。
		/// </summary>
		/// <value>ユーザーID</value>
		[JsonIgnore]
		public long id
		{
			// Falls back to 0 when no user was deserialized.
			get { return user != null ? user.id : 0; }
		}

		/// <summary>
		/// 選手のIDを取得・設定します。
		/// </summary>
		/// <value>選手のID</value>
		[JsonIgnore]
		public long playerId
		{
			// Reads player without a null fallback, so player must be set before this is used.
			get { return player.id; }
		}

		/// <summary>
		/// 選手のアバターIDを取得・設定します。
		/// </summary>
		/// <value>選手のアバターID</value>
		[JsonIgnore]
		public int avatarId
		{
			// -1 marks that no player data is attached.
			get { return player != null ? player.avatarId : -1; }
		}

		/// <summary>
		/// 選手の名前を取得・設定します。
		/// </summary>
		/// <value>選手の名前</value>
		[JsonIgnore]
		public string name
		{
			get { return player != null ? player.name : string.Empty; }
		}

		/// <summary>
		/// 現在の守備位置を取得・設定します。
		/// </summary>
		/// <value>現在の守備位置</value>
		[JsonIgnore]
		public Const.DefencePosition defencePosition
		{
			get { return (Obtero.Const.DefencePosition)position; }
		}

		/// <summary>
		/// 参加した守備位置を取得・設定します。
		/// </summary>
		/// <value>参加した守備位置</value>
		[JsonIgnore]
		public Const.DefencePosition participatedDefencePosition
		{
			get
			{
				// With no participation position this stays None; a non-null value is cast as is,
				// so any integer passes through.
				var defencePosition = Const.DefencePosition.None;
				if (participatedPosition.HasValue)
				{
					defencePosition = (Obtero.Const.DefencePosition)participatedPosition.Value;
				}

				return defencePosition;
			}
		}

		/// <summary>
		/// 参加した守備位置種別を取得・設定します。
		/// </summary>
		/// <value>参加した守備位置種別</value>
		[JsonIgnore]
		public Const.FieldingPositionType participatedFieldingPositionType
		{
			get { return participatedDefencePosition.GetFieldingPositionType(); }
		}

		/// <summary>
		/// スタミナ値を取得・設定します。
		/// </summary>
		/// <value>スタミナ値</value>
		[JsonIgnore]
		public int stamina
		{
			get { return player != null ? player.stamina : 0; }
		}

		/// <summary>
		/// スタミナの最大値を取得・設定します。
		/// </summary>
		/// <value>スタミナの最大値</value>
		[JsonIgnore]
		public int maxStamina
		{
			get { return player != null ? player.maxStamina : 0; }
		}

		/// <summary>
		/// ポジションの種類を取得・設定します。
		/// </summary>
		/// <value>ポジションの種類</value>
		[JsonIgnore]
		public Const.FieldingPositionType positionType
		{
			// With no player the cast is applied to 0.
			get { return (Const.FieldingPositionType)(player != null ? player.positionType : 0); }
		}

		/// <summary>
		/// プレイヤーの能力を取得します。
		/// </summary>
		/// <returns>プレイヤーの能力</returns>
		public AbilityEntity GetPlayerAbility()
		{
			// Returns the player object itself as the ability source, or null when player is null.
			return player;
		}

		/// <summary>
		/// 試合時の打者成績を取得・設定します。
		/// </summary>
		/// <value>試合時の打者成績</value>
		[JsonIgnore]
		public GameBattingScoreMinimumData gameBattingScore
		{
			get { return player.gameBattingScore; }
		}

		/// <summary>
		/// 試合時の投手成績を取得・設定します。
		/// </summary>
		/// <value>試合時の投手成績</value>
		[JsonIgnore]
		public GamePitchingScoreMinimumData gamePitchingScore
		{
			get { return player.gamePitchingScore; }
		}
		[JsonIgnore]
		private PlayerAvatarAnimationData _playerAvatarAnimationData;
		/// <summary>
		/// アバター画像のアニメーション情報を取得・設定します。
		/// </summary>
		/// <value>アバター画像のアニメーション情報</value>
		[JsonIgnore]
		public PlayerAvatarAnimationData playerAvatarAnimationData
		{
			get
			{
				if (_playerAvatarAnimationData == null)
				{
					// Built once with the Normal costume and cached; setting null through the
					// setter makes the next read rebuild it.
					_playerAvatarAnimationData = PlayerAvatarAnimationData.Create<GamePlayerDetailData>(player, PlayerAvatarAnimationData.CostumeType.Normal);
				}
				return _playerAvatarAnimationData;
			}
			set {_playerAvatarAnimationData = value;}
		}

		/// <summary>
		/// ユーザー情報を取得・設定します。
		/// </summary>
		/// <value>ユーザー情報</value>
		[JsonProperty("user")]
		public UserMinimumData user;

		/// <summary>
		/// 選手の詳細データ
		/// </summary>
		/// <value>選手の詳細データ</value>
		[JsonProperty("player")]
		public GamePlayerDetailData player;

		/// <summary>
		/// 未使用
		/// </summary>
		/// <value>未使用</value>
		[JsonProperty("is_farm")]
		public int? isFarm;
		/// <summary>
		/// チームIDを取得・設定します。
		/// </summary>
		/// <value>チームID</value>
		[JsonIgnore]
		public int teamId;

		public void SetStaminaMax()
		{
			// Writes to player.stamina, so player must be non-null even though maxStamina itself
			// falls back to 0.
			player.stamina = this.maxStamina;
		}

        public bool isPitcherConvertToFielder()
        {
            // True when the player's natural type is Pitcher but the current slot position is not
            // Pitcher, for example a pitcher placed at another field position.
            return ((this.positionType == Const.FieldingPositionType.Pitcher) && (this.position != (int)Const.DefencePosition.Pitcher));
        }

		/// <summary>
		/// Copies the seven base-class values; user, player, teamId, isFarm and the cached
		/// animation are left as they were.
		/// </summary>
		public virtual void Merge(GamePlayerMinimumData data)
		{
			this.orderNumber = data.orderNumber;
			this.position = data.position;
			this.receivedYellCount = data.receivedYellCount;
			this.participatedPhase = data.participatedPhase;
			this.participatedPosition = data.participatedPosition;
			this.participatedOrderNumber = data.participatedOrderNumber;
			this.isActive = data.isActive;
		}
	}
}

/*
 * Holds the client-side state of a fishing mini-game session. Most per-session values live in a
 * FishingInitData instance that the base class keeps as _initialData, and properties here read and
 * write it; transient display values are kept on the state itself. teamEventCheer, eventCheerBonus
 * and HasEventCheer use the cached cheer whenever fishingMode is Normal or Boss, and defer to the
 * base class otherwise. Resume data is stored under the "fishingInitial" and "fishingState" keys.
 * Setting preReceivedResult deletes that data, and SaveResumeData then does nothing, so a result
 * already received is not resumed. Display helpers subtract the points of unexpired, unplayed or
 * in-progress catches from server totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Newtonsoft.Json;

namespace Obtero.Models.State
{
	public class FishingState : MiniGameState
	{
		public enum FishingMode
		{
			None,
			Normal,
			Boss
		}

		/// <summary>
		/// Starting value for pollingTimeInterval, assigned by the constructor; the setter can
		/// change it afterwards.
		/// </summary>
		public const float defaultPollingTimeInterval = 10f;
		public FishingMode fishingMode;
		public bool isStarted;
		/// <summary>
		/// Left out of serialized resume state like every [JsonIgnore] member, so it is not
		/// restored after a resume.
		/// </summary>
		[JsonIgnore] public UserFishingLargeData raidResultUserFishing;

		public FishingState()
		{
			// initialData casts this object back out of _initialData, so every property that
			// delegates to initialData depends on this assignment running first.
			initialData = new FishingInitData();
			fishingInfo = new FishingInfo();
			fishingInfo.eventMinigameType = Const.EventMinigameType.Fishing;
			userFishings = new List<UserFishingLargeData>();
			pollingTimeInterval = defaultPollingTimeInterval;
		}

		/// <summary>
		/// 釣りの状態を完全リセット
		/// </summary>
		public void ResetFishing()
		{
			beforePlayer = null;
			// miniGame returns fishingInfo, so this makes fishingInfo's current total the starting
			// point of the next session.
			miniGame.initUserPoint = miniGame.totalUserPoint;
			cacheTeamEventCheer = null;
			// Returning to None makes teamEventCheer, eventCheerBonus and HasEventCheer fall back
			// to the base class values.
			fishingMode = FishingMode.None;
			updatedUserItems = null;
			additionalAbilityPoint = 0;
			fishingInfo.actionAmount = 0;
			fishingInfo.actionPoint = 0;
			fishingInfo.actionCount = 0;
			receivedFeverPoint = 0;
			userFishing = null;
			isTapDecideButton = false;
			completedCollectionTask = null;
			encountRaidOdds = 0;
			diceDots = null;
			beforeUserFishingRaid = null;
			afterUserFishingRaid = null;
			destroyedBonusPoint = 0;
			userDailyRankingBefore = null;
			userDailyRankingAfter = null;
			teamDailyRankingBefore = null;
			teamDailyRankingAfter = null;
			fishingInfo.rankingBefore = null;
			fishingInfo.rankingAfter = null;
			fishingInfo.teamRanking = null;
			fishingInfo.teamRankingAfter = null;
			challengeFishId = null;
			// Assigning null goes through the setter, which deletes resume data only for non-null
			// values, so a reset keeps saved resume data.
			preReceivedResult = null;
		}

		#region レスポンス起因で初期化後にセットされないデータ群
		[JsonIgnore]
		public Const.AbilityType? abilityType
		{
			get { return initialData.abilityType; }
			set { initialData.abilityType = value; }
		}

		// 定数
		[JsonIgnore] public float pollingTimeInterval { get; set; }

		[JsonIgnore] public override MiniGameInfo miniGame { get { return fishingInfo; } }

		/// <summary>
		/// Casts the base-class field, so _initialData must hold a FishingInitData or the cast
		/// throws.
		/// </summary>
		FishingInitData initialData
		{
			get { return (FishingInitData)_initialData; }
			set { _initialData = value; }
		}

		// プレイヤー
		[JsonIgnore] public PlayerLargeData player
		{
			get { return initialData.player; }
			set {
				// The ability type is cleared whenever either player is null or the id changes, so
				// a value chosen for one player never carries over. Assigning another object with
				// the same id keeps it.
				if(initialData.player == null || value == null || initialData.player.id != value.id) {
					abilityType = null;
				}
				initialData.player = value;
			}
		}
		[JsonIgnore] public PlayerLargeData beforePlayer { get; set; }

		[JsonIgnore]
		public override PlayerAvatarAnimationData playerAvatarAnimationData
		{
			get { return PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal); }
		}

		[JsonIgnore]
		public bool isRankup
		{
			// False if either snapshot is missing; for example, rank 5 before and 6 now gives
			// true.
			get { return player != null && beforePlayer != null && player.rank > beforePlayer.rank; }
		}


		// 釣友
		public FishingInfo fishingInfo{ get; private set; }
		[JsonIgnore] public List<FishingPlayerData> fishingPlayers { get; set; }	// 存在する釣友


		// 釣果
		[JsonIgnore] public List<UserFishingLargeData> userFishings { get; set; }	// 選択可能なUserFishing
		[JsonIgnore] public long? lastUserFishingId { get; set; }

		// ポイント
		[JsonIgnore] public long receivedBattlePoint { get { return miniGame.gotUserPoint; } }
		[JsonIgnore] public int receivedFeverPoint { get; set; }

		// 釣果結果
		[JsonIgnore]
		public UserFishingChallengeData userFishing
		{
			get { return initialData.userFishing; }
			set { initialData.userFishing = value; }
		}

		[JsonIgnore]
		public UserFishingLargeData resultUserFishing
		{
			// Uses the challenge catch once the decide button was tapped or a chance amulet was
			// consumed, provided one exists, and otherwise the normal catch; userFishing must not
			// be null here.
			get { return (isTapDecideButton || IsUsedChanceAmulet()) && userFishing.challengeUserFishing != null ? userFishing.challengeUserFishing : userFishing; }
		}


		// チャレンジ成功判定
		[JsonIgnore]
		public FishLargeData challengeFishData
		{
			get {
				// チャレンジ演出用のUserFishingが取得されている場合、
				// 対象の情報から魚情報を取得する。
				if(userFishing.challengeUserFishing != null) {
					return userFishing.challengeUserFishing.fishData;
				}

				// Falls back to master data looked up by challengeFishId, which must then have a
				// value or .Value throws.
				return MasterDataManager.GetFish(challengeFishId.Value);
			}
		}

		/// <summary>
		/// Serialized with the state (no JsonIgnore), as are isTapDecideButton, fishingMode and
		/// isStarted, so these survive a resume.
		/// </summary>
		public int? challengeFishId { get; set; }


		// 遭遇レイド
		[JsonIgnore] public UserFishingRaidLargeData userFishingRaid { get { return initialData.userFishingRaid; } set { initialData.userFishingRaid = value; } }
		[JsonIgnore] public UserFishingRaidLargeData beforeUserFishingRaid { get; set; }
		[JsonIgnore] public UserFishingRaidLargeData afterUserFishingRaid { get; set; }
		[JsonIgnore] public int destroyedBonusPoint { get; set; }

		// 遭遇レイド - ダイスロール
		[JsonIgnore]
		public List<int> diceDots
		{
			get { return initialData.diceDots; }
			set { initialData.diceDots = value; }
		}

		// 遭遇レイド - テーブルタップ時に消費を確定する
		public bool isTapDecideButton { get; set; }

		// 遭遇レイド - ダイスロールしなかった確率
		[JsonIgnore] public float encountRaidOdds { get; set; }


		// 必要体力
		[JsonIgnore] public override int needPhysical
		{
			// During an encountered raid, the raid's necessary physical applies; otherwise the
			// normal cost kept in initialData is used.
			get { return userFishingRaid != null ? userFishingRaid.fishingRaidData.necessaryPhysical : needPhysicalNormal; }
		}
		[JsonIgnore] public int needPhysicalNormal { get { return initialData.needPhysicalNormal; } set { initialData.needPhysicalNormal = value; } }	// 釣り結果保持データの中でこれだけ情報がおちていたので追加している。


		// ユーザーアイテム
		[JsonIgnore] public List<UserItemLargeData> updatedUserItems { get; set; }
		[JsonIgnore] public CollectionTaskData completedCollectionTask { get; set; }


		// イベント応援
		[JsonIgnore]
		public TeamEventCheerDetailData cacheTeamEventCheer
		{
			get { return initialData.cacheTeamEventCheer; }
			set { initialData.cacheTeamEventCheer = value; }
		}

		[JsonIgnore] public override TeamEventCheerDetailData teamEventCheer
		{
			get
			{
				switch(fishingMode) {
					case FishingMode.Normal:
					case FishingMode.Boss:
						return cacheTeamEventCheer;

					default:
						return base.teamEventCheer;
				}
			}
		}

		/// <summary>
		/// Falls back to a ratio of 1 when no cheer is cached.
		/// </summary>
		[JsonIgnore] public float cacheTeamEventCheerBonus { get { return cacheTeamEventCheer != null ? cacheTeamEventCheer.ratio : 1; } }

		[JsonIgnore] public override float eventCheerBonus
		{
			get
			{
				switch(fishingMode) {
					case FishingMode.Normal:
					case FishingMode.Boss:
						return cacheTeamEventCheerBonus;

					default:
						return base.eventCheerBonus;
				}
			}
		}


		// チームフィーバーポイント
		[JsonIgnore]
		public TeamEventFeverPointDetailData teamEventFeverPoint
		{
			get { return initialData.teamEventFeverPoint; }
			set { initialData.teamEventFeverPoint = value; }
		}


		// 演出用能力見積もり数値
		[JsonIgnore] public int additionalAbilityPoint { get; set; }


		[JsonIgnore] public bool isFirstUseBpCard { get; set; }


		[JsonIgnore]
		public EventUserDailyRankingLargeData userDailyRankingBefore
		{
			get { return initialData.userDailyRankingBefore; }
			set { initialData.userDailyRankingBefore = value; }
		}
		[JsonIgnore] public EventUserDailyRankingLargeData userDailyRankingAfter;
		[JsonIgnore]
		public EventTeamDailyRankingLargeData teamDailyRankingBefore
		{
			get { return initialData.teamDailyRankingBefore; }
			set { initialData.teamDailyRankingBefore = value; }
		}
		[JsonIgnore] public EventTeamDailyRankingLargeData teamDailyRankingAfter;

		#endregion

		#region セーブ/リストア

		/// <summary>
		/// 結果画面表示前に利用前状態を退避
		/// </summary>
		[JsonIgnore] FishingResultInfoData _preReceivedResult;
		[JsonIgnore]
		public FishingResultInfoData preReceivedResult
		{
			get { return _preReceivedResult; }
			set
			{
				// 結果画面まできており、すでに報酬受取済みの場合、再開データを削除
				if(value != null) {
					DeleteResumeData();
				}

				_preReceivedResult = value;
			}
		}

		[JsonIgnore] public override string initialDataExportKey { get { return "fishingInitial"; } }
		[JsonIgnore] public override string stateExportKey { get { return "fishingState"; } }
		public void SaveResumeInitialData()
		{
			SaveResumeInitialData<FishingInitData>();
		}

		public override void SaveResumeData()
		{
			// Once a result has been received, saving is skipped so the data deleted by the
			// preReceivedResult setter is not written back.
			if(preReceivedResult != null) {
				return;
			}

			SaveResumeData<FishingState>();
		}

		public static FishingState RestoreFromResumeData()
		{
			// These keys match initialDataExportKey and stateExportKey; they are written as
			// literals because the method is static.
			return ResumableState.RestoreFromResumeData<FishingInitData, FishingState>("fishingInitial", "fishingState");
		}

		public static void DeleteResumeData()
		{
			ResumableState.DeleteResumeData("fishingInitial", "fishingState");
		}


		#endregion

		public override bool HasEventCheer(bool ignoreExpiredAt = false)
		{
			switch(fishingMode) {
				case FishingMode.Normal:
				case FishingMode.Boss:
					return cacheTeamEventCheer != null;

				default:
					return base.HasEventCheer(ignoreExpiredAt);
			}
		}

		#region NECESSARY - 表示位置チェックのために追加

		public List<UserFishingLargeData> GetPlayableUserFishings()
		{
			// No null check here, unlike GetUserFishingsForDisplayPoints; the constructor sets
			// userFishings, but its setter accepts null.
			return userFishings.FindAll(userFishing => {
				return userFishing.playingStatus == UserFishingLargeData.PlayingStatus.NotPlayed && !userFishing.IsExpiredForPlaying();
			});
		}

		/// <summary>
		/// <see cref="TeamEventFeverPointAnimationWidget"/> のみから利用
		/// </summary>
		public float GetTeamEventFeverPointPercentForDisplay()
		{
			if(teamEventFeverPoint == null) {
				return 0f;
			}

			// フィーバー上限値に達している場合はデータ上最大値を返す
			if(teamEventFeverPoint.point >= teamEventFeverPoint.maxPoint) {
				return teamEventFeverPoint.percent;
			}

			// 割合計算前にゼロ除算防止策
			if(teamEventFeverPoint.maxPoint <= 0) {
				return 0f;
			}

			// バックグラウンドで報酬付与した場合も結果は返ってくるので、
			// 付与を行わせたくないユーザーフィッシングのポイントを控除して計算する
			long point = teamEventFeverPoint.point;
			var userFishingsForDisplayPoints = GetUserFishingsForDisplayPoints();
			foreach(var userFishing in userFishingsForDisplayPoints) {
				point -= userFishing.feverPoint;
			}

			// 0以下の数になった場合、0扱いにする
			point = Math.Max(0, point);

			// パーセント算出
			float percent = (float)point / (float)teamEventFeverPoint.maxPoint;
			return percent;
		}

		/// <summary>
		/// <see cref="TeamEventFeverPointAnimationWidget"/> のみから利用
		/// </summary>
		public TeamEventFeverPointDetailData.Level GetTeamEventFeverPointLevelForDisplay()
		{
			if(teamEventFeverPoint == null) {
				return TeamEventFeverPointDetailData.Level.Level1;
			}

			float percent = GetTeamEventFeverPointPercentForDisplay();
			// The level is looked up from the reduced percent, not from the raw server point.
			TeamEventFeverPointDetailData.Level level = teamEventFeverPoint.GetLevel(percent);

			return level;
		}

		/// <summary>
		/// <see cref="TeamEventFeverPointAnimationWidget"/> のみから利用
		/// </summary>
		public long GetTeamEventBattlePointForDisplay()
		{
			// Only teamEventPoints is checked for null, while totalTeamPoint is what gets read.
			// For example, a total of 500 minus pending catches of 120 and 80 gives 300; a
			// negative result is clamped to 0.
			if(fishingInfo.teamEventPoints == null) {
				return 0;
			}

			// 再生対象のユーザーフィッシングのポイントを減算して返す
			var point = fishingInfo.totalTeamPoint;
			var userFishingsForDisplayPoints = GetUserFishingsForDisplayPoints();
			foreach(var userFishing in userFishingsForDisplayPoints) {
				point -= userFishing.point;
			}
			return Math.Max(0, point);
		}

		List<UserFishingLargeData> GetUserFishingsForDisplayPoints()
		{
			if(userFishings == null) {
				return new List<UserFishingLargeData>();
			}

			return userFishings.FindAll(userFishing => {
				// Unlike GetPlayableUserFishings, catches still Playing are included, so their
				// points are also held back from the display.
				return !userFishing.IsExpiredForPlaying()
					&& (userFishing.playingStatus == UserFishingLargeData.PlayingStatus.NotPlayed || userFishing.playingStatus == UserFishingLargeData.PlayingStatus.Playing);
			});
		}

		public bool IsUsedChanceAmulet()
		{
			if(updatedUserItems == null) {
				return false;
			}

			EventItemLargeData chanceAmuletEventItem = GetEventItem(EventItemLargeData.Type.ChanceAmulet);
			if(chanceAmuletEventItem == null) {
				return false;
			}

			// チャンスアイテム消費しているか
			if(updatedUserItems.Find(userItem => userItem.itemId == chanceAmuletEventItem.itemId) == null) {
				return false;
			}

			return true;
		}

		public List<UserItemLargeData> GetReceivedCollectionItems()
		{
			if(updatedUserItems == null) {
				return new List<UserItemLargeData>();
			}

			return updatedUserItems.FindAll(userItem => userItem.item.type == ItemBase.ItemType.CollectionItem);
		}

		public bool DoEnterBossTime()
		{
			// True when a raid was encountered even outside Boss mode, whereas IsResultInBossTime
			// checks the mode alone.
			return fishingMode == FishingMode.Boss || userFishingRaid != null;
		}

		public bool IsResultInBossTime()
		{
			return fishingMode == FishingMode.Boss;
		}

		public TimeSpan GetBossRemainTime()
		{
			DateTime serverNow = DateTimeUtil.Now;
			// Starting from now makes the result zero when neither raid is set.
			DateTime expiredAt = serverNow;

			// The current raid takes precedence over the post-result raid snapshot.
			if(userFishingRaid != null) {
				expiredAt = userFishingRaid.expiredAt;
			}
			else if(afterUserFishingRaid != null) {
				expiredAt = afterUserFishingRaid.expiredAt;
			}

			// Clamped so an expired raid gives TimeSpan.Zero rather than a negative span.
			return serverNow < expiredAt ? expiredAt - serverNow : TimeSpan.Zero;
		}

		public bool IsRankImprovement()
		{
			// Uses the same lookup and arguments as GetRankImprovementRemainTime, so both agree on
			// whether the cheer is active.
			return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.RankImprovement, false) != null;
		}

		public TimeSpan GetRankImprovementRemainTime()
		{
			DateTime serverNow = DateTimeUtil.Now;
			DateTime expiredAt = serverNow;

			TeamEventCheerLargeData enableEventCheer = GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.RankImprovement, false);

			if(enableEventCheer != null) {
				expiredAt = enableEventCheer.expiredAt;
			}

			return serverNow < expiredAt ? expiredAt - serverNow : TimeSpan.Zero;
		}
		#endregion

		public UserGameItemLargeData selectedGameItem { get; set; }
		public long? selectedGameItemId
		{
			// Null when nothing is selected; otherwise the selected item's id.
			get { return selectedGameItem == null ? (long?)null : selectedGameItem.id; }
		}

		public GameItemExperienceData gameItemExperience { get; set; }
	}

}

/*
 * Holds the state of one meteor game. The current status is the top of a history stack that can be
 * stepped back. Bricks move from a supply list into the on-screen list, and drops are tracked
 * until they are collected. Remaining balls are worked out from the server total minus what has
 * been consumed. Fever points grow with each combo until fever starts; during fever, combos extend
 * the expiry instead. Several limits are read through from meteorInitialConsts, and those
 * properties are marked JsonIgnore like the other runtime-only data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Common;
using Beltelio.Util;

[Serializable]
public class MeteorInfo : MiniGameInfo
{
	// Custom public methods

	public MeteorInfo() : base()
	{
		shotStatus = new CurrentShotStatus();
		boss = new MeteorBossInfo();
	}

	public float collectSleepTime;

	public UserEventFeverPointDetailData userEventFeverPoint = new UserEventFeverPointDetailData();

	/// <summary>
	/// The last entry is the current status; while the list is empty, the getter derives Default or
	/// BossDefault instead.
	/// </summary>
	private List<MeteorGameStatus> _statusHistory = new List<MeteorGameStatus>();

	public bool IsGameStatusDefault()
	{
		return meteorGameStatus == MeteorGameStatus.Default || meteorGameStatus == MeteorGameStatus.BossDefault;
	}

	/// <summary>
	/// With an empty history, the status is BossDefault whenever boss.userBoss is set, and Default
	/// otherwise.
	/// </summary>
	public MeteorGameStatus meteorGameStatus
	{
		get
		{
			if (_statusHistory.Count == 0)
			{
				if (boss.userBoss != null)
				{
					return MeteorGameStatus.BossDefault;
				}
				return MeteorGameStatus.Default;
			}
			return _statusHistory[_statusHistory.Count - 1];
		}
		set
		{
			// Setting either default status first clears the history, so [Default, Supply,
			// Shot_DecideTarget] followed by setting BossDefault becomes [BossDefault].
			if (value == MeteorGameStatus.Default || value == MeteorGameStatus.BossDefault)
			{
				_statusHistory.Clear();
			}
			_statusHistory.Add(value);
		}
	}

	/// <summary>
	/// Pops backCount entries, so [Default, Supply, Shot_DecideTarget] with 2 becomes [Default]. A
	/// count of zero or less, or one larger than the history, clears everything and makes the
	/// status fall back to the derived default.
	/// </summary>
	public void GameStatusBack(int backCount = 1)
	{
		if (_statusHistory.Count > 0 && backCount > 0 && _statusHistory.Count >= backCount)
		{
			for (int i = 0; i < backCount; i++)
			{
				_statusHistory.RemoveAt(_statusHistory.Count - 1);
			}
		}
		else
		{
			_statusHistory.Clear();
		}
	}

	/// <summary>
	/// 今ショットを打てる状態かを返す
	/// </summary>
	/// <returns></returns>
	public bool IsShotableStatus()
	{
		// Only Supply and DirectActions block a shot.
		switch (meteorGameStatus)
		{
		case MeteorGameStatus.Shot_DecideTarget:
		case MeteorGameStatus.Shot_Damaged:
		case MeteorGameStatus.Shot_Appearanced:
		case MeteorGameStatus.Shot_Bosslot:
		case MeteorGameStatus.Default:
		case MeteorGameStatus.BossDefault:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// 現在のショットステータス設定
	/// </summary>
	public CurrentShotStatus shotStatus { get; set; }

	/// <summary>
	/// Every constant property below reads this object without a null check, so it must be assigned
	/// before any of them is read.
	/// </summary>
	[JsonIgnore]
	public MeteorInitialConsts meteorInitialConsts { get; set; }

	/// <summary>
	/// ユーザーイベントフィーバー時間
	/// </summary>
	[JsonIgnore]
	public float userEventFeverSecond { get { return meteorInitialConsts.userEventFeverSecond; } }

	/// <summary>
	/// ブロック配置時の欠片の最低数
	/// </summary>
	[JsonIgnore]
	public int replacementBorderCount { get { return meteorInitialConsts.replacementBorderCount; } }

	/// <summary>
	/// 隕石全破壊ボーナス
	/// </summary>
	[JsonIgnore]
	public int clearBonus { get { return meteorInitialConsts.clearBonus; } }

	/// <summary>
	/// 贈りブロック上限の数
	/// </summary>
	[JsonIgnore]
	public int sendableMaxBrickCount { get { return meteorInitialConsts.sendableMaxBrickCount; } }

	/// <summary>
	/// スコアの報酬の対象rankingのチームID
	/// </summary>
	public long rankingTeamId { get; set; }

	/// <summary>
	/// スコアの報酬の対象rankingのterm番号
	/// </summary>
	public int rankingTermNumber { get; set; }

	/// <summary>
	/// スコアの報酬の対象ランキング（ゲーム終了時にサーバーから取得した値）
	/// </summary>
	public EventTeamRankingLargeData teamRankingBefore { get; set; }

	/// <summary>
	/// スコアの報酬の対象ランキング（ランキング画面でほショーした時に書き換える）
	/// </summary>
	[JsonIgnore]
	public EventTeamRankingLargeData teamRankingAfter { get; set; }

	// サーバから取得した、まだ画面に配置されていないブロック
	private List<MeteorBrickData> _supplyBricks = new List<MeteorBrickData>();
	public List<MeteorBrickData> supplyBricks { get { return _supplyBricks; } set { _supplyBricks = value; } }

	// 画面に配置されているブロック
	private List<MeteorBrickData> _currentBricks = new List<MeteorBrickData>();
	public List<MeteorBrickData> currentBricks { get { return _currentBricks; } set { _currentBricks = value; } }

	// 未回収のドロップ
	private List<MeteorDropData> _currentDrops = new List<MeteorDropData>();
	public List<MeteorDropData> currentDrops { get { return _currentDrops; } set { _currentDrops = value; } }

	// 回収したドロップで、まだ使用していないドロップ
	private List<MeteorDropData> _collectedDrops = new List<MeteorDropData>();
	public List<MeteorDropData> collectedDrops { get { return _collectedDrops; } set { _collectedDrops = value; } }

	public Metadata lastCollectMetadata { get; set; }

	// 破壊したブロックのmk
	private List<long> _destroyedMks = new List<long>();

	/// <summary>
	/// Recreates the list when it is null, for example after null has been assigned, so callers
	/// always get a list.
	/// </summary>
	public List<long> destroyedMks
	{
		get
		{
			if (_destroyedMks == null)
			{
				_destroyedMks = new List<long>();
			}

			return _destroyedMks;
		}
		set
		{
			_destroyedMks = value;
		}
	}

	public bool HasDrop()
	{
		return collectedDrops.Count != 0 || currentDrops.Count != 0;
	}

	// 現在のクリアボーナス
	public int currentClearBonus { get; set; }

	// 取得したブロックなどをクリアする. オンゲーム起動時の未取得ブロックをクリアするときに呼ぶ
	public void ClearBricksAndDrops()
	{
		// Leaves destroyedMks and the status history unchanged.
		_supplyBricks.Clear();
		_currentBricks.Clear();
		_currentDrops.Clear();
		_collectedDrops.Clear();
	}

	// サーバからのデータで現在の状態を更新する
	public void UpdateUserBricks(List<MeteorBrickData> bricks)
	{
		// Adds a server brick to the supply only if its mk is not already a current brick, a
		// supply brick, or a non-boss drop, whether current or collected. Repeated server data
		// therefore adds no duplicates, and a null list or null entries are skipped.
		if (null != bricks)
		{
			for (int i = 0; i < bricks.Count; ++i)
			{
				MeteorBrickData brick = bricks[i];
				if (null != brick)
				{
					MeteorBrickData currentBrick = _currentBricks.Find(m => m.mk == brick.mk);
					MeteorBrickData supplyBrick = _supplyBricks.Find(m => m.mk == brick.mk);
					MeteorDropData currentDrop = _currentDrops.Find(m => !(m.IsBossDrop()) && m.mk == brick.mk);
					MeteorDropData collectDrop = _collectedDrops.Find(m => !(m.IsBossDrop()) && m.mk == brick.mk);
					if (null == currentBrick && null == supplyBrick && null == currentDrop && null == collectDrop)
					{
						_supplyBricks.Add(brick);
					}
				}
			}
		}
	}

	public void RemoveMeteor(MeteorBrickData brickData, int? comboCount)
	{
		// Does nothing for a brick that is not on screen. A null comboCount, or one with no master
		// data, leaves fever untouched.
		if (currentBricks.Contains(brickData))
		{
			currentBricks.Remove(brickData);
			if (comboCount != null)
			{
				var meteorCombo = MasterDataManager.GetMeteorCombo((int)comboCount);
				if (meteorCombo != null)
				{
					if (!isStartedFever)
					{
						userEventFeverPoint.point += meteorCombo.feverPoint;
					}
					else
					{
						// During fever, the bonus extends the expiry up to userEventFeverSecond
						// from now. With 8 s left, a 5 s bonus and a 10 s cap, 13 > 10, so the
						// expiry becomes now + 10 s; with 3 s left, it moves 5 s later, leaving 8
						// s.
						if (userEventFeverPoint.GetRemainTime().TotalSeconds + meteorCombo.bonusFeverSecond > userEventFeverSecond)
						{
							userEventFeverPoint.expiredAt = DateTimeUtil.Now.AddSeconds(userEventFeverSecond);
						}
						else
						{
							userEventFeverPoint.expiredAt = userEventFeverPoint.expiredAt.AddSeconds(meteorCombo.bonusFeverSecond);
						}
					}
				}
			}
		}
	}

	public List<MeteorBrickData> fillUpMeteor(int count)
	{
		// 配置したブロック情報を一時的に保持しておく(シーン側で使用した後に削除するため)
		var placedMeteor = new List<MeteorBrickData>();
		// Takes supply bricks in order until the on-screen count reaches count. With 7 current
		// bricks, 5 in supply and a count of 10, it moves the first 3. Removal waits until after
		// the loop so the indices do not shift while it runs.
		for (int i = 0; i < _supplyBricks.Count; i++)
		{
			if (_currentBricks.Count >= count)
				break;
			var brick = _supplyBricks[i];
			_currentBricks.Add(brick);
			placedMeteor.Add(brick);
		}
		foreach (var meteor in placedMeteor)
			_supplyBricks.Remove(meteor);
		return placedMeteor;
	}

	/// <summary>
	/// 一試合で使える隕石チャレンジの最大数
	/// </summary>
	[JsonIgnore]
	public int maxBallCount { get { return meteorInitialConsts.maxBallCount; } }

	/// <summary>
	/// 一試合で消費した隕石チャレンジの総数
	/// </summary>
	public int totalConsumeCount { get; set; }

	/// <summary>
	/// 現在の隕石チャレンジの数
	/// </summary>
	[JsonIgnore]
	public int ballCount
	{
		get
		{
			// Never negative: with a total of 5 and 7 consumed it returns 0. It also returns 0
			// when there is no ball data.
			if (userMeteorBall == null || userMeteorBall.totalCount < totalConsumeCount)
				return 0;
			return userMeteorBall.totalCount - totalConsumeCount;
		}
	}

	private UserMeteorBallLargeData _userMeteorBall;

	/// <summary>
	/// ユーザーの隕石玉データ
	/// </summary>
	[JsonIgnore]
	public UserMeteorBallLargeData userMeteorBall
	{
		get { return _userMeteorBall; }
		set { _userMeteorBall = value; }
	}

	/// <summary>
	/// 隕石チャレンジを一定数減らす
	/// </summary>
	/// <param name="num"></param>
	public void SubstractBall(int num)
	{
		// No limit is enforced here; ballCount is what clamps the result at zero.
		totalConsumeCount += num;
	}

	/// <summary>
	/// フィーバースタートの閾値
	/// </summary>
	[JsonIgnore]
	public int feverStartThreshold
	{
		// The getter returns 0 when there is no fever data, while the setter writes straight
		// through to maxPoint.
		get
		{
			if (userEventFeverPoint == null)
				return 0;
			return userEventFeverPoint.maxPoint;
		}
		set { userEventFeverPoint.maxPoint = value; }
	}

	/// <summary>
	/// フィーバーを始められるか
	/// </summary>
	/// <returns></returns>
	public bool CanStartFever()
	{
		// Fever can start only when percent is exactly 1.
		return userEventFeverPoint != null && userEventFeverPoint.percent == 1;
	}

	private bool _isStartedFever;

	/// <summary>
	/// フィーバーを開始したか
	/// </summary>
	public bool isStartedFever
	{
		get { return _isStartedFever; }
		set { _isStartedFever = value; }
	}

	private int _chanceCount;

	/// <summary>
	/// リンゴが出てきた回数
	/// </summary>
	public int chanceCount
	{
		get { return _chanceCount; }
		set { _chanceCount = value; }
	}

	/// <summary>
	/// ボス情報
	/// </summary>
	public MeteorBossInfo boss { get; set; }

	/// <summary>
	/// ボスステージに入っているか
	/// </summary>
	public bool isBossStarted { get; set; }

	[Serializable]
	public class ShotTarget
	{
		/// <summary>
		/// Coordinates are fixed at construction, and the weight is set later through SetWeight.
		/// </summary>
		public ShotTarget(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
		public float weight { get; private set; }
		public int x { get; private set; }
		public int y { get; private set; }
		public void SetWeight(float weight)
		{
			this.weight = weight;
		}
	}

	[Serializable]
	public class CurrentShotStatus
	{
		public bool isInUserFever { get; set; }
		public float? itemRatio { get; set; }
		public int? cheerRatio { get; set; }
		public int friendNum { get; set; }
		public bool isUseChance { get; set; }
		public bool isCritical { get; set; }
		public ShotTarget target { get; set; }
		public List<ShotTarget> targets = new List<ShotTarget>();
		public int beforeRemainCount { get; set; }
		public MeteorBossShow.Result bossLotsResult { get; set; }
		public MeteorBossData.BossType bossLotsType { get; set; }

		public int bossTriggerCount { get; set; }

		/// <summary>
		/// Leaves isUseChance, isCritical and bossTriggerCount as they are.
		/// </summary>
		public void Clear()
		{
			isInUserFever = false;
			itemRatio = null;
			cheerRatio = null;
			friendNum = 0;
			target = null;
			targets.Clear();
			beforeRemainCount = 0;
			bossLotsResult = MeteorBossShow.Result.None;
			bossLotsType = MeteorBossData.BossType.None;
		}
	}


	/// <summary>
	/// Default is 0, and the members after it count up in the order listed.
	/// </summary>
	public enum MeteorGameStatus
	{
		/// <summary>
		/// 何もない状態
		/// </summary>
		Default = 0,
		/// <summary>
		/// 補充中状態
		/// </summary>
		Supply,
		/// <summary>
		/// ターゲット決めている状態
		/// </summary>
		Shot_DecideTarget,
		/// <summary>
		/// ダメージしている状態
		/// </summary>
		Shot_Damaged,
		/// <summary>
		/// 現れている状態
		/// </summary>
		Shot_Appearanced,
		/// <summary>
		/// ボス抽選している状態
		/// </summary>
		Shot_Bosslot,
		/// <summary>
		/// ドロップ回収などユーザー直接操作中状態
		/// </summary>
		DirectActions,
		/// <summary>
		/// ボスステージをスタートした後の何もない状態
		/// </summary>
		BossDefault,
	}
}

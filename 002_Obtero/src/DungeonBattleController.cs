/*
 * Runs the battle side of a dungeon floor: the player and cheering allies run across a scrolling
 * background, each battle's monsters are spawned, and a precomputed command list (attacks, combos,
 * deaths, level-ups) is replayed step by step as the attack button is pressed. Setup must run
 * before Entrance or StartDungeon, because both read the cached _dungeonState and the spawn
 * offsets it computes. Control flows StartDungeon → StartRunning → optional CoEncounterAlly →
 * PrepareBattle → StartBattle, then OnPlayerAttack and CoTapAttack walk the commands until
 * BattleWin runs again or GameOver opens a revive or result window. _battleState gates input;
 * between floors CheckPolling refreshes info through DungeonLogic.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DungeonBattleController : BaseScript
{
	[SerializeField]
	private DungeonBackgroundController _backgroundController;

	[SerializeField]
	private DungeonUIController _uiController;

	[SerializeField]
	private Transform _spawnRoot;

	[Header("Effect")]
	[SerializeField]
	private DungeonAttackOnomatope _attackOnomatope;

	[SerializeField]
	private DungeonEffectController _effectController;

	[SerializeField]
	private DungeonComboAnimation _comboAnimation;

	[SerializeField]
	private DamageNumberAnimation _commonDamagePrefab;

	[SerializeField]
	private DamageNumberAnimation _playerDamagePrefab;

	[SerializeField]
	private DamageNumberAnimation _criticalDamagePrefab;

	[Header("Player")]
	[SerializeField]
	private DungeonPlayerController _player;

	[Header("Ally")]
	[SerializeField]
	private DungeonAllySpawner _allySpawner;

	[SerializeField]
	private Animation _cheerAlliesAnimation;

	[SerializeField]
	private Transform _waitingAlliesRoot;

	[Header("Enemy")]
	[SerializeField]
	private DungeonEnemySpawner _enemySpawner;

	[Header("Setting")]
	[SerializeField]
	private float _runningTime = 0.8f;

	[SerializeField]
	private float _bossRunningTime = 1.6f;

	[SerializeField]
	[Range(0.1f, 5f)]
	private float _enemyAnimationSpeed = 1f;

	/// <summary>
	/// Started by Entrance and OnPollingUpdate and stopped by StartDungeon, so polling only happens
	/// while no floor is being played.
	/// </summary>
	private RealtimeIntervalTimer pollingTimer = new RealtimeIntervalTimer();

	private Transform _playerTransform;

	/// <summary>
	/// OnPlayerAttack only acts in WaitingButton, and CoTapAttack keeps playing commands only while
	/// this stays Attacking.
	/// </summary>
	private DungeonSettings.BattleState _battleState;

	private DungeonState _dungeonState;

	private List<DungeonBattleMonsterData> _battleMonsterDatas;

	private List<DungeonBattleData.CommandParam> _battleCommands;

	private DungeonAllyData _encounterAllyData;

	/// <summary>
	/// The command being played, plus a one-step look-ahead in _nextCommand that lets each case
	/// decide whether to reopen input or run straight into the next step.
	/// </summary>
	private DungeonBattleData.CommandParam _currentCommand;

	private DungeonBattleData.CommandParam _nextCommand;

	/// <summary>
	/// Index of the next command to load; ReadNextCommand reads it and moves it forward, and
	/// StartBattle sets it back to 0.
	/// </summary>
	private int _commandIndex;

	private BattleType _battleType;

	/// <summary>
	/// Hits already played in the current combo; reset to 0 when a combo ends and in StartBattle.
	/// </summary>
	private int _comboAttackCounter;

	/// <summary>
	/// Compared against _enemies.Count to detect a won battle; monsters already dead when a revival
	/// resumes are counted here in SpawnEnemies.
	/// </summary>
	private int _deadEnemyCounter;

	private Vector3 _spawnPositionOffset;

	private Vector3 _bossSpawnOffset;

	/// <summary>
	/// Runs started on this floor; StartRunning and CoEncounterAlly each add one, which pushes
	/// every later spawn one run length further along.
	/// </summary>
	private int _runningCount;

	private List<DungeonEnemyController> _enemies = new List<DungeonEnemyController>();

	private DungeonAllyController _encounterAlly;

	private bool _isAutoMode;

	private bool _isAfterRevive;

	/// <summary>
	/// Set to maxHitPoint when a boss spawns, or to its pre-revival hit points, and passed to the
	/// boss HP gauge when it is shown.
	/// </summary>
	private int _bossCurrentHp;

	/// <summary>
	/// -1 never matches a list count, so the next polling update always rebuilds the waiting
	/// avatars; StartDungeon sets it back to -1.
	/// </summary>
	private int _cacheAllyCount = -1;

	public DungeonBackgroundController backgroundController => _backgroundController;

	/// <summary>
	/// Grows linearly with the run count: avatarSpeed 100 and _runningTime 0.8 give an offset of
	/// (80,0,0), so the third run spawns at x = 240.
	/// </summary>
	private Vector3 _spawnPosition => _spawnPositionOffset * (float)_runningCount;

	/// <summary>
	/// One run short of the current count plus the boss run length: with avatarSpeed 100 on run 3
	/// this is 80·2 + 160 = 320.
	/// </summary>
	private Vector3 _bossSpawnPosition => _spawnPositionOffset * (float)(_runningCount - 1) + _bossSpawnOffset;

	/// <summary>
	/// True for both boss kinds; it chooses the boss spawn point, the boss HP gauge updates and the
	/// slower boss death handling.
	/// </summary>
	public bool isBoss
	{
		get
		{
			if (_battleType != BattleType.KeyBoss)
			{
				return _battleType == BattleType.MiddleBoss;
			}
			return true;
		}
	}

	public override void Awake()
	{
		// as the scene file pointed it: the scene's own UI controller beside this one
		Destroy(_uiController.gameObject);
		// The search starts from the parent, so it finds a UI controller among this object's
		// siblings and not only under this object.
		_uiController = transform.parent.GetComponentInChildren<DungeonUIController>();
		base.Awake();
		// as the scene file wired: the attack button, its hold (attacks on and on) and its release
		WireTaps("OnPlayerAttack");
		// Two more UIButtonMessage components go on the same button: pressing sets auto mode and
		// attacks at once, releasing clears it, and WaitingClickButton keeps scheduling attacks
		// while auto mode is on.
		UIButtonMessage hold = transform.Find("OnPlayerAttack").gameObject.AddComponent<UIButtonMessage>(); hold.trigger = UIButtonMessage.Trigger.OnPress; hold.target = gameObject; hold.functionName = "OnLongPressAttackButton";
		UIButtonMessage release = hold.gameObject.AddComponent<UIButtonMessage>(); release.trigger = UIButtonMessage.Trigger.OnRelease; release.target = gameObject; release.functionName = "OnReleaseAttackButton";
	}

	/// <summary>
	/// Caches the dungeon state and player transform, then turns the two run durations into spawn
	/// distances using the background's avatarSpeed.
	/// </summary>
	public void Setup()
	{
		_dungeonState = DungeonLogic.GetState();
		_player.Setup(_dungeonState.player);
		_playerTransform = _player.transform;
		_backgroundController.Setup(this);
		float x = _backgroundController.avatarSpeed * _runningTime;
		_spawnPositionOffset = new Vector3(x, 0f, 0f);
		float bossX = _backgroundController.avatarSpeed * _bossRunningTime;
		_bossSpawnOffset = new Vector3(bossX, 0f, 0f);
	}

	/// <summary>
	/// Puts the scene into its waiting state: cheer allies are cleared, up to five allies wait and
	/// cheer, and polling starts with a check every second that only acts once the interval timer
	/// has ended.
	/// </summary>
	public void Entrance()
	{
		_allySpawner.ClearAllies(DungeonAllySpawner.AllyRootType.Cheer);
		UpdateWaitingAvatar();
		Reset();
		pollingTimer.Start(_dungeonState.pollingTimeInterval);
		CancelInvoke("CheckPolling");
		InvokeRepeating("CheckPolling", 1f, 1f);
	}

	/// <summary>
	/// Stops every coroutine and every pending Invoke, including CheckPolling and StartBattle, so
	/// any battle in progress is abandoned before the enemies are destroyed.
	/// </summary>
	private void Reset()
	{
		StopAllCoroutines();
		CancelInvoke();
		_effectController.Reset();
		_backgroundController.StopScroll();
		_backgroundController.Reset();
		ClearEnemy();
		_player.Stand();
		_waitingAlliesRoot.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Does nothing until the timer ends and the application is idle; stopping the timer before the
	/// request keeps later checks from sending a second one while it is pending.
	/// </summary>
	private void CheckPolling()
	{
		if (!pollingTimer.CheckEnded() || ApplicationLogic.Instance.isDuringExecution)
		{
			return;
		}
		pollingTimer.Stop();
		DungeonState state = DungeonLogic.GetState();
		if (!state.eventId.HasValue)
		{
			Debug.LogError("DungeonState.eventId is null");
		}
		else
		{
			// On failure the second callback restarts the timer, so a failed update is retried one
			// interval later.
			DungeonLogic.UpdateInfo(OnPollingUpdate, delegate
			{
				pollingTimer.Start(state.pollingTimeInterval);
			});
		}
	}

	/// <summary>
	/// Restarts the timer with the interval from the refreshed state, and rebuilds the waiting
	/// avatars only when the cheer ally count differs from the last one seen.
	/// </summary>
	private void OnPollingUpdate()
	{
		DungeonState state = DungeonLogic.GetState();
		pollingTimer.Start(state.pollingTimeInterval);
		_uiController.UpdateInfoByPolling();
		if (_cacheAllyCount != _dungeonState.cheerAllyList.Count)
		{
			UpdateWaitingAvatar();
			_cacheAllyCount = _dungeonState.cheerAllyList.Count;
		}
	}

	/// <summary>
	/// At most five allies are shown; each is moved from the Cheer root to the Waiting root and set
	/// to cheer. A null list leaves the waiting root empty.
	/// </summary>
	private void UpdateWaitingAvatar()
	{
		_allySpawner.ClearAllies(DungeonAllySpawner.AllyRootType.Waiting);
		if (_dungeonState.cheerAllyList == null)
		{
			return;
		}
		int count = Mathf.Min(5, _dungeonState.cheerAllyList.Count);
		for (int i = 0; i < count; i++)
		{
			DungeonAllyController dungeonAllyController = _allySpawner.MoveAllyAvatar(_dungeonState.cheerAllyList[i], DungeonAllySpawner.AllyRootType.Cheer, DungeonAllySpawner.AllyRootType.Waiting);
			if (dungeonAllyController != null)
			{
				dungeonAllyController.Cheer();
			}
		}
	}

	/// <summary>
	/// Starts a floor: polling stops, per-floor counters and flags are cleared, and running begins
	/// either at once or after the floor transition calls StartRunning. Waiting allies start
	/// running immediately, and the chance amulet appears only in brave mode before any revival.
	/// </summary>
	public void StartDungeon(bool useTrasition = false)
	{
		CancelInvoke("CheckPolling");
		pollingTimer.Stop();
		_cacheAllyCount = -1;
		_battleState = DungeonSettings.BattleState.Start;
		_uiController.SetAttackButton(isActive: false);
		_spawnRoot.localPosition = Vector3.zero;
		_effectController.HideCrack();
		_effectController.HideChangeAmulet();
		_uiController.HideBossHpGauge(isInstantly: false);
		_uiController.SetPauseButton(isEnable: true);
		_allySpawner.ClearAllies(DungeonAllySpawner.AllyRootType.Cheer);
		_allySpawner.ClearAllies(DungeonAllySpawner.AllyRootType.Encounter);
		_runningCount = 0;
		_deadEnemyCounter = 0;
		_encounterAlly = null;
		_dungeonState.isFloorClear = false;
		_isAutoMode = false;
		_isAfterRevive = false;
		_backgroundController.UpdateHeroTimeBg();
		if (useTrasition)
		{
			_effectController.FloorTransition(StartRunning);
		}
		else
		{
			StartRunning();
		}
		Dictionary<long, DungeonAllyController> allies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Waiting);
		foreach (DungeonAllyController value in allies.Values)
		{
			if (value != null)
			{
				value.Run();
			}
		}
		if (_dungeonState.useBraveMode && _dungeonState.revivalCount == 0)
		{
			_effectController.ShowChanceAmulet(_dungeonState.GetChanceAmuletAmount());
		}
	}

	/// <summary>
	/// Starts one run leg; the run count goes up before PrepareBattle or CoEncounterAlly places
	/// anything, so new actors appear one run length further on. Once the floor is finished the
	/// characters only run and no battle is loaded.
	/// </summary>
	private void StartRunning()
	{
		_battleState = DungeonSettings.BattleState.Running;
		_player.Run();
		Dictionary<long, DungeonAllyController> allies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
		foreach (DungeonAllyController value in allies.Values)
		{
			if (value != null)
			{
				value.Run();
			}
		}
		_runningCount++;
		if (!_dungeonState.IsFloorFinished())
		{
			DungeonBattleData dungeonBattleData = _dungeonState.dungeonInfo.floorBattleDatas[_dungeonState.battleCommandIndex];
			_battleCommands = dungeonBattleData.GetCommandList();
			_battleMonsterDatas = dungeonBattleData.monsters;
			_encounterAllyData = dungeonBattleData.encounterAllyPlayer;
			// An encounter ally is met only if it is not already cheering; otherwise the battle is
			// prepared straight away.
			if (_encounterAllyData != null && !_dungeonState.ContainsCheerAlly(_encounterAllyData))
			{
				StartCoroutine(CoEncounterAlly());
			}
			else
			{
				PrepareBattle();
			}
			// Only on the first run of a floor do the waiting allies join, half a second in.
			if (_runningCount == 1)
			{
				Invoke("ShowCheerAlly", 0.5f);
			}
		}
	}

	/// <summary>
	/// The reverse of UpdateWaitingAvatar: up to five allies move from the Waiting root to the
	/// Cheer root and run, then the cheer animation plays.
	/// </summary>
	private void ShowCheerAlly()
	{
		List<DungeonAllyData> cheerAllyList = _dungeonState.cheerAllyList;
		if (cheerAllyList != null)
		{
			int count = Mathf.Min(5, cheerAllyList.Count);
			for (int i = 0; i < count; i++)
			{
				DungeonAllyController dungeonAllyController = _allySpawner.MoveAllyAvatar(cheerAllyList[i], DungeonAllySpawner.AllyRootType.Waiting, DungeonAllySpawner.AllyRootType.Cheer);
				if (dungeonAllyController != null)
				{
					dungeonAllyController.Run();
				}
			}
		}
		_cheerAlliesAnimation.Play();
	}

	/// <summary>
	/// Exactly three monsters means Zako3; otherwise the first monster's monsterType is cast with
	/// the enum's numbering. An empty list skips the battle by moving both indexes forward and
	/// calling StartRunning again.
	/// </summary>
	private void PrepareBattle()
	{
		int count = _battleMonsterDatas.Count;
		if (count == 3)
		{
			_battleType = BattleType.Zako3;
		}
		else if (_battleMonsterDatas.Count > 0)
		{
			_battleType = (BattleType)_battleMonsterDatas[0].monsterType;
		}
		else
		{
			_battleType = BattleType.None;
			Debug.LogError("Battle monsters is 0");
			_dungeonState.battleCommandIndex++;
			_dungeonState.battleIndex++;
			StartRunning();
			return;
		}
		// Spawning runs as a coroutine, 0.15 s per monster, while StartBattle is scheduled after
		// the same delay as the scroll.
		StartCoroutine(SpawnEnemies());
		_uiController.UpdateProgressBar();
		switch (_battleType)
		{
		case BattleType.KeyBoss:
			_backgroundController.StartScroll(_bossRunningTime);
			if (!_dungeonState.isRevival)
			{
				_effectController.BossWarning(null);
			}
			Invoke("StartBattle", _bossRunningTime);
			break;
		case BattleType.MiddleBoss:
			_backgroundController.StartScroll(_bossRunningTime);
			if (!_dungeonState.isRevival)
			{
				_effectController.EncounterMidBoss(null);
			}
			Invoke("StartBattle", _bossRunningTime);
			break;
		default:
			_backgroundController.StartScroll(_runningTime);
			Invoke("StartBattle", _runningTime);
			// The go arrow appears for every normal battle except the floor's first (battleIndex
			// 0).
			if (_dungeonState.battleIndex > 0)
			{
				_effectController.ShowGoArrow();
			}
			break;
		}
	}

	/// <summary>
	/// Spawns the current monsters in list order, each with its own depth and, for Zako3, its own
	/// offset, because commands pick targets by the same monster index. Every type except KeyBoss
	/// walks in. When resuming a revival, monsters recorded as dead or missing are hidden and
	/// counted dead, and the boss keeps its saved hit points.
	/// </summary>
	private IEnumerator SpawnEnemies()
	{
		ClearEnemy();
		for (int i = 0; i < _battleMonsterDatas.Count; i++)
		{
			GameObject gameObject = _enemySpawner.SpawnEnemy(_battleMonsterDatas[i].monsterId, DungeonSettings.ENEMY_DEPTHS[i]);
			if (gameObject != null)
			{
				if (isBoss)
				{
					gameObject.transform.localPosition = _bossSpawnPosition;
				}
				else
				{
					gameObject.transform.localPosition = _spawnPosition;
				}
				DungeonEnemyController enemyController = gameObject.GetComponent<DungeonEnemyController>();
				switch (_battleType)
				{
				case BattleType.KeyBoss:
					enemyController.transform.localPosition += DungeonSettings.KEY_BOSS_OFFSET;
					_bossCurrentHp = _battleMonsterDatas[i].maxHitPoint;
					break;
				case BattleType.MiddleBoss:
					enemyController.transform.localPosition += DungeonSettings.MID_BOSS_OFFSET;
					_bossCurrentHp = _battleMonsterDatas[i].maxHitPoint;
					break;
				case BattleType.Zako1:
					enemyController.transform.localPosition += DungeonSettings.ENEMY_OFFSET;
					break;
				case BattleType.Zako3:
					enemyController.transform.localPosition += DungeonSettings.ENEMYS_OFFSET[i];
					break;
				}
				if (_battleType != BattleType.KeyBoss)
				{
					enemyController.Walk();
				}
				_enemies.Add(enemyController);
			}
			yield return new WaitForSeconds(0.15f);
		}
		if (!_dungeonState.isRevival)
		{
			yield break;
		}
		List<DungeonBattleMonsterData> monstersBeforeRivival = _dungeonState.monstersBeforeRivival;
		if (monstersBeforeRivival != null)
		{
			for (int j = 0; j < _battleMonsterDatas.Count; j++)
			{
				if (monstersBeforeRivival[j] == null || monstersBeforeRivival[j].hitPoint <= 0)
				{
					_enemies[j].SetDead();
					_enemies[j].gameObject.SetActive(value: false);
					_deadEnemyCounter++;
				}
				else
				{
					if (isBoss)
					{
						_bossCurrentHp = monstersBeforeRivival[j].hitPoint;
					}
					_enemies[j].gameObject.SetActive(value: true);
				}
			}
		}
		else
		{
			Debug.LogError("Monster data before rivival is null");
		}
		// The saved monster list is cleared so it is applied to only one spawn.
		_dungeonState.monstersBeforeRivival = null;
	}

	/// <summary>
	/// Reloads the command list and monsters for the current battle, then starts the battle at
	/// once, reusing the enemies already on screen; _isAfterRevive makes StartBattle skip the boss
	/// intro and gauge.
	/// </summary>
	private void AfterRevive()
	{
		DungeonBattleData dungeonBattleData = _dungeonState.dungeonInfo.floorBattleDatas[_dungeonState.battleCommandIndex];
		_battleCommands = dungeonBattleData.GetCommandList();
		_battleMonsterDatas = dungeonBattleData.monsters;
		_isAfterRevive = true;
		StartBattle();
	}

	/// <summary>
	/// Runs one leg to reach the ally, stops to add it to the cheer list (the UI is told whether
	/// the count grew), celebrates for a second, saves resume data and runs again. The run count
	/// goes up before PrepareBattle so the monsters spawn past the ally.
	/// </summary>
	private IEnumerator CoEncounterAlly()
	{
		_backgroundController.StartScroll(_runningTime);
		_encounterAlly = _allySpawner.AddAllyAvatar(_encounterAllyData, DungeonAllySpawner.AllyRootType.Encounter);
		_encounterAlly.transform.localPosition = _spawnPosition;
		_encounterAlly.Run();
		yield return new WaitForSeconds(_runningTime);
		_backgroundController.StopScroll();
		bool allyIncreased = _dungeonState.AddCheerAlly(_encounterAllyData);
		_uiController.UpdateCheerAllyCount(allyIncreased);
		_player.Victory();
		Dictionary<long, DungeonAllyController> cheerAllies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
		foreach (DungeonAllyController cheerAlly in cheerAllies.Values)
		{
			if (cheerAlly != null)
			{
				cheerAlly.Victory();
			}
		}
		_encounterAlly.Victory();
		yield return new WaitForSeconds(1f);
		_dungeonState.SaveResumeData();
		_backgroundController.StartScroll(_runningTime);
		_player.Run();
		foreach (DungeonAllyController cheerAlly in cheerAllies.Values)
		{
			if (cheerAlly != null)
			{
				cheerAlly.Run();
			}
		}
		_runningCount++;
		DungeonAllyController dungeonAllyController = _allySpawner.MoveAllyAvatar(_encounterAllyData, DungeonAllySpawner.AllyRootType.Encounter, DungeonAllySpawner.AllyRootType.Cheer);
		if (dungeonAllyController != null)
		{
			dungeonAllyController.Run();
		}
		PrepareBattle();
	}

	/// <summary>
	/// Stops the scroll and readies the characters. On a first KeyBoss encounter, input opens only
	/// when the encounter effect calls back. MiddleBoss shows its gauge right away, and neither
	/// boss does so after a revive. The revival flags are then cleared and the first command is
	/// loaded.
	/// </summary>
	private void StartBattle()
	{
		_backgroundController.StopScroll();
		_player.BattleReady();
		Dictionary<long, DungeonAllyController> allies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
		foreach (DungeonAllyController value in allies.Values)
		{
			if (value != null)
			{
				value.YellReady();
			}
		}
		if (_battleType == BattleType.KeyBoss && !_isAfterRevive)
		{
			_effectController.BossEncounter(_enemies[0].transform, _dungeonState.dungeonInfo.bossBattleStory, _dungeonState.isRevival, delegate
			{
				_uiController.SetAttackButton(isActive: true);
				WaitingClickButton();
				_uiController.ShowBossHpGauge(_bossCurrentHp, _battleMonsterDatas[0].maxHitPoint, _battleMonsterDatas[0].monsterId);
			});
		}
		else
		{
			_uiController.SetAttackButton(isActive: true);
			WaitingClickButton();
			if (_battleType == BattleType.MiddleBoss && !_isAfterRevive)
			{
				_uiController.ShowBossHpGauge(_bossCurrentHp, _battleMonsterDatas[0].maxHitPoint, _battleMonsterDatas[0].monsterId);
			}
		}
		foreach (DungeonEnemyController enemy in _enemies)
		{
			enemy.Stand();
		}
		_comboAttackCounter = 0;
		_commandIndex = 0;
		_dungeonState.isRevival = false;
		_isAfterRevive = false;
		ReadNextCommand();
	}

	/// <summary>
	/// Loads the command at _commandIndex and peeks at the one after it. Past the end both become
	/// None so CoTapAttack stops; with three commands, index 2 loads command 2, sets next to None
	/// and leaves the index at 3.
	/// </summary>
	private void ReadNextCommand()
	{
		if (_commandIndex >= _battleCommands.Count)
		{
			_currentCommand.type = DungeonBattleData.CommandType.None;
			_nextCommand.type = DungeonBattleData.CommandType.None;
			Debug.Log("<color='green'>Command Finish</color>");
			return;
		}
		_currentCommand = _battleCommands[_commandIndex];
		if (_commandIndex + 1 < _battleCommands.Count)
		{
			_nextCommand = _battleCommands[_commandIndex + 1];
		}
		else
		{
			_nextCommand.type = DungeonBattleData.CommandType.None;
		}
		_commandIndex++;
	}

	/// <summary>
	/// One press plays commands until a case calls WaitingClickButton, which moves the state out of
	/// Attacking. Combos, and non-Zako3 attacks not followed by a monster attack, reopen nothing,
	/// so the loop goes straight into the next command in the same press.
	/// </summary>
	private IEnumerator CoTapAttack()
	{
		if (_currentCommand.type == DungeonBattleData.CommandType.None)
		{
			yield break;
		}
		while (_battleState == DungeonSettings.BattleState.Attacking)
		{
			switch (_currentCommand.type)
			{
			case DungeonBattleData.CommandType.PlayerAttack:
			{
				if (_nextCommand.type == DungeonBattleData.CommandType.None)
				{
					Debug.LogError("PlayerAttack's next command cannot be null");
					yield break;
				}
				Debug.Log("<color='green'>1:Player attack: </color>" + _currentCommand.args[0]);
				yield return StartCoroutine(CoPlayerAttack(_currentCommand.args[0], _currentCommand.args[1]));
				yield return StartCoroutine(CoAfterPlayerAttack());
				break;
			}
			case DungeonBattleData.CommandType.MonsterAttack:
			{
				if (_nextCommand.type == DungeonBattleData.CommandType.None)
				{
					Debug.LogError("MonsterAttack's next command cannot be null");
					yield break;
				}
				foreach (DungeonEnemyController enemy in _enemies)
				{
					enemy.Attack(_enemyAnimationSpeed);
				}
				// The monster attack's args[0] is both the number shown above the player and the
				// damage passed to the UI.
				DamageNumberAnimation damageNumberAnimation = _playerDamagePrefab.CloneGameObject();
				damageNumberAnimation.SetDamageNumber(_playerTransform.position, _currentCommand.args[0], default(Vector3));
				_attackOnomatope.Play(_playerTransform.position, DungeonSettings.OnomatopeType.Bishi);
				_effectController.EnemyAttack(_playerTransform.position);
				_player.GetDamage();
				_uiController.PlayerDamage(_currentCommand.args[0]);
				Debug.Log("<color='green'>2:Monster attack: </color>" + _currentCommand.args[0]);
				yield return new WaitForSeconds(1f / _enemyAnimationSpeed - 0.2f);
				// Input stays closed when death comes next, so the death plays in the same press.
				if (_nextCommand.type != DungeonBattleData.CommandType.PlayerDie)
				{
					WaitingClickButton();
				}
				ReadNextCommand();
				break;
			}
			case DungeonBattleData.CommandType.PlayerDie:
			{
				_player.Die();
				Dictionary<long, DungeonAllyController> cheerAllies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
				foreach (DungeonAllyController value in cheerAllies.Values)
				{
					if (value != null)
					{
						value.Die();
					}
				}
				// GameOver sets the state to GameOver, which ends this loop.
				GameOver();
				Singleton<SoundManager>.Instance.PlaySE(SeId.DungeonGameOver);
				Debug.Log("<color='green'>3:Player Die</color>");
				break;
			}
			case DungeonBattleData.CommandType.MonsterDie:
			{
				int monsterIndex = _currentCommand.args[0];
				Debug.Log("<color='green'>4:Monster die, index: </color>" + monsterIndex);
				int battlePoint = _battleMonsterDatas[monsterIndex].battlePoint;
				// Both values come from the monster's battlePoint: 100 with ratios 1.2 and 1.5
				// gives initBp 120 and totalBp 150, and only the total is added to getBp.
				int initBp = Mathf.FloorToInt(_dungeonState.GetBpUpRatioFromMonster() * (float)battlePoint);
				int totalBp = Mathf.FloorToInt(_dungeonState.GetBpUpTotalRatio() * (float)battlePoint);
				_dungeonState.getBp += totalBp;
				_uiController.PlayBpAnimation(initBp, totalBp, _enemies[monsterIndex].transform.position);
				int experiencePoint = _battleMonsterDatas[monsterIndex].experiencePoint;
				_dungeonState.AddPlayerExp(experiencePoint);
				Vector3 animPos = _enemies[monsterIndex].transform.position;
				_attackOnomatope.Play(animPos, DungeonSettings.OnomatopeType.Kakin);
				if (isBoss)
				{
					// Bosses wait for the length of their death animation before the gauge hides;
					// the drop item coroutine runs alongside without being awaited.
					float waitTime = _enemies[monsterIndex].Die();
					yield return new WaitForSeconds(waitTime);
					_uiController.HideBossHpGauge(isInstantly: false);
					StartCoroutine(GetDropItem(monsterIndex));
				}
				else
				{
					_enemies[monsterIndex].BlowOff();
					Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHit);
					_effectController.BlowOff(animPos);
					yield return new WaitForSeconds(0.1f);
					StartCoroutine(GetDropItem(monsterIndex));
				}
				_deadEnemyCounter++;
				// When the last enemy dies the attack button is disabled and BattleWin runs
				// alongside the rest of this case.
				if (_deadEnemyCounter >= _enemies.Count)
				{
					_uiController.SetAttackButton(isActive: false);
					StartCoroutine(BattleWin());
				}
				_uiController.PlayAddExpAnimation();
				// A level-up that comes next plays in the same press.
				if (_nextCommand.type != DungeonBattleData.CommandType.PlayerLevelUp)
				{
					WaitingClickButton();
				}
				ReadNextCommand();
				break;
			}
			case DungeonBattleData.CommandType.PlayerCriticalAttack:
			{
				if (_nextCommand.type == DungeonBattleData.CommandType.None)
				{
					Debug.LogError("PlayerCriticalAttack's next command cannot be null");
					yield break;
				}
				Debug.Log("<color='green'>5:Critical attack! </color>" + _currentCommand.args[0]);
				yield return StartCoroutine(CoPlayerAttack(_currentCommand.args[0], _currentCommand.args[1], isCritical: true));
				yield return StartCoroutine(CoAfterPlayerAttack());
				break;
			}
			case DungeonBattleData.CommandType.PlayerComboAttack:
				Debug.Log("<color='green'>6:Combo start! </color>" + _currentCommand.args[1]);
				yield return StartCoroutine(CoPlayerComboAttack(_currentCommand.args[0], _currentCommand.args[1], _currentCommand.args[2], isCritical: false));
				break;
			case DungeonBattleData.CommandType.PlayerComboCriticalAttack:
				Debug.Log("<color='green'>7:Critical combo start! </color>" + _currentCommand.args[1]);
				yield return StartCoroutine(CoPlayerComboAttack(_currentCommand.args[0], _currentCommand.args[1], _currentCommand.args[2], isCritical: true));
				break;
			case DungeonBattleData.CommandType.PlayerLevelUp:
				// Level-up args are, in order: level, current exp, max hit points and exp needed
				// for the next level, all written to the temporary player.
				_dungeonState.tempDungeonPlayer.level = _currentCommand.args[0];
				_dungeonState.tempDungeonPlayer.currentExp = _currentCommand.args[1];
				_dungeonState.tempDungeonPlayer.maxHitPoint = _currentCommand.args[2];
				_dungeonState.tempDungeonPlayer.totalExpToNextLevel = _currentCommand.args[3];
				Debug.Log("<color='green'>8:Level Up! </color>");
				Debug.Log("<color='green'>Current EXP :</color>" + _dungeonState.tempDungeonPlayer.currentExp);
				Debug.Log("<color='green'>Level :</color>" + _currentCommand.args[0]);
				WaitingClickButton();
				ReadNextCommand();
				break;
			}
		}
	}

	/// <summary>
	/// Plays one hit on the monster at monsterIndex: the player attacks and allies yell, and 0.15 s
	/// later the effects appear at the monster. For bosses the gauge drops by the damage and the
	/// onomatope is lowered by 45 units.
	/// </summary>
	private IEnumerator CoPlayerAttack(int damage, int monsterIndex, bool isCritical = false)
	{
		_player.Attack();
		Dictionary<long, DungeonAllyController> cheerAllies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
		foreach (DungeonAllyController value in cheerAllies.Values)
		{
			if (value != null)
			{
				value.Yell();
			}
		}
		yield return new WaitForSeconds(0.15f);
		Vector3 animPos = _enemies[monsterIndex].transform.position;
		Vector3 bashiOffset = Vector3.zero;
		if (isBoss)
		{
			_uiController.UpdateBossHpBy(damage);
			bashiOffset = new Vector3(0f, -45f, 0f);
		}
		_attackOnomatope.Play(animPos, DungeonSettings.OnomatopeType.Bashi, bashiOffset);
		Vector3 damageOffset = Vector3.zero;
		Vector3 attackOffset = Vector3.zero;
		// Effect offsets are set only for bosses; normal monsters use zero. A KeyBoss normal hit
		// places its number at height 120, higher than the 80 used for its critical hit.
		if (isCritical)
		{
			switch (_battleType)
			{
			case BattleType.KeyBoss:
				damageOffset = new Vector3(20f, 80f, 0f);
				attackOffset = new Vector3(-100f, -10f, 0f);
				break;
			case BattleType.MiddleBoss:
				damageOffset = new Vector3(20f, 80f, 0f);
				attackOffset = new Vector3(-50f, 0f, 0f);
				break;
			}
			_criticalDamagePrefab.CloneGameObject().SetDamageNumber(animPos, damage, damageOffset);
			_effectController.CriticalAttack(animPos, attackOffset);
			Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHomerun);
		}
		else
		{
			switch (_battleType)
			{
			case BattleType.KeyBoss:
				damageOffset = new Vector3(20f, 120f, 0f);
				attackOffset = new Vector3(-100f, -10f, 0f);
				break;
			case BattleType.MiddleBoss:
				damageOffset = new Vector3(20f, 80f, 0f);
				attackOffset = new Vector3(-50f, 0f, 0f);
				break;
			}
			_commonDamagePrefab.CloneGameObject().SetDamageNumber(animPos, damage, damageOffset);
			_effectController.PlayerAttack(animPos, attackOffset);
			Singleton<SoundManager>.Instance.PlaySE(SeId.PunchBox);
		}
	}

	/// <summary>
	/// For Zako3, a hit that doesn't kill plays the target's hurt reaction and reopens input unless
	/// a monster attack follows. For other battles the reaction plays only before a monster attack
	/// and input is not reopened, so the loop goes on within the same press.
	/// </summary>
	private IEnumerator CoAfterPlayerAttack()
	{
		if (_battleType == BattleType.Zako3)
		{
			if (_nextCommand.type != DungeonBattleData.CommandType.MonsterDie)
			{
				_enemies[_currentCommand.args[1]].GetDamage(_enemyAnimationSpeed);
				yield return new WaitForSeconds(0.2f);
				if (_nextCommand.type != DungeonBattleData.CommandType.MonsterAttack)
				{
					WaitingClickButton();
				}
			}
		}
		else if (_nextCommand.type == DungeonBattleData.CommandType.MonsterAttack)
		{
			_enemies[_currentCommand.args[1]].GetDamage(_enemyAnimationSpeed);
			yield return new WaitForSeconds(0.3f);
		}
		ReadNextCommand();
	}

	/// <summary>
	/// Args come in the order combo count, damage per hit, monster index. Each hit updates the
	/// combo label, plays the hurt reaction at triple speed and one full attack. The 0.15 s pause
	/// follows every hit except the last, unless a monster attack comes next: with comboCount 3 the
	/// pauses fall after hits 1 and 2.
	/// </summary>
	private IEnumerator CoPlayerComboAttack(int comboCount, int damage, int monsterIndex, bool isCritical)
	{
		while (_comboAttackCounter < comboCount)
		{
			Debug.Log("<color='green'>Combo: </color>" + (_comboAttackCounter + 1) + "/" + comboCount);
			_comboAnimation.SetValue(_comboAttackCounter + 1);
			_enemies[monsterIndex].GetDamage(_enemyAnimationSpeed * 3f);
			_comboAttackCounter++;
			yield return StartCoroutine(CoPlayerAttack(damage, monsterIndex, isCritical));
			if (_comboAttackCounter < comboCount || _nextCommand.type == DungeonBattleData.CommandType.MonsterAttack)
			{
				yield return new WaitForSeconds(0.15f);
			}
		}
		_comboAttackCounter = 0;
		_comboAnimation.PlayHideAnimation();
		if (_nextCommand.type == DungeonBattleData.CommandType.None)
		{
			Debug.LogError("PlayerComboAttack's next command cannot be null");
			yield break;
		}
		Debug.Log("<color='green'>Combo finish</color>");
		ReadNextCommand();
	}

	/// <summary>
	/// In auto mode the next attack is scheduled 0.05 s later, so holding the button chains through
	/// commands without further presses.
	/// </summary>
	private void WaitingClickButton()
	{
		_battleState = DungeonSettings.BattleState.WaitingButton;
		if (_isAutoMode)
		{
			Invoke("OnPlayerAttack", 0.05f);
		}
	}

	/// <summary>
	/// Both indexes move forward before the floor check, so resume data is saved only while battles
	/// remain. Pause is disabled during the 0.8 s celebration; after it the floor is either cleared
	/// and completed or pause comes back and the next run starts.
	/// </summary>
	private IEnumerator BattleWin()
	{
		_deadEnemyCounter = 0;
		_dungeonState.battleCommandIndex++;
		_dungeonState.battleIndex++;
		yield return new WaitForSeconds(0.2f);
		if (!_dungeonState.IsFloorFinished())
		{
			_dungeonState.SaveResumeData();
		}
		_uiController.SetPauseButton(isEnable: false);
		_player.Victory();
		Dictionary<long, DungeonAllyController> allies = _allySpawner.GetAllies(DungeonAllySpawner.AllyRootType.Cheer);
		foreach (DungeonAllyController item in allies.Values)
		{
			if (item != null)
			{
				item.Victory();
			}
		}
		yield return new WaitForSeconds(0.8f);
		_player.Stand();
		foreach (DungeonAllyController ally in allies.Values)
		{
			if (ally != null)
			{
				ally.Stand();
			}
		}
		if (_dungeonState.IsFloorFinished())
		{
			_effectController.ShowFloorClear(_dungeonState.selectedFloor);
			Singleton<SoundManager>.Instance.PlaySE(SeId.DungeonClear);
			yield return new WaitForSeconds(1f);
			_dungeonState.isFloorClear = true;
			ShowCompleteResult();
		}
		else
		{
			_uiController.SetPauseButton(isEnable: true);
			StartRunning();
		}
		Debug.Log("<color='green'>Battle finish!</color>");
		Debug.Log("<color='green'>==============</color>");
	}

	/// <summary>
	/// The chest is counted at once, its effect plays 0.3 s later and the UI count updates 0.8 s
	/// after that. A grade outside the three handled cases is not counted but still shown.
	/// </summary>
	private IEnumerator GetDropItem(int monsterIndex)
	{
		Vector3 animPos = _enemies[monsterIndex].transform.position;
		DungeonDropItemData item = _battleMonsterDatas[monsterIndex].dropItem;
		switch ((DungeonDropItemData.DropItemGrade)item.grade)
		{
		case DungeonDropItemData.DropItemGrade.Common:
			_dungeonState.commonChestCount++;
			break;
		case DungeonDropItemData.DropItemGrade.Sliver:
			_dungeonState.silverChestCount++;
			break;
		case DungeonDropItemData.DropItemGrade.Golden:
			_dungeonState.goldenChestCount++;
			break;
		}
		yield return new WaitForSeconds(0.3f);
		_effectController.GetDropItemBox(animPos, item.grade);
		Debug.Log("<color='green'>Get treasure box :</color>" + item.grade);
		yield return new WaitForSeconds(0.8f);
		_uiController.UpdateChest(item.grade, 1);
	}

	private void OnLongPressAttackButton()
	{
		_isAutoMode = true;
		OnPlayerAttack();
	}

	private void OnReleaseAttackButton()
	{
		_isAutoMode = false;
	}

	/// <summary>
	/// Switching to Attacking before starting the coroutine means extra presses, or auto-mode
	/// invokes, cannot start a second command loop.
	/// </summary>
	private void OnPlayerAttack()
	{
		if (_battleState == DungeonSettings.BattleState.WaitingButton)
		{
			_battleState = DungeonSettings.BattleState.Attacking;
			StartCoroutine(CoTapAttack());
		}
	}

	/// <summary>
	/// Used for floor clear, the game-over dialog and giving up in the revive window; the result
	/// appears only after DungeonLogic.Complete succeeds, and failures go to HandleError.
	/// </summary>
	private void ShowCompleteResult()
	{
		DungeonLogic.Complete(delegate
		{
			_effectController.HideFloorClear();
			_uiController.ShowResult();
		}, DungeonLogic.HandleError);
	}

	/// <summary>
	/// Stores the current monster list for a later revival, then closes any open pause or give-up
	/// window so it cannot sit over the death flow. With a revival already used, a game-over dialog
	/// leads to the result. Otherwise the revive window offers giving up or reviving through
	/// DungeonLogic.Revive, which on success returns to the battle UI and resumes the fight through
	/// AfterRevive.
	/// </summary>
	private void GameOver()
	{
		_battleState = DungeonSettings.BattleState.GameOver;
		_dungeonState.monstersBeforeRivival = _battleMonsterDatas;
		_dungeonState.isFloorClear = false;
		DungeonPauseWindow pauseWindow = Singleton<SceneManager>.Instance.GetActiveScene<DungeonPauseWindow>();
		if (pauseWindow != null)
		{
			pauseWindow.TryClose();
		}
		DungeonGiveupConfirmWindow giveupConfirmWindow = Singleton<SceneManager>.Instance.GetActiveScene<DungeonGiveupConfirmWindow>();
		if (giveupConfirmWindow != null)
		{
			giveupConfirmWindow.TryClose();
		}
		if (_dungeonState.revivalCount > 0)
		{
			DialogWindow.Open("GAME OVER", "由於只能復活一次\n因此攻略失敗。", new Button.ButtonParams(Button.CommonButtonSpriteNameSub.RewardConfirm, null, SeId.OK), null, ShowCompleteResult);
			return;
		}
		DungeonReviveWindow.WindowParam param = new DungeonReviveWindow.WindowParam(ShowCompleteResult, delegate
		{
			DungeonLogic.Revive(delegate
			{
				_uiController.SwitchUI(DungeonSettings.UIType.Battle);
				AfterRevive();
			}, DungeonLogic.HandleError);
		});
		DungeonReviveWindow.Open(param);
	}

	public override void Format()
	{
		ClearEnemy();
		base.Format();
	}

	/// <summary>
	/// Destroys every spawned enemy and empties the list, so monster indexes start at 0 again for
	/// the next battle.
	/// </summary>
	private void ClearEnemy()
	{
		foreach (DungeonEnemyController enemy in _enemies)
		{
			Object.Destroy(enemy.gameObject);
		}
		_enemies.Clear();
	}

	/// <summary>
	/// The numbers matter because PrepareBattle casts monsterType straight to this enum; Zako3 is
	/// normally chosen by monster count, not by type.
	/// </summary>
	private enum BattleType
	{
		None = 0,
		Zako1 = 1,
		MiddleBoss = 2,
		KeyBoss = 3,
		Zako3 = 4
	}
}

/*
 * Runs a side-scrolling cycling minigame. Setup reads the shared CyclingState and heart point
 * values, and while the game is idle, Update polls footer info on a timer. StartGame loads five
 * terrain units from Resources and lays them end to end. Once _isStarted is set, Update scrolls
 * the stage root left by stageSpeed each frame and calls Goal when the distance travelled reaches
 * the course length. Hearts, damage and items change the state's score and the per-unit result
 * data, indexed by the unit the player is in. Goal either adds a bonus unit for chance time or
 * finishes through CoGoal, which reports completion and then has GameEnd reset and clear the
 * stage.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 自転車スクリプト
/// </summary>
public class CyclingController : BaseScript {
	[SerializeField]
	private Transform _stageRoot;
	[SerializeField]
	private CyclingBackground _background;
	[SerializeField]
	private CyclingPlayer _player;
	[SerializeField]
	private CyclingStageUnit _stageUnitPrefab;
	[SerializeField]
	private CyclingRunawayBike _runawayBikePrefab;
	[SerializeField]
	private Transform _ground;
	[SerializeField]
	private Transform _treeRoot;
	[SerializeField]
	private CyclingGetHeartEffect _getHeartEffect;
	[SerializeField]
	private CyclingDamageEffect _damageEffect;
	[SerializeField]
	private CyclingTxtAnimation _txtAnimaion;
	[SerializeField]
	private Transform _basePosition;

	/// <summary>
	/// The player and tree root return to this local position on Reset, and every tree tween is
	/// computed from its x.
	/// </summary>
	private readonly Vector3 _startPosition = new Vector3(180f, 0f, 0f);
	/// <summary>
	/// Distance the tree root slides in a tween. It is divided by stageSpeed so the trees keep pace
	/// with the stage, e.g. 640 / 546 ≈ 1.17 s at the starting speed.
	/// </summary>
	private readonly int _treeMoveLength = 640;
	/// <summary>
	/// Speed limit for Big hearts, which add 60 but never go past it. Reaching it exactly plays the
	/// max speed-up effect.
	/// </summary>
	private readonly float _capSpeed = 800f;

	[SerializeField]
	private float _zoomTime = 1.2f;
	[SerializeField]
	private float _chanceTimeSpeed = 950f;

	/// <summary>
	/// Cumulative end distances of the five units, filled in CoStartGame. For example, lengths
	/// 1000, 1200, 800, 900 and 1100 give 1000, 2200, 3000, 3900 and 5000, and the last value
	/// becomes _distance.
	/// </summary>
	private int[] _unitEndPosition = new int[5];
	private List<CyclingRunawayBike> _autoBikeList = new List<CyclingRunawayBike>();
	private List<CyclingStageUnitData> _stageUnitDatas = new List<CyclingStageUnitData>();
	private List<CommonLoadingItem<CyclingStageUnitData>> _loadItems = new List<CommonLoadingItem<CyclingStageUnitData>>();
	/// <summary>
	/// Extra unit appended during chance time. It is loaded only when the amulet is enabled.
	/// </summary>
	private CyclingStageUnitData _bonusUnitData;
	private CyclingUIController _uiController;
	/// <summary>
	/// Stage root x captured in Setup. Reset copies it into offset, so offset does not start at
	/// zero.
	/// </summary>
	private float _stageStartPosition;
	/// <summary>
	/// Course length used by the goal check. It is set from the five units and pushed further out
	/// when the bonus unit is added.
	/// </summary>
	private float _distance;		
	private bool _isStarted;
	private bool _isGoal;
	private bool _inChanceTime;
	/// <summary>
	/// Index of the unit the player is in, used to credit hearts and collisions to resultDatas.
	/// Update advances it, and it stops at 5.
	/// </summary>
	private int unitNow;
	/// <summary>
	/// Point value per heart type. SetupHeartPoint fills it and Format clears it.
	/// </summary>
	private Dictionary<CyclingStageHeartData.HeartType, int> _heartPoints = new Dictionary<CyclingStageHeartData.HeartType, int>();
	private Obtero.Models.State.CyclingState _state;
	/// <summary>
	/// True while idle footer polling is armed. It is cleared before each request so only one
	/// request is pending at a time.
	/// </summary>
	private bool _isCountTimer;
	/// <summary>
	/// realtimeSinceStartup value after which the next footer poll may be sent.
	/// </summary>
	private float nextFooterInfoUpdate;

	/// <summary>
	/// ステージユニットリスト
	/// </summary>
	public List<CyclingStageUnit> stageUnitList {
		get;
		set;
	}
	/// <summary>
	/// ステージオフセット
	/// </summary>
	public float offset {
		get;
		set;
	}
	/// <summary>
	/// ステージスピード
	/// </summary>
	public float stageSpeed {
		get;
		set;
	}
	/// <summary>
	/// Settingのアニメーション中か？
	/// </summary>
	public bool isPlaySetting {
		get {
			return _player.isSettingAvatar;
		}
	}
	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup() {
		// The state must be fetched before SetupHeartPoint and everything else that reads _state.
		_state = CyclingLogic.GetState();

		stageUnitList = new List<CyclingStageUnit>();
		// Captured before Reset, which copies it into offset.
		_stageStartPosition = _stageRoot.localPosition.x;
		stageSpeed = 546f;
		_background.Setup();
		_background.SetSpeed(-stageSpeed);
		ZoomIn(true);
		_player.Setup(this);
		Reset();
		// Dictionary.Add throws on a duplicate key, so Setup must not run twice unless Format has
		// cleared _heartPoints in between.
		SetupHeartPoint();

		StartCountTimer();
	}

	private void SetupHeartPoint() {
		var types = new[]{
			CyclingStageHeartData.HeartType.Normal,
			CyclingStageHeartData.HeartType.Big,
			CyclingStageHeartData.HeartType.Gold,
			CyclingStageHeartData.HeartType.BigGold,
			CyclingStageHeartData.HeartType.Rainbow,
		};
		foreach (var type in types) {
			// Defaults to one point when the master data has no entry for this event and type.
			int point = 1;
			var data = MasterDataManager.GetCyclingHeart(_state.eventId.Value, type);
			if (data != null) {
				point = data.point;
			}
			_heartPoints.Add(type, point);
		}
	}

	/// <summary>
	/// UIコントローラーのセットアップ
	/// </summary>
	/// <param name='uiController'>
	/// UIコントローラー
	/// </param>
	public void SetUIController(CyclingUIController uiController) {
		_uiController = uiController;
	}

	/// <summary>
	/// While running, moves the stage, updates the distance bar, tracks the current unit and checks
	/// for the goal. Otherwise it only handles footer polling.
	/// </summary>
	private void Update() {		
		if (_isStarted) {
			// ステージのオフセットを動かす
			offset += Time.deltaTime * -stageSpeed;
			_stageRoot.LocalX(offset);

			if (!_inChanceTime) {
				// Progress is distance travelled over course length. It is skipped during chance
				// time, because _distance then includes the bonus unit and the distance view is
				// hidden.
				_uiController.UpdateDistance((-offset) / _distance);
			}
            
			// Advances at most one unit per frame. The length check keeps unitNow from reading
			// past the five end positions.
			if (unitNow < _unitEndPosition.Length && (-offset) > _unitEndPosition[unitNow]) {
				unitNow++;
			}
			
			// _isGoal stops Goal from firing again on every frame past the distance. CoChangeTime
			// clears it after extending _distance.
			if (!_isGoal && -offset >= _distance) {
				Goal();
			}
		} else {
			// Polls only when armed, active, not in another application action and past the
			// scheduled time.
			if (_isCountTimer && this.gameObject.activeSelf && !ApplicationLogic.Instance.isDuringExecution && Time.realtimeSinceStartup > nextFooterInfoUpdate) {
				// Disarmed before the request so later frames send no duplicate while waiting.
				_isCountTimer = false;
				FooterServiceGenerated.New().FooterInfo(
					() => {
						// The reply may arrive after the object is destroyed or the game has
						// started. In that case polling stays disarmed.
						if (this == null || _isStarted) {
							return;
						}
						// Success and error both re-arm polling for another interval, but only
						// success applies the fetched data.
						nextFooterInfoUpdate = Time.realtimeSinceStartup + MyUserData.Instance.pollingTimeInterval;
						_isCountTimer = true;
						OnFooterInfoUpdated();
					},
					(meta) => {
						if (this == null || _isStarted) {
							return;
						}
						nextFooterInfoUpdate = Time.realtimeSinceStartup + MyUserData.Instance.pollingTimeInterval;
						_isCountTimer = true;
					});
			}
		}
	}
	
	/// <summary>
	/// ズームインを実行
	/// </summary>
	/// <param name='immediate'>
	/// いきなりズーム状態にするかどうか
	/// </param>
	private void ZoomIn(bool immediate) {
		_background.ZoomIn(immediate, _zoomTime);
	}

	/// <summary>
	/// １人で立っている状態にする
	/// </summary>
	public void WaitStand() {
		ZoomIn(true);
		_player.Stay();

		StartCountTimer();
	}

	/// <summary>
	/// 他のプレイヤーが待機中
	/// </summary>
	public void WaitStayAndSetUpAvatar() {
		ZoomIn(true);
		_player.SetUpAvatar();

		StartCountTimer();
	}

	/// <summary>
	/// ステージのスピードをセットアップ
	/// </summary>
	/// <param name='speed'>
	/// スピード
	/// </param>
	private void SetupSpeed(float speed) {
		// Speeds above the cap, such as the default chance-time speed of 950, skip the player
		// effects and are simply applied.
		if (speed <= _capSpeed) {
			// These comparisons use the old stageSpeed, which is overwritten only afterwards.
			if (speed == _capSpeed) {
				_player.PlaySpeedUp(true);
			} else if (speed > stageSpeed) {
				_player.PlaySpeedUp(false);
			} else {
				// 減速の場合は、速度UPエフェクトを停止させる
				_player.ResetSpeedMax();
			}
        }
		stageSpeed = speed;
		_background.SetSpeed(-stageSpeed);
	}
	
	/// <summary>
	/// ゲームをスタート
	/// </summary>
	public void StartGame() {
		_state.matchPoint = 0;
		_state.matchRawPoint = 0;
		_state.cyclingInfo.acquireItems.Clear();
		_state.ResetResultData();
		// Buttons stay disabled until the player tween in CoStartGame completes.
		DisableButtons();

        StopCountTimer();

		_damageEffect.Setup(_state.isEnableGoldStageForGame);

		_background.UpdateData();
		SetupSpeed(546f);
		// Frees units and load items from a previous run before CoStartGame loads new ones.
		Clear();
		_txtAnimaion.Setup();

		if (_state.resumed) {
			Debug.Log("start from resume");
			ChangeGoodsUnitToNormal();
		}
		// The resumed flag is cleared here, so the terrain rewrite happens only on the first start
		// after a resume.
		_state.resumed = false;
		StartCoroutine(CoStartGame());

		SoundManager.Instance.PlayBGM(BgmId.CyclingGame);
		_state.gameState = EventStageState.GameState.Animating;
	}

    private IEnumerator CoStartGame() {
        // The code below indexes _stageUnitDatas[0] to [4], so all five results must be loaded, in
        // terrain order, before positions are computed.
        yield return StartCoroutine(CoDownLoadStageUnitData());

        _unitEndPosition[0] = _stageUnitDatas[0].length;
        for (int i = 1; i < 5; i++) {
            _unitEndPosition[i] = _unitEndPosition[i - 1] + _stageUnitDatas[i].length;
        }
        // The goal lies at the end of the fifth unit.
        _distance = _unitEndPosition[4];
            
        LoadStage();
            
        // 重いので、ここでGC実行
        System.GC.Collect();
            
        // 1フレーム待つ
        yield return 0;
            
        // 少し待つことで、裏でキャッシュ作成して、コマ落ちしないようにする
        yield return new WaitForSeconds(0.05f);
        yield return 0;

        // 落ち着いたら、動かす
        var isInGame = _background.isInGaming;
        _background.ZoomOut(false, _zoomTime);
        if (!isInGame) {
            yield return new WaitForSeconds(_zoomTime);
        }
        // From this point Update starts scrolling the stage.
        _isStarted = true;           
        _player.StartGame();
        _txtAnimaion.PlayStartAnimation();
        _background.Play();
        SoundManager.Instance.PlaySE(SeId.StartGoal);
        // プレイヤーを起き上がらせる
        HOTween.To(_player.transform, 1f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(new TweenDelegate.TweenCallback(() => {
            // Jumping and the buttons become available only once the player reaches its play
            // position.
            _player.SetCanJump(true);
            EnableButtons();
        })));
        // 木の後退開始
        var time = (float)_treeMoveLength / stageSpeed;
        HOTween.To(_treeRoot.transform, time, new TweenParms()
            .Prop("localPosition", new Vector3(_startPosition.x - _treeMoveLength, 0f, 0f))
            .Ease(EaseType.Linear));
    }
    
	/// <summary>
	/// ステージをロード
	/// </summary>
	private void LoadStage() {
		// Each unit starts at its end distance minus its own length; e.g. with ends 1000 and 2200,
		// the second unit starts at 1000. Null entries are skipped but keep their index, so
		// positions stay aligned.
		for (var i = 0; i < _stageUnitDatas.Count; i++) {
			if (_stageUnitDatas[i] != null) {
				var unitData = _stageUnitDatas[i];
				var unit = _stageUnitPrefab.CloneGameObject(_stageRoot);
				unit.LoadStage(this, _unitEndPosition[i] - unitData.length, unitData);
				stageUnitList.Add(unit);
			}
		}
	}

    /// <summary>
    /// Keeps each load item so Clear and Format can unload it later.
    /// </summary>
    private IEnumerator CoDownLoadStageUnitData() {
        for (var i = 0; i < 5; i++) {
            var data = _state.userCycling.cyclingTerrains[i];
            var id = data.terrainNumber;
            Debug.Log(string.Format("terrainNumber: {0}, type: {1}", id, data.type));
            var path  = string.Format("CyclingStageUnitData/cycling_stage_unit_{0}", id);
            var loadItem = CommonLoadingItem<CyclingStageUnitData>.FromResourcesPath(path);
            // If a result is already present, no load runs. Both branches record the item and its
            // result in terrain order.
            if (loadItem.Result == null) {
                yield return StartCoroutine(loadItem.Load());
                _loadItems.Add(loadItem);
                _stageUnitDatas.Add(loadItem.Result);
            } else {
                _loadItems.Add(loadItem);
                _stageUnitDatas.Add(loadItem.Result);
            }
        }
        
        // お守りが有効になっている場合
        if (_state.IsAmuletEnabled) {
            if (_state.userCycling.amuletTerrains.Count > 0) {
                // Only the first amulet terrain is used as the bonus unit.
                var bonusId = _state.userCycling.amuletTerrains[0].terrainNumber;
                var path = string.Format("CyclingStageUnitData/cycling_stage_unit_{0}", bonusId);
                var loadItem = CommonLoadingItem<CyclingStageUnitData>.FromResourcesPath(path);
                if (loadItem.Result == null) {
                    yield return loadItem.Load();
                }
                _bonusUnitData = loadItem.Result;
                _loadItems.Add(loadItem);
            } else {
                Debug.LogError("amuletTerrains is null");
            }
        }
    }

    /// <summary>
    /// 虹のステージを通常に置き換える
    /// 以前のゲームを再開したときに、虹のゴールをしたらエラーになるため
    /// ただし、もらえるアイテムは虹のままにしておく
    /// </summary>
    private void ChangeGoodsUnitToNormal() {
        // とりあえず超大ステージゴール版に置き換える
        _state.userCycling.cyclingTerrains[4].type = CyclingTerrainNormalData.Type.Rainbow;
    }

	/// <summary>
	/// ゲームを終了
	/// </summary>
	public void QuitGame() {
		StopCountTimer();
	}
	
	/// <summary>
	/// 状態をリセットする
	/// </summary>
	public void Reset() {
		// Restores offset, the unit index and the flags, and moves stage, player and trees to
		// their start positions. Units are freed only by Clear.
		offset = _stageStartPosition;
		unitNow = 0;
		_isGoal = false;
		_isStarted = false;
		_inChanceTime = false;
		_stageRoot.localPosition = new Vector3(offset, 0f, 0f);
		_player.transform.localPosition = _startPosition;
		_treeRoot.localPosition = _startPosition;
	}
	
	/// <summary>
	/// ゲーム終了
	/// </summary>
	public void GameEnd() {
		_background.Stop();
		
		_player.Reset();
		Reset();
		// ResultViewを表示する
		if (_uiController != null) {
			_uiController.ShowResult();
		}
		
		SoundManager.Instance.PlayBGM(BgmId.CyclingWait);
		// Clear also unloads the stage data, so the next StartGame reloads it.
		Clear();
	}
	
	/// <summary>
	/// ゴール通過
	/// </summary>
	public void Goal() {
		Debug.Log("Goal");		
		_isGoal = true;
		DisableButtons();
		
		// お守りが有効で、まだチャンスタイムでなければ、チャンスタイムに移行
		if (_state.IsAmuletEnabled && !_inChanceTime) {
			_inChanceTime = true;
			StartCoroutine(CoChangeTime());
		} else {
			// 普通のゴールの場合
			StartCoroutine(CoGoal());
		}
	}
	
	/// <summary>
	/// ゴール通過後のシーケンス
	/// </summary>
	private IEnumerator CoGoal() {
		//　木の後退開始
		var time = (float)_treeMoveLength / stageSpeed;
		// Trees jump ahead by the move length and slide back to start in the time the stage needs
		// to cover that length.
		_treeRoot.transform.localPosition = new Vector3(_startPosition.x + _treeMoveLength, 0f, 0f);
		HOTween.To(_treeRoot.transform, time, new TweenParms()
			.Prop("localPosition", _startPosition)
			.Ease(EaseType.Linear));
			
		// 移動が終わるまで待つ
		yield return new WaitForSeconds(time);		
		_background.Stop();
		// Stops Update from scrolling; the stage freezes where the goal was passed.
		_isStarted = false;
		
		// プレイヤーを起こす
		HOTween.To(_player.transform, 0.5f, new TweenParms()
			.Prop("localPosition", _startPosition)
			.Ease(EaseType.EaseOutCubic));		
		yield return new WaitForSeconds(0.5f);
		
		// 自転車を止めて、ゴールアニメーションを再生
		_player.StopBiking();
		_txtAnimaion.HideChanceTime();
		_player.HideChanceTimeEffect();
		var isPlaying = true;
		this.PlayGoalAniamtion(() => {
			isPlaying = false;
		});
		
		// ゴール通知
		var isWaiting = true;
		CyclingLogic.Complete(() => {
			isWaiting = false;
		}, CyclingLogic.HandleError);

		// Waits until both the goal animation and the completion success callback have reported.
		while (isWaiting || isPlaying) {
			yield return 0;
		}

		_state.gameState = EventStageState.GameState.None;

		GameEnd();
	}

	/// <summary>
	/// ジャンプさせる
	/// </summary>
	public void Jump() {
		SoundManager.Instance.PlaySE(SeId.CyclingJump);
		_player.Jump();
	}
	
	/// <summary>
	/// チャンスタイムへの変更
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator CoChangeTime() {
		// 木の後退開始
		var time = (_treeMoveLength + _startPosition.x) / stageSpeed;
		_treeRoot.transform.localPosition = new Vector3(_startPosition.x + _treeMoveLength, 0f, 0f);
		HOTween.To(_treeRoot.transform, time, new TweenParms()
			.Prop("localPosition", Vector3.zero)
			.Ease(EaseType.Linear));
			
		// 移動が終わるまで待つ
		yield return new WaitForSeconds(time);

		//　木の後退開始
		time = (_treeMoveLength - _startPosition.x) / stageSpeed;
		HOTween.To(_treeRoot.transform, time, new TweenParms()
			.Prop("localPosition", new Vector3(_startPosition.x - _treeMoveLength, 0f, 0f))
			.Ease(EaseType.Linear));

		// プレイヤーを移動させる
		HOTween.To(_player.transform, 0.3f, new TweenParms()
			.Prop("localPosition", _startPosition)
			.Ease(EaseType.EaseOutCubic));		            
		// Runs alongside the position tween over the same 0.3 s, so the player moves and grows by
		// 1.2 at once.
		HOTween.To(_player.transform, 0.3f, new TweenParms()
			.Prop("localScale", Vector3.one * 1.2f)
			.Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.3f);
                
		// チャンスタイム演出を再生
		_uiController.HideGameDistance();
		_uiController.ShowShield();
		var isPlaying = true;
		_txtAnimaion.PlayChanceTime(() => {
			isPlaying = false;
		});
		SoundManager.Instance.PlaySE(SeId.EventSpecialItemUse);
		while (isPlaying) {
			yield return 0;
		}              
		yield return new WaitForSeconds(0.1f);
		_uiController.HideShield();
		_player.ShowChanceTimeEffect();

		var unit = _stageUnitPrefab.CloneGameObject(_stageRoot);
		// The bonus unit starts 700 past the distance travelled, and _distance moves to its end so
		// Update fires the goal again there. For example, offset −5010 and a bonus length of 1500
		// give a start of 5710 and a distance of 7210.
		var changeStartPoistion = -offset + 700f;
		unit.LoadStage(this, changeStartPoistion, _bonusUnitData);
		stageUnitList.Add(unit);
        _distance = changeStartPoistion + _bonusUnitData.length;
		
		// ステージ速度UP
		SetupSpeed(_chanceTimeSpeed);
		
		// プレイヤーを元の場所に戻す
		HOTween.To(_player.transform, 0.4f, new TweenParms()
			.Prop("localPosition", new Vector3(-100f, 0f, 0f))
			.Ease(EaseType.EaseInCubic));
		HOTween.To(_player.transform, 0.4f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.4f);

		// プレイヤーを起こす
		HOTween.To(_player.transform, 0.3f, new TweenParms()
			.Prop("localPosition", Vector3.zero)
			.Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.3f);

		// ゴールッフラグをfalseにすることで、新しいステージでゴール通過したらシーケンスが動くようにする
		_isGoal = false;
		// Buttons were disabled by Goal and come back only after the chance-time sequence ends.
		EnableButtons();
	}

	/// <summary>
	/// ハート取得
	/// </summary>
	/// <param name='postion'>
	/// 位置
	/// </param>
	public void GetHeart(Vector3 postion, CyclingStageHeartData heart) {
		if (!_inChanceTime) {
			if (heart.type == CyclingStageHeartData.HeartType.Big || heart.type == CyclingStageHeartData.HeartType.BigGold) {
				// Outside chance time, a Big heart adds 60 up to the cap; e.g. 780 becomes 800 and
				// plays the max effect.
				var speed = Mathf.Min(_capSpeed, stageSpeed + 60f);
				SetupSpeed(speed);
			}
		}
		switch (heart.type) {
		case CyclingStageHeartData.HeartType.Big:
		case CyclingStageHeartData.HeartType.BigGold:
			SoundManager.Instance.PlaySE(SeId.HeartBig);
			break;
		case CyclingStageHeartData.HeartType.Rainbow:
			SoundManager.Instance.PlaySE(SeId.HeartRainbow);
			break;
		default:
			SoundManager.Instance.PlaySE(SeId.HeartNormal);
			break;
		}
		
		int point = _heartPoints[heart.type];
		// The scored value is the heart's points times the card ratio, rounded up per heart; e.g.
		// 3 points at 1.5 give 5. Raw points add 3, unscaled.
		_state.matchPoint += Mathf.CeilToInt((float)point * _state.loveCardRatioForGame);
		_state.matchRawPoint += point;
		_uiController.UpdateScore(_state.matchPoint);

		if (_getHeartEffect != null) {
			_getHeartEffect.Play(postion, heart);
		}

		// 結果用のデータに保存
		CyclingStageHeartData.HeartType top = heart.type;
		// For result data, gold hearts count at the value of their non-gold counterpart. For
		// example, a BigGold heart adds the Big value to the current unit.
		if (top == CyclingStageHeartData.HeartType.BigGold) {
			top = CyclingStageHeartData.HeartType.Big;
		}
		if (top == CyclingStageHeartData.HeartType.Gold) {
			top = CyclingStageHeartData.HeartType.Normal;
		}
		int topPoint = _heartPoints[top];
		// The result update is skipped when unitNow is past the end of the result list.
		if (this.unitNow < _state.cyclingInfo.resultDatas.Count) {
			_state.cyclingInfo.resultDatas[this.unitNow].point += topPoint;
		}
	}
	
	/// <summary>
	/// ダメージを受ける
	/// </summary>
	/// <param name='ratio'>
	/// 減らす値の割合
	/// </param>
	public void GetDamage(float ratio) {
		// Slows by 120 but never below the starting speed of 546.
		var speed = Mathf.Max(546f, stageSpeed - 120f);
		SetupSpeed(speed);
		
		var point = _state.matchPoint;
		// The loss rounds up; e.g. 25 points at ratio 0.1 lose 3, leaving 22. Raw points and the
		// unit's result points are cut the same way.
		var heartDamage = Mathf.CeilToInt(point * ratio);
		point -= heartDamage;
		_state.matchPoint = point;
		_state.matchRawPoint -= Mathf.CeilToInt(_state.matchRawPoint * ratio);
		_uiController.UpdateScore(point);
		// パーフェクトフラグをなくす
		_state.cyclingInfo.isPerfectRun = 0;

		SoundManager.Instance.PlaySE(SeId.CyclingDamage);
		if (_damageEffect != null) {
			_damageEffect.Play(heartDamage);
		}
		
		// 結果用のデータに保存
		if (this.unitNow < _state.cyclingInfo.resultDatas.Count) {
			var result = _state.cyclingInfo.resultDatas[this.unitNow];
			result.point -= Mathf.CeilToInt(result.point * ratio);
			result.collisionCount++;
		}
	}
	
	/// <summary>
	/// アイテム取得
	/// </summary>
	/// <param name='postion'>
	/// ゲームオブジェクトの位置
	/// </param>
	/// <param name='itemId'>
	/// アイテムID
	/// </param>
	/// <param name='amount'>
	/// 取得個数
	/// </param>
	public void GetGoods(Vector3 postion, int itemId, int amount) {
		// Moving _basePosition converts the world position into its local space for the UI item
		// animation.
		_basePosition.position = postion;
		// One entry is added per unit of amount, so zero or a negative amount adds nothing.
		for (var i = 0; i < amount; i++) {
			this._state.cyclingInfo.acquireItems.Add(itemId);
		}
		_uiController.GetItem(_basePosition.localPosition);
		SoundManager.Instance.PlaySE(SeId.HeartRainbow);
		if (_getHeartEffect != null) {
			_getHeartEffect.Play(postion, CyclingStageHeartData.HeartType.Rainbow);
		}
	}
	
	/// <summary>
    /// 暴走チャリ登場
    /// </summary>
    public void BikeCome() {
        var bike = _runawayBikePrefab.CloneGameObject(_ground);
        var ratio = _state.cyclingInfo.bikePenaltyRatio;
        
        // The callback removes the bike from the list and destroys it, so the list holds only
        // bikes still on screen for Pause, Resume and Clear.
        bike.Setup(this, ratio, (CyclingRunawayBike target) => {
            // 自転車再利用のために、削除して、再生成
            _autoBikeList.Remove(target);
            Destroy(target.gameObject);
        });
        _autoBikeList.Add(bike);
        
        bike.Run();
                
        SoundManager.Instance.PlaySE(SeId.CyclingBike);
    }
    
	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		// 自転車を開放
		foreach(var bike in _autoBikeList){
			// Destroys every bike and unit and unloads all stage data, but leaves offset, flags
			// and state untouched.
			Destroy(bike.gameObject);
		}
		_autoBikeList.Clear();

		// ステージユニットを開放
		foreach(var unit in stageUnitList) {
			Destroy(unit.gameObject);
		}
		stageUnitList.Clear();
		foreach(var loadItem in _loadItems) {
			loadItem.Unload(true);
		}
		_loadItems.Clear();
		_stageUnitDatas.Clear();
		_bonusUnitData = null;
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	public void Pause() {
		_background.Stop();
		// Clearing _isStarted stops Update from scrolling while the background, bikes and player
		// are paused.
		_isStarted = false;
		foreach(var bike in _autoBikeList){
			bike.Pause();
		}
		_player.Pause();
	}
	
	/// <summary>
	/// リジューム
	/// </summary>
	public void Resume() {
		StartCoroutine(CoResume());
	}
	
	/// <summary>
	/// リトライのアニメーションを再生する
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator CoResume() {
		// The shield blocks input while the retry animation plays. Scrolling and the bikes resume
		// only after it ends.
		ShieldManager.Instance.DisplayClearShield();
		yield return StartCoroutine(_txtAnimaion.PlayRetry());
		ShieldManager.Instance.HideClearShield();
		_background.Play();
		_isStarted = true;
		foreach (var bike in _autoBikeList) {
			bike.Resume();
		}
		_player.Resume();
	}
	
	/// <summary>
	/// ゴールアニメーション再生
	/// </summary>
	/// <param name='onComplete'>
	/// 再生完了通知
	/// </param>
	public void PlayGoalAniamtion(CyclingGoalAnimation.CompleteDelegate onComplete) {
		SoundManager.Instance.PlaySE(SeId.StartGoal);
		_txtAnimaion.PlayGoalAniamtion(onComplete);
	}

	/// <summary>
	/// インスタンスを破棄する
	/// </summary>
	public override void Format () {
		// Unlike Clear, destroys no GameObjects. It drops references, unloads assets, clears heart
		// points so Setup can refill them, and stops polling.
		_autoBikeList.Clear();
		if (stageUnitList != null) {
			stageUnitList.Clear();
		}
		_state = null;
		foreach(var loadItem in _loadItems) {
			loadItem.Unload(true);
		}
		_loadItems.Clear();
		_bonusUnitData = null;
		_heartPoints.Clear();
		StopCountTimer();
		base.Format();
	}

	/// <summary>
	/// ボタン類を押せるようにする
	/// </summary>
	private void EnableButtons() {
		_uiController.ChangePauseButtonStatus(true);
		_uiController.EnableJumpButton();
	}

	/// <summary>
	/// ボタン類を押せないようにする
	/// </summary>
	private void DisableButtons() {
		_uiController.ChangePauseButtonStatus(false);
		_uiController.UnableJumpButton();
	}

	/// <summary>
	/// ゲームモードへ
	/// </summary>
	public void GameMode() {
		_background.ZoomOut(false, _zoomTime);
		_player.StartGame();
	}

	public void StartCountTimer() {
		// The first poll is scheduled one interval from now, not immediately.
		nextFooterInfoUpdate = Time.realtimeSinceStartup + MyUserData.Instance.pollingTimeInterval;
		_isCountTimer = true;
	}

	public void StopCountTimer() {
		_isCountTimer = false;
	}

	private void OnFooterInfoUpdated() {
		// Copies the fetched cheer data into the state before refreshing the gold heart viewer and
		// the background.
		_state.teamEventCheers = MyUserData.Instance.teamEventCheers;
		_uiController.UpdateGoldHeartStageViwer();
		_background.UpdateData();
	}
}

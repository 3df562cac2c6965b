/*
 * Keeps a 3-by-5 grid of pooled bricks in step with the shared meteor state, and plays their
 * effects. A hit runs through CoDamage: items that die go on a kill list, bombs among them splash
 * one damage onto their neighbours, and CleanUp takes the dead out of the grid and the state.
 * CoFallDown then pulls the survivors down, and any item that a falling one lands on takes one
 * more damage, so hits can chain until the grid is still. CoAppearance refills the grid from
 * above, using target cells that GetSupplyData works out. Setup must run before any grid method,
 * because it allocates the array that all of them index.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using UnityEngine;

/// <summary>
/// The grid is indexed [x, y] with x from 0 to 2 and y from 0 to 4. Creation fills from y = 0
/// upward and falling moves items to a smaller y, so y = 0 is the bottom row. _killList is shared
/// by every damage pass and is emptied only by CleanUp.
/// </summary>
public class MeteorItemController : BaseScript, IMeteorSubController {
	//かわら棒のx方向の数
	public static readonly int xLength = 3;
	//かわら棒のy方向の数
	public static readonly int yLength = 5;

	//かわら棒のプレハブ（Inspector上で設定）
	[SerializeField]
	MeteorItem _meteorItemPrefab;
	//クラッシュエフェクトのプレハブ（Inspector上で設定）
	[SerializeField]
	MeteorItemEffect _meteorItemEffectPrefab;
	//コンボ数のラベル
	[SerializeField]
	MeteorCombo _meteorCombo;
	//かわら棒管理のコントローラ
	[SerializeField]
	MeteorDropController _dropController;
	//エフェクトのためのパネル
	[SerializeField]
	private UIPanel _effectPanel;
	//ボスドロップのルート（Inspector上から設定）
	[SerializeField]
	private GameObject _bossDropRoot;

	//親
	MeteorController _controller;

	//かわら棒二次元配列
	MeteorItem[,] _items;
	//消されるドロップのリスト
	List<MeteorItem> _killList = new List<MeteorItem>();
	//目を動かして行くドロップ
	MeteorItem _itemEyeAction;

	/// <summary>
	/// 残っているかわら棒の個数
	/// </summary>
	public int remainCount { get; set; }
	/// <summary>
	/// コンボ数
	/// </summary>
	public int comboCount { get; set; }

	/// <summary>
	/// アイテムボックスの回収中かどうか
	/// </summary>
	public bool isCollecting {
		get {
			return _dropController.isCollecting;
		}
	}

	/// <summary>
	/// Poolingしているオブジェクトをチェック
	/// </summary>
	public void CheckPoolingObject() {
		// Pools 30 bricks, which is twice the 15 cells, and 15 effects, one per cell.
		PoolingManager.Instance.CheckAndAddPoolingObject<MeteorItem>(_meteorItemPrefab, xLength * yLength * 2);
		PoolingManager.Instance.CheckAndAddPoolingObject<MeteorItemEffect>(_meteorItemEffectPrefab, xLength * yLength);

		_dropController.CheckPoolingObject();
	}

	/// <summary>
	///  かわら棒の初期化
	/// </summary>
	/// <param name="controller">親</param>
	public void Setup(MeteorController controller) {
		this._controller = controller;
		// Every later access to _items depends on this allocation, so a grid method called before
		// Setup fails.
		_items = new MeteorItem[xLength, yLength];

		_dropController.Setup(controller);

		// Invoke finds the method by its name string, so renaming MeteorEyeAction breaks this
		// scheduling. The first eye animation comes after 1 to 10 seconds.
		Invoke("MeteorEyeAction", Random.Range(1f, 10f));
	}

	#region MeteorEyeAction
	void MeteorEyeAction() {
		// The integer Random.Range leaves out its upper bound, so any of the 15 cells can be
		// picked. An empty cell just skips this round. The method then schedules itself again, 1
		// to 4 seconds later.
		_itemEyeAction = _items[Random.Range(0, MeteorItemController.xLength), Random.Range(0, MeteorItemController.yLength)];
		if(_itemEyeAction != null) {
			_itemEyeAction.EyeAction();
		}
		Invoke("MeteorEyeAction", Random.Range(1f, 4f));
	}
	#endregion

	#region Damage
	/// <summary>
	/// ダメージ
	/// </summary>
	/// <param name="meteor">ダメージを受けるドロップ</param>
	/// <param name="damage">ダメージ</param>
	/// <returns></returns>
	public Coroutine Damage(MeteorItem meteor, int damage) {
		// A null target starts nothing and returns null. A caller that yields on null only waits
		// one frame.
		if(meteor != null) {
			return StartCoroutine(CoDamage(new MeteorItem[] { meteor }, damage));
		}
		return null;
	}
	/// <summary>
	/// ダメージ
	/// </summary>
	/// <param name="meteors">ダメージを受けるドロップの配列</param>
	/// <param name="damage">ダメージ</param>
	/// <returns></returns>
	public Coroutine Damage(MeteorItem[] meteors, int damage) {
		return StartCoroutine(CoDamage(meteors, damage));
	}
	/// <summary>
	/// ダメージ
	/// </summary>
	/// <param name="meteors">ダメージを受けるドロップの配列</param>
	/// <param name="damage">ダメージ</param>
	/// <returns></returns>
	IEnumerator CoDamage(MeteorItem[] meteors, int damage) {
		// The state is read once, and its fever flag picks the effect variant for this whole pass.
		MeteorInfo info = MeteorLogic.GetState().meteorInfo;

		//目的地点にあるドロップ全てにダメージを与えます。
		foreach(MeteorItem meteor in meteors) {
			// Items already on the kill list are not hit again. An item is queued only when its
			// Damage call returns true, which marks it as killed.
			if(meteor != null &&
			   !_killList.Contains(meteor) &&
			   meteor.Damage(damage)) {
				//ダメージで死んだドロップ
				_killList.Add(meteor);
			}
		}

		List<Coroutine> crashRoutines = new List<Coroutine>();
		List<MeteorItem> bombList = new List<MeteorItem>();
		foreach(MeteorItem killItem in _killList) {
			// Bombs are set aside so that their blast can run before removal. Every other dead
			// item starts its crash effect now, and the pass waits for those effects at the very
			// end.
			if(killItem != null && killItem.GetMeteorSubType(info.shotStatus.isInUserFever) == MeteorData.MeteorSubType.Bomb) {
				//Bombの場合は、リストに追加して後でエフェクト処理をする。
				bombList.Add(killItem);
			} else if(killItem != null) {
				//普通にやられた時のエフェクトは今みていく
				crashRoutines.Add(PlayEffect(killItem, MeteorItemEffect.EffectType.Crash, info.shotStatus.isInUserFever));
			}
		}

		List<MeteorItem> bombDamageitems = new List<MeteorItem>();
		if(bombList.Count > 0) {
			//画面振動
			_controller.gameController.shake.Shake(40f, null, 0.3f);

			//Bombの処理
			foreach(MeteorItem bomb in bombList) {
				// Marked dead at once, though it stays in the grid until CleanUp.
				bomb.isDead = true;
				PlayEffect(bomb, MeteorItemEffect.EffectType.Bomb, info.shotStatus.isInUserFever);

				//上下左右斜めマスすべてにダメージを与える
				for(int delX = -1; delX <= 1; delX++) {
					for(int delY = -1; delY <= 1; delY++) {
						if(delX == 0 && delY == 0) {
							continue;
						}

						int checkX = bomb.x + delX;
						int checkY = bomb.y + delY;
						if(0 <= checkX && checkX < xLength) {
							if(0 <= checkY && checkY < yLength) {
								MeteorItem item = _items[checkX, checkY];
								// Neighbours that are already dying are skipped. The rest are
								// damaged only after CleanUp, so a neighbour is not listed twice
								// by the same bomb.
								if(item != null && !_killList.Contains(item)) {
									//爆弾の被害は実際に死ぬまではドロップしない
									bombDamageitems.Add(item);
									//ダメージを受けた用の表情にする
									item.Heat();
								}
							}
						}
					}
				}
			}

			//エフェクト終了まで待機
			SoundManager.Instance.PlaySE(SeId.ExplosionBomb);
			// Waits for the bomb effect before removing anything, so the dead bricks stay visible
			// during the blast.
			yield return new WaitForSeconds(MeteorConst.BombEffect);
		}

		//死んだドロップを消します。
		CleanUp();

		// CleanUp has already run here, so the splash pass starts with an empty kill list. That
		// pass runs its own cleanup and fall, and any bomb it kills explodes in turn.
		if(bombDamageitems.Count > 0) {
			yield return Damage(bombDamageitems.ToArray(), 1);
		}
		// FallDown can damage the items that get landed on, which starts another Damage pass, so
		// this line returns only when nothing moves any more.
		yield return FallDown();

		//クラッシュエフェクトが残っていたら、ここで待機しておく
		if(crashRoutines.Count > 0) {
			// Crash effects were started before the bomb wait, so most of them may already be
			// finished by now.
			foreach(var routine in crashRoutines) {
				yield return routine;
			}
		}
	}

	/// <summary>
	/// 死んだドロップを消します。
	/// </summary>
	public void CleanUp() {
		// The combo rises by one for each item actually removed. An item no longer at its recorded
		// cell, or null, is skipped, which stops a double removal.
		if(_killList.Count > 0) {
			foreach(MeteorItem killItem in _killList) {
				//配列に残っていないもしくはnullであればパス
				if(killItem == null || _items[killItem.x, killItem.y] != killItem) {
					continue;
				}

				// The cell is cleared before the state update and the pooling, so later scans see
				// the space as empty.
				_items[killItem.x, killItem.y] = null;

				//コンボ演出の加算を見せます。
				ShowCombo(killItem);

				//ステートにも反映させます。
				MeteorState state = MeteorLogic.GetState();
				// Gets the combo count after ShowCombo has added this item to it.
				state.meteorInfo.RemoveMeteor(killItem.meteorBrickData, comboCount);

				//かわら枡の削除
				_dropController.DestroyItem(killItem, true);
				//プーリングしておく
				PoolingManager.Instance.ReleasePoolingObject<MeteorItem>(killItem);
			}
		}

		//削除リストをクリアします。
		_killList.Clear();
	}
	#endregion

	#region FallDown
	/// <summary>
	/// かわら棒を下にうごかします。
	/// </summary>
	/// <returns></returns>
	Coroutine FallDown() {
		// Wrapped in StartCoroutine so callers can yield on the returned Coroutine.
		return StartCoroutine(CoFallDown());
	}
	/// <summary>
	/// かわら棒を下にうごかします。
	/// </summary>
	/// <returns></returns>
	IEnumerator CoFallDown() {
		MeteorInfo info = MeteorLogic.GetState().meteorInfo;
		List<MeteorItem> hititems = new List<MeteorItem>();
		//落ちるかわら枡を調べます。
		for(int x = 0; x < xLength; x++) {
			// Stops two rows from the top because a hit needs an empty cell right above the item
			// and some item further up. With items at y = 0 and y = 3 and nothing between, the
			// item at y = 0 is a hit. Hits are found before anything moves.
			for(int y = 0; y < yLength - 2; y++) {
				MeteorItem item = _items[x, y];
				if(item != null && _items[x, y + 1] == null) {
					//上にブロックがある場合は、当たるので
					MeteorItem tmpNextItem = null;
					for(int tmpY = y + 2; tmpY < yLength; tmpY++) {
						if(_items[x, tmpY] != null) {
							tmpNextItem = _items[x, tmpY];
							break;
						}
					}
					if(tmpNextItem != null) {
						// Items already dying, or already listed, are not queued again.
						if(!_killList.Contains(item) && !hititems.Contains(item)) {
							hititems.Add(item);
						}
					}
				}
			}
		}

		//落ちて行くかわら枡
		List<MeteorItem> fallItems = new List<MeteorItem>();
		List<Holoville.HOTween.Tweener> tweeners = new List<Holoville.HOTween.Tweener>();
		for(int x = 0; x < xLength; x++) {
			for(int y = 0; y < yLength; y++) {
				// Works from the bottom up. Each empty cell takes the nearest item above it, and
				// the cell that item leaves is filled later in the same scan. Column [A, -, -, B,
				// C] becomes [A, B, C, -, -], with B taken from y = 3 and C from y = 4.
				if(_items[x, y] == null && y + 1 < yLength) {
					for(int nextY = y + 1; nextY < yLength; nextY++) {
						if(_items[x, nextY] != null) {
							//落とします
							MeteorItem fallItem = _items[x, nextY];
							// The grid array and the item's own x and y are updated together,
							// because CleanUp and the bomb check rely on them matching.
							_items[x, y] = fallItem;
							_items[x, y].x = x;
							_items[x, y].y = y;
							_items[x, nextY] = null;

							fallItems.Add(_items[x, y]);

							//実際にアニメーションさせる
							var tweener = HOTween.To(fallItem.transform,
															MeteorConst.FallDownTime,
															new TweenParms()
																.Prop("localPosition", MeteorItem.PointToPosition(x, y))
																.Ease(EaseType.EaseInCubic)
																.Delay(0.2f)
																.OnComplete(() => {
																	// Each landing bounces the item and shakes the
																	// screen. This runs after a 0.2-second delay and the
																	// eased move.
																	fallItem.Bound();
																	//着地した時の画面振動
																	_controller.gameController.shake.Shake(10f, null, 0.1f);
																}));
							tweeners.Add(tweener);

							//このマスは埋まったので次へ
							break;
						}
					}
				}
			}
		}

		//落とすアニメーションが全て終わるまで待つ
		foreach(var tweener in tweeners) {
			// Checks the tweens once per frame, so every fall finishes before the dust and hit
			// effects.
			while(!tweener.isComplete) {
				yield return 0;
			}
		}
		SoundManager.Instance.PlaySE(SeId.BossDamage);

		if(fallItems.Count > 0) {
			//落ちた時の埃演出
			Dictionary<int, MeteorItem> smokeList = new Dictionary<int, MeteorItem>();
			List<Coroutine> routines = new List<Coroutine>();

			//落ちた地点での埃を見せるのはここ
			foreach(MeteorItem item in fallItems) {
				// Keeps one item per column, the one with the smallest y, so each column shows a
				// single dust effect at its lowest fallen brick.
				if(!smokeList.ContainsKey(item.x)) {
					smokeList.Add(item.x, item);
				} else {
					if(item.y < smokeList[item.x].y) {
						smokeList[item.x] = item;
					}
				}
			}
			//列ごとに一番下にあるものだけが埃を出します。
			if(smokeList.Count > 0) {
				foreach(KeyValuePair<int, MeteorItem> pair in smokeList) {
					MeteorItem endBlock = pair.Value;
					if(endBlock != null && !endBlock.isDestroiedObject) {
						PlayEffect(endBlock, MeteorItemEffect.EffectType.SmokePlane, info.shotStatus.isInUserFever);
					}
				}
			}
			// The hit items shake before they take damage, and the pass waits DropDelay so the
			// shake can be seen.
			if(hititems.Count > 0) {
				//ぶつかる演出
				foreach(MeteorItem dropItem in hititems) {
					if(dropItem != null && !dropItem.isDestroiedObject) {
						dropItem.Shake();
					}
				}
				//ぶつかる演出終了まで待つ
				yield return new WaitForSeconds(MeteorConst.DropDelay);
			}
			//埃終了まで待つ
			if(routines.Count > 0) {
				foreach(var routine in routines) {
					yield return routine;
				}
			}
		}

		//最終的に当たっていた数だけ削除処理を行う
		if(hititems.Count > 0) {
			// Each hit item takes exactly 1 damage, through the same Damage path, so its removal
			// can make more items fall.
			yield return Damage(hititems.ToArray(), 1);
		}
	}
	#endregion

	#region FeatherDropItem
	/// <summary>
	/// 上から落ちてくるアイテムの動きを設定します
	/// </summary>
	/// <param name="item">動かすアイテム</param>
	/// <param name="callback">落下完了時のコールバック</param>
	public void FeatherDropItem(MeteorItem item, TweenDelegate.TweenCallback callback) {
		// HOTween.From tweens from 400 units above back to the current local position, so the item
		// must already be placed at its cell.
		HOTween.From(item.transform, MeteorConst.FeatherDropTime,
									new TweenParms()
										.Prop("localPosition", new UnityEngine.Vector3(
											item.transform.localPosition.x,
											item.transform.localPosition.y + 400f,
											0f))
										.Ease(EaseType.EaseInCubic)
										.OnComplete(callback));
	}
	#endregion

	#region UpdateRemain
	public void UpdateRemain() {
		remainCount = 0;
		// A foreach over a 2D array visits all 15 cells.
		foreach(MeteorItem item in _items) {
			if(item != null) {
				remainCount++;
			}
		}
	}
	#endregion

	/// <summary>
	/// かわら枡を出現させます
	/// </summary>
	public Coroutine Appearance() {
		UpdateRemain();

		// An empty grid is always refilled. It passes the full denominator as the odds, so the
		// roll in CoAppearance cannot fail, and asks for 15 items.
		if(remainCount <= 0) {
			return StartCoroutine(CoAppearance(
				MasterDataManager.defaultProbabilityDenominator,
				15
			));
		}
		//確率が出現するかどうか
		var appearData = MasterDataManager.GetMeteorAppearanceOdds(remainCount);
		// Otherwise the odds and amount come from master data for the current count. A null result
		// means nothing appears, and the method returns null.
		if(appearData != null) {
			return StartCoroutine(CoAppearance(appearData.odds, appearData.amount));
		}
		return null;
	}

	IEnumerator CoAppearance(float range, int minNum) {
		MeteorInfo info = MeteorLogic.GetState().meteorInfo;

		// The roll runs from 0 to one below the denominator, so odds equal to the denominator
		// always pass and odds of 0 pass only on a roll of 0.
		if(Random.Range(0, MasterDataManager.defaultProbabilityDenominator) <= range) {

			//補給数計算
			UpdateRemain();
			// Counts the free cells. With 10 items left and 8 asked for, only 5 are supplied.
			int maxNum = xLength * yLength - remainCount;
			//確定数分の中で余っているブロック以下の補給になる場合は、
			//余っているブロック分のみ補給する
			int supplyNum = Mathf.Min(minNum, maxNum);
			if(supplyNum > 0) {
				//出現させるかわら枡のリストを作る
				Dictionary<int, List<MeteorBrickData>> supplys = GetSupplyData(supplyNum);
				//用意ができたらかわら枡を一つずつ作って落としていく
				int complete = 0;
				// Both lists are filled as items are created, and they are used after every
				// landing has finished.
				Dictionary<int, MeteorItem> smokeList = new Dictionary<int, MeteorItem>();
				List<MeteorItem> fallList = new List<MeteorItem>();
				for(int x = 0; x < xLength; x++) {
					//X軸ごとに落下させてく
					foreach(MeteorBrickData data in supplys[x]) {
						// GetSupplyData adds a list for every column, so supplys[x] always exists.
						// CreateMeteor places the item in the lowest empty cell of its column, not
						// at data.y.
						MeteorItem item = CreateMeteor(data, x, info.shotStatus.isInUserFever);
						if(item != null && !item.isDestroiedObject) {
							//配置と同時に落とすアニメーションを開始させる
							if(!smokeList.ContainsKey(item.x)) {
								smokeList.Add(item.x, item);
							} else {
								if(item.y < smokeList[item.x].y) {
									smokeList[item.x] = item;
								}
							}
							fallList.Add(item);

							FeatherDropItem(item, () => {
								item.Bound();
								SoundManager.Instance.PlaySE(SeId.BossDamage);
								//着地した時の画面振動
								_controller.gameController.shake.Shake(10f, null, 0.1f);
								// Counts landings, and the wait loop below compares this count
								// with fallList.
								complete++;
							});
						}
					}
					// Staggers the columns, so each column starts falling SupplyDelay after the
					// one before.
					yield return new WaitForSeconds(MeteorConst.SupplyDelay);
				}

				// Checks once per frame until every item created has run its landing callback.
				while(complete < fallList.Count) {
					//全てのアニメーションが終了するまで待つ
					yield return new WaitForEndOfFrame();
				}

				//着地した地点に埃を出す
				foreach(var item in smokeList) {
					MeteorItem endBlock = item.Value;
					if(endBlock != null && !endBlock.isDestroiedObject) {
						PlayEffect(endBlock, MeteorItemEffect.EffectType.SmokePlane, info.shotStatus.isInUserFever);
					}
				}
				//出現アニメーション終了
			}
		}
		yield break;
	}

	/// <summary>
	/// かわら枡のデータ、X軸ごとの塊を取得
	/// </summary>
	/// <param name="supplyCount">補給数</param>
	/// <returns></returns>
	public Dictionary<int, List<MeteorBrickData>> GetSupplyData(int supplyCount) {
		MeteorState state = MeteorLogic.GetState();
		// Asks the state to bring the total to remainCount + supplyCount. This depends on
		// remainCount being fresh, which CoAppearance ensures by calling UpdateRemain first.
		List<MeteorBrickData> list = state.meteorInfo.fillUpMeteor(remainCount + supplyCount);
		Dictionary<int, List<MeteorBrickData>> result = new Dictionary<int, List<MeteorBrickData>>();

		//X軸ごとの残数を求める
		Dictionary<int, int> xRemainCounter = new Dictionary<int, int>();
		for(int x = 0; x < xLength; x++) {
			result.Add(x, new List<MeteorBrickData>());
			int remain = 0;
			for(int y = 0; y < yLength; y++) {
				if(_items[x, y] != null) {
					remain++;
				}
			}
			// Counts the bricks already in each column, so a spread column is never over-filled.
			xRemainCounter.Add(x, remain);
		}

		//補充分だけデータを分配する
		foreach(MeteorBrickData data in list) {
			//どこに回すかループ
			while(true) {
				//X軸を決める（隣の列の方が少なければそちらに寄せる）
				int x = Random.Range(0, xLength);
				//とりあえずの基準値を入れておく
				int xBase = result[x].Count;
				// Starts from a random column and may move to a neighbour. The neighbour must have
				// fewer new items than this column and still room for one more, that is, existing
				// plus assigned below yLength - 1. A coin flip decides which neighbour is tried
				// first.
				int xTry = x;
				bool isRight = Random.Range(0f, 1f) < 0.5f;
				if(isRight && x > 0 && result[x - 1].Count < xBase && xRemainCounter[x - 1] + result[x - 1].Count < yLength - 1) {
					xTry--;
				} else if(isRight && x < xLength - 1 && result[x + 1].Count < xBase && xRemainCounter[x + 1] + result[x + 1].Count < yLength - 1) {
					xTry++;
				} else if(!isRight && x < xLength - 1 && result[x + 1].Count < xBase && xRemainCounter[x + 1] + result[x + 1].Count < yLength - 1) {
					xTry++;
				} else if(!isRight && x > 0 && result[x - 1].Count < xBase && xRemainCounter[x - 1] + result[x - 1].Count < yLength - 1) {
					xTry--;
				}

				//下から数えてまだ空きがあるかどうか
				int emptyCount = 0;
				// Finds the target row by skipping as many empty cells as this column has already
				// been given and taking the next empty one. With items at y = 0 and y = 1 and one
				// already assigned, y = 2 is skipped and y = 3 is chosen. If no cell is left, y
				// ends past the grid and the loop draws again.
				int y;
				for(y = 0; y <= yLength; y++) {
					if(y < yLength && _items[xTry, y] == null) {
						//空き
						if(emptyCount < result[xTry].Count) {
							emptyCount++;
							continue;
						}
						break;
					}
				}

				if(y < yLength) {
					//確認出来たら出し物を格納
					data.x = xTry;
					// The row is stored on the data. CreateMeteor later fills cells bottom-up in
					// list order.
					data.y = y;
					result[xTry].Add(data);
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// かわら枡の取得
	/// </summary>
	/// <param name="x"></param>
	/// <returns></returns>
	public MeteorItem GetItem(int x, int y) {
		// Both coordinates are checked, so a bad y also throws rather than reading outside the
		// array.
		if(x < 0 || x >= xLength || y < 0 || y >= yLength) {
			throw new System.IndexOutOfRangeException("不允許的X座標(" + x + ")");
		}
		return _items[x, y];
	}

	/// <summary>
	/// かわら棒の作成
	/// </summary>
	/// <param name="data">かわら棒のデータ</param>
	/// <param name="x">x座標</param>
	/// <param name="isInFever">FEVER中かどうか</param>
	/// <returns>作成したかわら棒</returns>
	public MeteorItem CreateMeteor(MeteorBrickData data, int x, bool isInFever) {
		if(x < 0 || x >= xLength) {
			throw new System.IndexOutOfRangeException("不允許的X座標(" + x + ")");
		}
		//一番下の空きを探す
		int checkY;
		// Finds the lowest empty cell. checkY reaches yLength only when the column is full, and
		// then null is returned.
		for(checkY = 0; checkY <= yLength; checkY++) {
			if(checkY >= yLength) {
				break;
			}
			if(_items[x, checkY] == null) {
				break;
			}
		}
		if(checkY < yLength) {
			//Poolingからかわら棒を取得し、プロパティをセットする
			var meteor = PoolingManager.Instance.GetPoolingObject<MeteorItem>();
			// A pooled item is reparented and its scale reset before SetUp, so leftover transform
			// values from an earlier use do not carry over.
			meteor.transform.parent = this.transform;
			meteor.transform.localScale = Vector3.one;
			meteor.SetUp(_controller.itemAtlas, data, isInFever);

			//配列に格納し、配置する
			_items[x, checkY] = meteor;
			meteor.x = x;
			meteor.y = checkY;
			// Places the item at its cell at once. Callers such as CoAppearance then animate it
			// down from above.
			meteor.transform.localPosition = MeteorItem.PointToPosition(x, checkY);
			return meteor;
		}
		return null;
	}

	/// <summary>
	/// エフェクトの再生
	/// </summary>
	/// <param name="item">エフェクトを再生する対象</param>
	/// <param name="effectType">再生するエフェクトのタイプ</param>
	/// <param name="isInFever">FEVER中か</param>
	/// <returns></returns>
	public Coroutine PlayEffect(MeteorItem item, MeteorItemEffect.EffectType effectType, bool isInFever) {
		//Poolingからエフェクトを取得し、プロパティをセットする
		var effect = PoolingManager.Instance.GetPoolingObject<MeteorItemEffect>();
		// The effect sits under the effect panel but copies the item's world position, so the item
		// must still be in place when this is called.
		effect.transform.parent = _effectPanel.transform;
		effect.transform.position = item.transform.position;
		effect.transform.localScale = Vector3.one;

		effect.Setup(_controller.itemAtlas, item.meteorBrickData, isInFever);
		// Returns the Play coroutine, which CoDamage collects to wait for crash effects.
		return effect.Play(effectType);
	}

	/// <summary>
	/// ボスドロップを作成する
	/// </summary>
	/// <param name="damage">ダメージ量</param>
	/// <param name="x">x座標</param>
	/// <param name="y">y座標</param>
	public void CreateBossDrop(int damage, int x, int y) {
		// Moves the root to the cell's local position only to get the world position that the drop
		// controller needs.
		_bossDropRoot.transform.localPosition = MeteorItem.PointToPosition(x, y);
		_dropController.CreateBossDrop(damage, x, y, _bossDropRoot.transform.position);
	}

	/// <summary>
	/// 回収を行う
	/// </summary>
	/// <param name="destroyed">今壊れたドロップ</param>
	/// <returns>Coroutine</returns>
	public Coroutine PlayCollectAnimation(long beforePoint, 
		bool reinitRequired, 
		List<long> destroyed,
		bool isSkip) {
		// Passes straight through to the drop controller.
		return _dropController.PlayCollectAnimation(beforePoint, reinitRequired, destroyed, isSkip);
	}

	/// <summary>
	/// ドロップの回収を開始します。
	/// </summary>
	/// <returns></returns>
	public Coroutine CollectDrops(bool collectImmediate = false) {
		return _dropController.CollectDrops(collectImmediate);
	}

	/// <summary>
	/// FEVERを開始させる
	/// </summary>
	/// <returns>Coroutine</returns>
	public Coroutine StartFever() {
		return StartCoroutine(CoStartFever());
	}
	public IEnumerator CoStartFever() {

		//演出リストの順に枡の演出を進める
		List<Coroutine> routines = new List<Coroutine>();
		// Runs in seven diagonal waves, with FeverDelay between waves. It then waits for every
		// item's own fever routine to end.
		for(int feverMotion = 0; feverMotion < feverEffectOrder.Count; feverMotion++) {
			List<Vector2> motions = feverEffectOrder[feverMotion];
			//その列で処理できるアイテムを探してやる
			foreach(Vector2 motion in motions) {
				int XPoint = (int)motion.x;
				int YPoint = (int)motion.y;
				MeteorItem item = _items[XPoint, YPoint];
				// Skips empty cells and items already in fever, so a repeated call does not
				// restart them.
				if(item != null && !item.isInFever) {
					routines.Add(item.StartFever());
				}
			}
			//次の枡列の演出まで一旦待つ
			yield return new WaitForSeconds(MeteorConst.FeverDelay);
		}

		//演出が終了するまで待つ
		foreach(var routine in routines) {
			yield return routine;
		}
	}

	/// <summary>
	/// FEVERを終了させる
	/// </summary>
	/// <returns></returns>
	public Coroutine EndFever() {
		return StartCoroutine(CoEndFever());
	}
	public IEnumerator CoEndFever() {
		List<Coroutine> routines = new List<Coroutine>();
		for(int feverMotion = 0; feverMotion < feverEffectOrder.Count; feverMotion++) {
			List<Vector2> motions = feverEffectOrder[feverMotion];
			//その列で処理できるアイテムを探してやる
			foreach(Vector2 motion in motions) {
				int XPoint = (int)motion.x;
				int YPoint = (int)motion.y;
				MeteorItem item = _items[XPoint, YPoint];
				// Skips destroyed objects, and items that are not in fever.
				if(item != null && !item.isDestroiedObject && item.isInFever) {
					routines.Add(item.EndFever());
				}
			}
			//次の枡列の演出まで一旦待つ
			yield return new WaitForSeconds(MeteorConst.FeverDelay);
		}

		foreach(var routine in routines) {
			yield return routine;
		}
	}

	#region コンボ演出
	/// <summary>
	/// コンボを削除と同時に表示させる演出
	/// </summary>
	/// <param name="item">削除対象</param>
	public void ShowCombo(MeteorItem item) {
		// Counts every brick removed through CleanUp, and the same count goes to the state.
		comboCount++;

		if(comboCount >= MeteorConst.ComboDisplayThreshold) {
			var state = MeteorLogic.GetState();
			MeteorInfo info = state.meteorInfo;

			float feverTime = 0;
			// Adds up the bonus seconds for every combo step from 1 to comboCount. For a combo of
			// 3, the label shows bonus(1) + bonus(2) + bonus(3). This runs once the combo reaches
			// the display threshold and repeats on each later removal.
			for(int loop = 1; loop <= comboCount; loop++) {
				//Feverボーナス
				MeteorComboBonusData comboBonus = MasterDataManager.GetMeteorCombo(loop);
				feverTime += comboBonus.bonusFeverSecond;
			}
			_meteorCombo.SetValue(comboCount, info.isStartedFever, feverTime);
		}
	}
	#endregion

	/// <summary>
	/// かわら割りボス演出処理
	/// </summary>
	/// <returns>Coroutine</returns>
	public Coroutine DestroyAllBricks(float time, float delay = 0f) {
		return StartCoroutine(CoDestroyAllBricks(time, delay));
	}
	IEnumerator CoDestroyAllBricks(float time, float delay) {
		SoundManager.Instance.PlaySE(SeId.BossDamegeRepeat);
		MeteorState state = MeteorLogic.GetState();

		// The time left after the delay is split over the 5 rows. With time 2.5 and delay 0.5,
		// each row waits 0.4 seconds.
		float interval = (time - delay) / yLength;

		if(delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		// Clears from the top row down. It passes null instead of a combo count to the state and
		// calls DestroyItem with false, so these removals skip ShowCombo.
		for(int y = yLength - 1; y >= 0; y--) {
			for(int x = 0; x < xLength; x++) {
				MeteorItem item = _items[x, y];
				if(item != null) {
					_items[x, y] = null;
					//ステート側の状態も消す
					state.meteorInfo.RemoveMeteor(item.meteorBrickData, null);

					//かわら枡の削除
					_dropController.DestroyItem(item, false);
					//プーリングしておく
					PoolingManager.Instance.ReleasePoolingObject<MeteorItem>(item);
				}
			}
			yield return new WaitForSeconds(interval);
		}
	}

	/// <summary>
	/// ドロップを表示する
	/// </summary>
	public void ShowDrops() {
		_dropController.ShowDrops();
	}

	//fever演出のパターン
	//※ヒエラルキー順番から考えて手前の列から演出する
	static readonly List<List<Vector2>> feverEffectOrder = new List<List<Vector2>>(){
		new List<Vector2>(){//ヒエラルキー順から見て一番左手前
			// Each wave is a diagonal with a constant x - y, running from (0,4) to (2,0). The
			// waves hold 1, 2, 3, 3, 3, 2 and 1 cells, which covers all 15 cells once.
			new Vector2(0, 4)
		},
		new List<Vector2>(){
			new Vector2(0, 3),
			new Vector2(1, 4)
		},
		new List<Vector2>(){
			new Vector2(0, 2),
			new Vector2(1, 3),
			new Vector2(2, 4)
		},
		new List<Vector2>(){
			new Vector2(0, 1),
			new Vector2(1, 2),
			new Vector2(2, 3)
		},
		new List<Vector2>(){
			new Vector2(0, 0),
			new Vector2(1, 1),
			new Vector2(2, 2)
		},
		new List<Vector2>(){
			new Vector2(1, 0),
			new Vector2(2, 1)
		},
		new List<Vector2>(){//ヒエラルキー順から見て一番右奥
			new Vector2(2, 0)
		},
	};
}

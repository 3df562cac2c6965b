/*
 * Plays the boss-raid version of the fishing sequence: dice rolls, damage to the boss, and then
 * either the boss-defeated result or the raid result window. CoFishing shows the dice and bonus
 * balloon and plays the chance amulet animation if it is enabled. It then runs CoAttackBoss for
 * each remaining action, from the saved actionCount up to actionAmount. Each attack waits in
 * CoWaitDiceRoll until the dice's rolled callback clears _waitDiceRoll, so Setup has to register
 * the dice callbacks before any roll happens. EscapeBoss is a separate entry point that plays the
 * boss retreating and puts the screen back into normal fishing.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class FishingAnimationBossController : FishingAnimationController
{
	[SerializeField] private NumberImageTweener _damageNumber;
	[SerializeField] private MotionObject _damageNumberMotion;
	[SerializeField] private MiniGameBonusBalloon _bonusBalloon;

	/// <summary>
	/// Captured once in Awake, because each attack flies the damage number off to the HP gauge and
	/// must move it back here first.
	/// </summary>
	private Vector3 _damageNumberDefaultPosition;

	/// <summary>
	/// CoWaitDiceRoll sets this to true, and only OnDiceRolled clears it, so a roll that never
	/// reports completion keeps the attack coroutine waiting.
	/// </summary>
	protected bool _waitDiceRoll;

	public override void Awake ()
	{
		base.Awake ();

		// _damageNumber is read here without a null check, so it has to be assigned in the
		// inspector; the motion object is optional.
		_damageNumberDefaultPosition = _damageNumber.transform.position;

		if (_damageNumberMotion != null) {
			_damageNumberMotion.Setup ();
		}
	}

	/// <summary>
	/// セットアップ処理
	/// </summary>
	public override void Setup (FishingController fishingController, CompleteDelegate onAnimationComplete, CompleteDelegate onFishingComplete)
	{
		base.Setup (fishingController, onAnimationComplete, onFishingComplete);

		// OnDiceRolled is the callback that releases CoWaitDiceRoll, so without this registration
		// every attack would wait forever.
		fishingController.fishingDice.dice.SetUp (OnDiceRollStart, OnDiceJumpFinish, OnDiceRolled);
		_bonusBalloon.gameObject.SetActive (false);
	}

	#region 釣りアニメーション系
	protected override IEnumerator CoFishing ()
	{
		FishingState fishingState = FishingLogic.GetState ();

		// The bonus balloon is activated and shown only from the dice's show callback, so it
		// appears after the dice are on screen.
		_fishingController.fishingDice.Show (false, () => {
			_bonusBalloon.gameObject.SetActive (true);
			_bonusBalloon.Setup ();
			_bonusBalloon.Show ();
		});
		// Remaining dice = total dice dots minus actions already taken. For example, 5 dots with
		// actionCount 2 shows 3.
		_fishingController.fishingDice.remainCount.SetDiceCount (fishingState.diceDots.Count - fishingState.fishingInfo.actionCount);

		_fishingController.footer.Hide ();

		int chanceAmuletAmount = fishingState.GetChanceAmuletAmount ();
		if (fishingState.IsAmuletEnabled) {
			_fishingController.footer.HideChanceAmulet (true);
			bool isPlayingChanceAmulet = true;
			_fishingController.chanceAmuletAnimation.Play (chanceAmuletAmount, true, _fishingController.footer.chanceBallViewerTransform, () => {
				isPlayingChanceAmulet = false;
			});
			// Holds back the first attack until the amulet animation reports completion through
			// its callback.
			while (isPlayingChanceAmulet) {
				yield return null;
			}
		}

		// Starting at actionCount skips attacks that a resumed session has already saved. The
		// count passed is 1-based: actionCount 2 and actionAmount 5 run attacks 3, 4 and 5.
		for (int i = fishingState.fishingInfo.actionCount; i < fishingState.fishingInfo.actionAmount; ++i) {
			yield return StartCoroutine (CoAttackBoss (i + 1));
		}

		FishingAnimationComplete ();
	}

	/// <summary>
	/// ボスにダメージを与えるアニメーション
	/// </summary>
	/// <param name="attackCount">Attack count.</param>
	private IEnumerator CoAttackBoss (int attackCount)
	{
		// The state is read once here and changed in place below, so the updated points and action
		// count are what SaveResumeData stores.
		FishingState state = FishingLogic.GetState ();

		// 消える直前のDotの枠を取得する
		var diceDots = state.diceDots [attackCount - 1];

		// サイコロを振る
		yield return StartCoroutine (CoWaitDiceRoll (diceDots));

		// diceDots is the 1-based face value and indexes a 0-based damage table, so a roll of 1
		// reads damages[0].
		int damage = state.userFishingRaid.fishingRaidData.damages [diceDots - 1];
		float itemBonus = state.miniGame.itemRatio;
		float cardBonus = state.cacheTeamEventCheerBonus;
		// A neutral multiplier when the amulet switch is off, so the product below is not
		// affected.
		float chanceAmuletBonus = 1;
		if (state.IsAmuletEnabled) {
			chanceAmuletBonus = state.GetChanceAmuletBonus ();
		}

		// ボーナス計算は切り上げにしている
		int ceilDamage = Mathf.CeilToInt ((float)damage * cardBonus * itemBonus * chanceAmuletBonus);
		// Worked case: damage 10, cardBonus 1.25, itemBonus 1.1 and no amulet give 13.75, which is
		// rounded up to 14 and added to actionPoint.
		state.fishingInfo.actionPoint += ceilDamage;
		// attackCount is 1-based, so after this line actionCount equals the number of finished
		// attacks. It is saved before any animation plays, so an interruption resumes at the next
		// attack.
		state.fishingInfo.actionCount = attackCount;
		state.SaveResumeData ();

		_fishingController.fishingPlayerAvatar.AttackBoss (diceDots);
		yield return new WaitForSeconds (0.3f);

		//ダイスのパラメータのダメージを表示する
		_damageNumber.transform.position = _damageNumberDefaultPosition;
		_damageNumber.gameObject.SetActive (true);
		// The base damage appears first, growing from 0.1 to 1.5 scale; the boosted value is
		// counted up to later, only when it differs.
		_damageNumber.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);
		_damageNumber.number = damage;
		HOTween.To (_damageNumber.transform, 0.2f, new TweenParms ()
			.Prop ("localScale", new Vector3 (1.5f, 1.5f, 1f))
			.Ease (EaseType.EaseOutBack));
		yield return new WaitForSeconds (0.3f);

		//補正分のダメージが違うならば補正を含めたダメージに変更する
		//まずあみゅがとび(補正が大きい場合)、アイテムが飛び、カードが飛ぶ
		if (damage != ceilDamage) {
			// Every bonus effect flies to the same captured position, which is where the number
			// sits after the grow tween.
			Vector3 damageNumberPosition = _damageNumber.transform.position;
			// Each ShootDouble callback that fires clears this flag, so the wait below ends as
			// soon as the first one arrives.
			bool isWaitingFirstBonus = true;

			// あみゅを飛ばす
			if (chanceAmuletBonus > 1) {
				// Each bonus source is launched only when its multiplier is above 1. The launches
				// are staggered by 0.1 seconds: amulet first, then item, then card.
				_bonusBalloon.chanceAmulet.ShootDouble (damageNumberPosition, () => isWaitingFirstBonus = false);
				yield return new WaitForSeconds (0.1f);
			}

			// アイテムを飛ばす
			if (itemBonus > 1) {
				_bonusBalloon.itemEffect.ShootDouble (damageNumberPosition, () => isWaitingFirstBonus = false);
				yield return new WaitForSeconds (0.1f);
			}

			// カードを飛ばす
			if (cardBonus > 1) {
				_bonusBalloon.cheer.ShootDouble (damageNumberPosition, () => isWaitingFirstBonus = false);
			}

			// 一番最初のバルーンが破裂するまで待つ
			while (isWaitingFirstBonus) {
				yield return null;
			}

			Singleton<SoundManager>.Instance.PlayLoopSE (SeId.ResultGetCoin, 0);
			// Counts the shown number from the base damage up to ceilDamage over 0.4 seconds,
			// matching the 0.4-second wait after which the looping coin sound is stopped.
			_damageNumber.TweenTo (ceilDamage, 0.4f, EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);
			yield return new WaitForSeconds (0.4f);
			Singleton<SoundManager>.Instance.StopLoopSE ();
		}

		//ダメージが出揃ったらHPゲージまで飛んでいく
		HOTween.To (_damageNumber.transform, 0.4f, new TweenParms ()
			.Prop ("position", _fishingController.header.bossHitPointGaugeTransform.position)
			.Prop ("localScale", Vector3.one)
			.Ease (EaseType.EaseInBack)
			.OnComplete (() => {
				_damageNumber.gameObject.SetActive (false);
				// The HP gauge drops only when the flight finishes. The coroutine does not wait
				// for it, so the next dice roll can start while this number is still moving.
				_fishingController.header.UpdateBossHitPoint (ceilDamage);
			}));
		//移動を待たずに次の処理に
	}

	protected IEnumerator CoWaitDiceRoll (int diceDots)
	{
		// The face to show is passed in ahead of time from the stored diceDots.
		_fishingController.fishingDice.dice.Ready (diceDots);

		_waitDiceRoll = true;
		while (_waitDiceRoll) {
			yield return 0;
		}
	}

	private void OnDiceRollStart ()
	{
		FishingState state = FishingLogic.GetState ();
		// Subtracts one more than CoFishing does, because actionCount is only updated after the
		// roll. With 5 dots and actionCount 2, this shows 2 as the roll begins.
		_fishingController.fishingDice.remainCount.SetDiceCount (state.diceDots.Count - state.fishingInfo.actionCount - 1);
	}

	private void OnDiceJumpFinish ()
	{

	}

	private void OnDiceRolled ()
	{
		// Releases the loop in CoWaitDiceRoll.
		_waitDiceRoll = false;
	}
	#endregion

	#region 結果表示系
	protected override IEnumerator CoShowResult ()
	{
		FishingState state = FishingLogic.GetState ();

		_fishingController.fishingDice.Hide ();
		_bonusBalloon.Hide ();

		bool isCompleteResult = false;
		// The raid status after the attacks decides which result path runs: the defeat scene or
		// the raid result window.
		bool isDead = state.afterUserFishingRaid.raidStatus == UserFishingRaidLargeData.RaidStatus.Dead;

		if (isDead) {
			_fishingController.header.Hide ();
			_fishingController.footer.Hide ();

			//演出のためリザルトを先読みしておく
			bool isLoadingResultScene = true;
			// Waits for the defeat result scene to load before the fish-up animation starts.
			FishingResultBossDestroyedScene.Load (() => {
				isLoadingResultScene = false;
			});
			while (isLoadingResultScene) {
				yield return null;
			}

			//ボスが倒せたので釣れるアニメに入る
			bool waitPreFishedUp = true;
			// FishBoss returns the animation duration, which is passed to the result scene's Play
			// so the two stay in step.
			float fishedUpDuration = _fishingController.fishingPlayerAvatar.FishBoss (() => {
				waitPreFishedUp = false;
			}, null);
			while (waitPreFishedUp) {
				yield return null;
			}

			//黄色いシミをリザルトより前面に移動する
			_fishingController.background.BossWaterFrontCoverActive (true);

			bool isWaitResultClose = true;
			// The first callback fires when the result closes and ends this wait; the second sets
			// isCompleteResult, which the shared wait below needs.
			FishingResultBossDestroyedScene.Play (fishedUpDuration, () => {
				isWaitResultClose = false;
			}, () => {
				isCompleteResult = true;
			});
			while (isWaitResultClose) {
				yield return 0;
			}

			_fishingController.background.BossWaterFrontCoverActive (false);

		} else {
			//レイドバトルのリザルト
			bool isWaitButtonClick = true;
			// Same two-callback pattern as the defeat path: the button click ends this wait, and
			// the completion callback releases the shared one.
			FishingResultBossWindow.Open (() => {
				isWaitButtonClick = false;
			}, () => {
				isCompleteResult = true;
			});
			while (isWaitButtonClick) {
				yield return null;
			}

			//竿アニメーションとゲームコイン獲得アニメーションが重なるので、BPの演出は後で繋げる
			//再設定
			FishingResultBossWindow resultScene = Singleton<SceneManager>.Instance.GetActiveScene<FishingResultBossWindow> ();
			// The three clones start at the result's BP number position, are moved under
			// _bpEffectRoot at unit scale, and stay for the base result flow to animate after the
			// window.
			if (resultScene != null) {
				_gotBpObjectForPlayer = Instantiate (resultScene.bpNumberObject);
				_gotBpObjectForTeam = Instantiate (resultScene.bpNumberObject);
				_gotBpObjectForFever = Instantiate (resultScene.bpNumberObject);
				//リザルトのものを取って位置を合わせる
				_gotBpObjectForPlayer.transform.position = _gotBpObjectForTeam.transform.position = _gotBpObjectForFever.transform.position = resultScene.bpNumberObject.transform.position;
				_gotBpObjectForPlayer.transform.parent = _gotBpObjectForTeam.transform.parent = _gotBpObjectForFever.transform.parent = _bpEffectRoot;
				_gotBpObjectForPlayer.transform.localScale = _gotBpObjectForTeam.transform.localScale = _gotBpObjectForFever.transform.localScale = Vector3.one;
			}
		}

		// Both branches end here, so nothing continues until the result's completion callback has
		// fired.
		while (!isCompleteResult) {
			yield return null;
		}

		yield return StartCoroutine (base.CoShowResult ());
		yield return new WaitForEndOfFrame ();	//ブラックを待つ

		//レイド用の釣り具をセットアップする
		if (isDead) {
			// After a defeat the header was hidden and the gear was set up for the boss, so both
			// are restored to normal fishing here.
			_fishingController.fishingPlayerAvatar.Reset ();
			_fishingController.header.Show (true, false);	//消えてたのでタイマーつきで表示
			_fishingController.SetupNormalFishing ();
			_fishingController.uiMode = FishingController.UIMode.Normal;
		}

		_fishingController.footer.Show (true, false);	//ターン数タイマー非表示
		CompleteFishing ();
	}
	#endregion

	#region レイドでのボス逃げ専用演出
	/// <summary>
	/// Returns the coroutine so a caller can yield on it.
	/// </summary>
	public Coroutine EscapeBoss (CompleteDelegate onAnimationComplete)
	{
		return StartCoroutine (CoEscapeBoss (onAnimationComplete));
	}

	private IEnumerator CoEscapeBoss (CompleteDelegate onAnimationComplete)
	{
		// Stays in Changing for the whole retreat and is set back to Normal only at the end.
		_fishingController.uiMode = FishingController.UIMode.Changing;

		//ボスが逃げるアニメーション
		_fishingController.PlaySprash ();
		Singleton<CameraManager>.Instance.Shake (60f, null, 0.1f);
		yield return new WaitForSeconds (0.1f);
		
		//HeaderFooterを隠す
		_fishingController.header.Hide (true);
		_fishingController.footer.Hide (true);

		//ボスが引いていく
		_bonusBalloon.Hide ();
		// Slides the play area down out of view while the boss animation bounces.
		HOTween.To (_fishingController.container.transform,
			0.3f,
			new TweenParms ()
			.Prop ("localPosition", new Vector3 (0, -1800))
			.Ease (EaseType.EaseOutCubic));

		//ボス遭遇演出の一部、最初
		bool isWaiting = true;
		_fishingController.bossAnimation.gameObject.SetActive (true);
		_fishingController.bossAnimation.Bounce (() => {
			isWaiting = false;
		});
		while (isWaiting) {
			yield return new WaitForEndOfFrame ();	//ブラックを待つ
		}

		// While the area is off screen, the background and gear are switched back to normal
		// fishing, and then the area slides back.
		_fishingController.background.BossEncount (false);
		_fishingController.fishingPlayerAvatar.Reset ();
		_fishingController.SetupNormalFishing ();
		HOTween.To (_fishingController.container.transform,
			0.5f,
			new TweenParms ()
			.Prop ("localPosition", new Vector3 (0, 0))
			.Ease (EaseType.EaseInCubic));

		//ボス遭遇演出の後半
		isWaiting = true;
		_fishingController.bossAnimation.Fall (() => {
			isWaiting = false;
		});
		while (isWaiting) {
			yield return new WaitForEndOfFrame ();	//ブラックを待つ
		}

		//通常fishingANimationControllerからもってきた
		_fishingController.PlaySprash ();
		Singleton<CameraManager>.Instance.Shake (60f, null, 0.1f);
		
		//HeaderFooterを戻す
		_fishingController.header.Show (true, false);
		_fishingController.footer.Show (true, false);
		
		_fishingController.uiMode = FishingController.UIMode.Normal;
		
		// The callback is optional.
		if (onAnimationComplete != null) {
			onAnimationComplete ();
		}
		yield break;

	}

	#endregion
}

/*
 * Runs the player's win sequence. Setup stores the showdown controller and records the exp panel's
 * home position once. Play derives the pre-bonus exp to display, resets the objects and restarts
 * CoPlay by name. CoPlay then plays the player's swing and the ball shot, blows the rival away,
 * pops in the exp panel, squeezes and bursts the bonus card while counting up to the full total,
 * and flies the panel to the gauge. At the end it idles the player, updates the gauge, fires the
 * callback once and deactivates. Setup must come first, because CoPlay dereferences the controller
 * and the stored position.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// チーム対抗戦でプレイヤー戦勝利時のアニメーション
/// </summary>
public class TeamShowdownPlayerWinAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private ParticleSystem _kickoutRivalEffect; // 星スマッシュエフェクトp3
	[SerializeField]
	private ParticleSystem _starFlashEffect; // 星が飛び散るエフェクト

	[SerializeField]
	private SparkEffect _sparkEffect;
	[SerializeField]
	private Transform _ball;
	[SerializeField]
	private Transform _ballStartPosition;
	[SerializeField]
	private Transform _ballTargetPosition;

	/// <summary> ゲット経験値LV上がりカードアニメーション </summary>
	[SerializeField]
	private Transform _expUpCard;
	[SerializeField]
	private ColorObject _expUpCardColor;

	/// <summary> ゲット経験値のルート(移動させる対象) </summary>
	[SerializeField]
	private Transform _winExpRoot;

	/// <summary> ゲットした経験値を表示する対象：目標値まで一が増加する演出して見せる </summary>
	[SerializeField]
	private NumberImageTweener _winExpNumber;

	/// <summary> ゲットした経験値を表示する対象の移動目標の位置オブジェクト </summary>
	[SerializeField]
	private Transform _winExpFlyTarget;

	/// <summary>
	/// Cleared in OnDestroy.
	/// </summary>
	private TeamShowdownController _showdownController;

	// 経験値グループの初期位置を記憶
	private Vector3? _winExpOriginPosition;

	#region Public

	/// <summary>
	/// 対抗戦コントローラーを受け取って初期化する
	/// </summary>
	public void Setup(TeamShowdownController battleController)
	{
		_showdownController = battleController;

		gameObject.SetActive(false);

		// 初期位置がまだ記録されていなかったら，初期位置を記録する
		if (_winExpOriginPosition == null) _winExpOriginPosition = _winExpRoot.localPosition;
	}

	/// <summary>
	/// 勝利演出を実行する
	/// </summary>
	/// <param name="gotExpIncludeBonus"> 得た経験値数値 </param>
	/// <param name="expBonusRatio"> 経験値ボーナス倍率 </param>
	/// <param name="onComplete"> 終了時コールバック </param>
	public void Play(int gotExpIncludeBonus, float expBonusRatio, CompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;
		_gotExpIncludeBonus = gotExpIncludeBonus;

		// ボーナスがあれば，演出に登場させる
		if (1.0f < expBonusRatio)
		{
			_hasExpBonus = true;
			// ボーナスがないときの値を逆算
			_winExpNumber.number = (int)(gotExpIncludeBonus / expBonusRatio);
			_expUpCard.gameObject.SetActive(true);
		}
		else
		{
			_hasExpBonus = false;
			_winExpNumber.number = gotExpIncludeBonus;
			_expUpCard.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
		_winExpRoot.gameObject.SetActive(false);
		_kickoutRivalEffect.gameObject.SetActive(false);
		_starFlashEffect.gameObject.SetActive(false);
		_ball.gameObject.SetActive(false);
		_expUpCard.transform.localScale = Vector3.one;

		// 確実に前回の演出を止める
		StopCoroutine("CoPlay");
		StartCoroutine("CoPlay");
	}

	/// <summary>
	/// 勝利演出が実行される
	/// </summary>
	/// <returns> アニメーション完了イベント用enumerator </returns>
	private IEnumerator CoPlay()
	{
		// 演出が始まる前に経験値表示を消す
		_showdownController.uiController.rivalInfoDisplay.Hide();

		// 演出再生
		var playerAvatar = _showdownController.playerAvatar;
		// May be null; every later rival step checks for that.
		var rivalAvatar = _showdownController.rivalAvatarController.currentRivalPlayer;

		// TYPE4
		// 戦勝時はバットを持ったまま
		playerAvatar.StopRandomBatting();
		yield return playerAvatar.PlayBattingFirst();

		// 勝利ポーズをとる（フリックし終わった状態で停止）
		playerAvatar.PlayBattingAfter();

		// ボールオブジェクトをアクティブにする
		_ball.gameObject.SetActive(true);
		// ボールオブジェクトの初期位置に戻す
		_ball.localPosition = _ballStartPosition.localPosition;
		// ボールオブジェクトを移動させる
		HOTween.To(_ball, 0.1f, new TweenParms().Prop("localPosition", _ballTargetPosition.localPosition));
		yield return new WaitForSeconds(0.1f);

		// ボールは一瞬だけ演出で使う
		_ball.gameObject.SetActive(false);

		// フリックを打ち終わっている状態で停止
		playerAvatar.StopRandomBatting();

		// ---- 攻撃決着 ----

		// ライバル側を止める
		if (rivalAvatar != null)
		{
			// Any rival that is not a TeamShowdownRivalPlayerAvatar goes through an explicit cast,
			// so it has to be a TeamShowdownNpcIdPlayerAvatar.
			if (rivalAvatar is TeamShowdownRivalPlayerAvatar)
			{
				rivalAvatar.Play(PlayerAvatarAnimation.AnimationName.ThunderPose);
			}
			else
			{
				var npcRivalAvatar = (TeamShowdownNpcIdPlayerAvatar)rivalAvatar;
				// 通常NPCはカウンターポーズのvoiceを持っているので，雷ポーズを割り当てる
				npcRivalAvatar.PlayNpc(NpcAvatarAnimation.AnimationName.ThunderPose);
			}
			rivalAvatar.ShakeStart();
		}

		// 星吹き飛ばすエフェクト
		_kickoutRivalEffect.gameObject.SetActive(true);
		_kickoutRivalEffect.Clear();
		_kickoutRivalEffect.Play();
		yield return new WaitForSeconds(0.1f);

		// SE
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BlastOff);

		// ライバル消す
		if (rivalAvatar != null)
		{
			rivalAvatar.ShakeStop();
			rivalAvatar.HideLevelEffect();

			// ライバルを星エフェクト位置　+　ド派手にスケールアップさせながら何処かに欠き消す
			HOTween.To(rivalAvatar.transform, 0.3f, new TweenParms()
				.Prop("position", _starFlashEffect.transform.position)
				.Prop("localScale", _starFlashEffect.transform.localScale)
				.Ease(EaseType.EaseOutQuint)
			);
		}

		// 経験値が増えていたら，速やかに表示しておく
		if (_gotExpIncludeBonus > 0)
		{
			if (_hasExpBonus)
			{
				_expUpCard.gameObject.SetActive(true);
				_expUpCardColor.alpha = 1;
			}
			// TYPE4 取得経験値表示などはオブジェクト化して流用する
			_winExpRoot.gameObject.SetActive(true);
			_winExpRoot.localScale = Vector3.one;

			// 基準位置から少しずらした位置に表示しておき，ぴょこっと出てくる演出にする
			_winExpRoot.localPosition = _winExpOriginPosition.Value - new Vector3(0, -50, 0);
			HOTween.To(_winExpRoot, 0.3f, new TweenParms()
				.Prop("localPosition", _winExpOriginPosition.Value)
				.Ease(EaseType.EaseOutBack)
			);
		}
		yield return new WaitForSeconds(0.3f);

		// ライバルのフィールド上のオブジェクトを破壊
		if (rivalAvatar != null)
		{
			// The 0.3s wait above lets the fly-away tween finish before the rival is released.
			rivalAvatar.Release();
		}

		// 星吹き飛ばすエフェクトを消す
		_kickoutRivalEffect.gameObject.SetActive(false);

		// 星エフェクト発生
		_starFlashEffect.gameObject.SetActive(true);
		_starFlashEffect.Clear();
		_starFlashEffect.Play();
		yield return new WaitForSeconds(0.3f);

		// With zero exp the panel, card and spark are skipped, but the idle, gauge update and
		// callback below still run.
		if (_gotExpIncludeBonus > 0)
		{
			// ---- 経験値文字分かり終わり ----

			if (_hasExpBonus)
			{
				// 経験値カードを”ぐっ”といったん小さくして
				HOTween.To(_expUpCard, 0.2f, new TweenParms()
					.Prop("localScale", Vector3.one * 0.7f)
					.Ease(EaseType.EaseOutSine)
				);
				yield return new WaitForSeconds(0.2f);

				// 経験値カードを大きくしながら消す
				HOTween.To(_expUpCard, 0.3f, new TweenParms()
					.Prop("localScale", Vector3.one * 3.0f)
					.Ease(EaseType.EaseOutSine)
				);
				_expUpCardColor.ChangeAlpha(0.0f, 0.3f, null, EaseType.EaseInCubic);
				yield return new WaitForSeconds(0.3f);

				// ゲットした経験値を表示
				_winExpNumber.TweenTo(_gotExpIncludeBonus, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete);

				yield return new WaitForSeconds(0.6f);
			}

			// Both the bonus and the no-bonus path wait here before the panel flies.
			yield return new WaitForSeconds(0.3f);

			// 右下バーに移動するアニメーション
			HOTween.To(_winExpRoot, 0.2f, new TweenParms()
				.Prop("position", _winExpFlyTarget.position)
				.Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseOutSine)
			);
			yield return new WaitForSeconds(0.2f);

			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem);

			// 表示しない，右下のバーだけ見せて，演出は終わる
			_winExpRoot.gameObject.SetActive(false);

			_sparkEffect.gameObject.SetActive(true);
			_sparkEffect.Play();
		}
		
		// プレイヤーアバターの演出ストップ
		playerAvatar.Idle(true);

		//退場後、経験値ゲージを更新する
		_showdownController.UpdateExpGauge();

		// ---- 完了 ----

		// 完了時コールバックを呼び出して破棄
		if (_onComplete != null)
		{
			// Cleared before it is invoked, so it runs once per Play.
			var onComplete = _onComplete;
			_onComplete = null;
			onComplete();
		}

		// Deactivating also ends this coroutine's object for the next Play, which reactivates it.
		gameObject.SetActive(false);
	}

	public override void Format()
	{
		base.Format();
		_onComplete = null;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_showdownController = null;
	}

	#endregion

	#region Delegate
	/// <summary> 完了時のデリゲート </summary>
	public delegate void CompleteDelegate();
	#endregion

	#region privateフィールド

	/// <summary> ボーナスはあったか </summary>
	private bool _hasExpBonus;

	private int _gotExpIncludeBonus;

	private CompleteDelegate _onComplete;

	#endregion
}

/*
 * Adds to the base note a gauge of points left to the next reward: Setup sets the gauge range, and
 * the centre move then tweens gaugeAmount from its start to its end value. The gaugeAmount setter
 * redraws both the number and the bar on every tween step. MotionBeforeComplete kills both the
 * move tween and the gauge tween and jumps to the end value.
 */
using Holoville.HOTween;
using System.Collections;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// 次のアイテム表示用マス目
/// </summary>
public class MiniGameResultItemPostitNext : MiniGameResultItemPostit
{
	/// <summary>
	/// NEXTポイントラベル
	/// </summary>
	[SerializeField]
	private UILabel _nextItemLabel;
	/// <summary>
	/// ゲージスプライト
	/// </summary>
	[SerializeField]
	private UISprite _gaugeSprite;
	/// <summary>
	/// ゲージの親
	/// </summary>
	[SerializeField]
	private Transform _gaugeContainer;

	/// <summary>
	/// ゲージの最大数
	/// </summary>
	private long _gaugeMaxPoint;
	/// <summary>
	/// ゲージの開始地点
	/// </summary>
	private long _gaugeCurrentPoint;
	/// <summary>
	/// トゥイーン
	/// </summary>
	private Tweener _tweener;
	/// <summary>
	/// ゲージの数字
	/// </summary>
	private float _gaugeAmount;


	/// <summary>
	/// ゲージ
	/// </summary>
	public float gaugeAmount
	{
		get { return this._gaugeAmount; }
		set
		{
			// 数字更新
			this._gaugeAmount = value;
			// The number is rounded up, so 0.2 points left shows as 1 until the value reaches 0.
			this._pointNumberImage.SetNumber(Mathf.CeilToInt(this._gaugeAmount));

			// ゲージの長さを更新
			float val = this._gaugeMaxPoint > 0L ? this._gaugeAmount / this._gaugeMaxPoint : 0f;
			// The x scale is 1 minus the ratio left: 300 of 500 gives 0.4, 100 of 500 gives 0.8;
			// with maxPoint 0 the ratio is 0 and the scale is 1.
			this._gaugeSprite.transform.localScale = new Vector3(1f - val, 1f, 1f);
		}
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		this._pointPrefixLabel.text = Localization.instance.Get("minigame_result_item_next_point_prefix");
		this._pointSuffixLabel.text = Localization.instance.Get("minigame_result_item_next_point_suffix");
		this._nextItemLabel.text = Localization.instance.Get("minigame_result_item_next");
	}
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="initPoint">ゲージの開始地点</param>
	/// <param name="currentPoint">ゲージのトータルポイント</param>
	/// <param name="maxPoint">ゲージのゴール地点</param>
	public void Setup(long initPoint, long currentPoint, long maxPoint, ProductEntity product)
	{
		// The base call shows initPoint first; the gaugeAmount assignment below then overwrites
		// the number with the capped start value.
		Setup(initPoint, product);

		this._gaugeMaxPoint = maxPoint;
		this._gaugeCurrentPoint = currentPoint;

		// The start is capped at maxPoint, so initPoint 700 with maxPoint 500 starts the gauge at
		// 500.
		this.gaugeAmount = initPoint < this._gaugeMaxPoint ? initPoint : this._gaugeMaxPoint;
	}
	/// <summary>
	/// マス目を画面中央へ移動してゲージを進める処理
	/// </summary>
	/// <returns>コルーチン</returns>
	public override IEnumerator CoMotionBefore()
	{
		yield return StartCoroutine(base.CoMotionBefore());
		// Runs only after the centre move ends. HOTween sets gaugeAmount by name, so renaming that
		// property breaks the gauge.
		this._tweener = HOTween.To(this, 0.3f, new TweenParms().Prop("gaugeAmount", this._gaugeCurrentPoint).Ease(EaseType.Linear));
		while (this._tweener != null && !this._tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// マス目を画面中央へ移動してゲージを進める処理の完了
	/// </summary>
	public override void MotionBeforeComplete()
	{
		base.MotionBeforeComplete();

		// トゥイーンKill
		if (this._tweener != null)
		{
			this._tweener.Kill();
			this._tweener = null;
		}

		// Jumps to the end value, redrawing number and bar through the setter.
		this.gaugeAmount = this._gaugeCurrentPoint;
	}
	/// <summary>
	/// プーリングから出すときの初期化
	/// </summary>
	public override void Format()
	{
		// トゥイーン
		this._tweener = null;

		base.Format();
	}
}

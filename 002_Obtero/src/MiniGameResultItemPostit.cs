/*
 * Shows one reward note: a point number, an item icon with name or a count-stop label, and two
 * tweened moves, one to the screen centre at defaultScale and one back onto its parent slot at
 * local zero and scale one. Each move coroutine waits on its Tweener, and the matching ...Complete
 * method kills that tween and sets the end pose directly, so a skipped move ends where a finished
 * one would. Subclasses override Awake, Setup, the centre move and Format to add their own labels
 * and tweens.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

/// <summary>
/// マス目
/// </summary>
public class MiniGameResultItemPostit : BaseScript
{
	/// <summary>
	/// デフォルトスケール
	/// </summary>
	public static readonly Vector3 defaultScale = new Vector3(1.8f, 1.8f, 1f);

	/// <summary>
	/// ポイント数画像
	/// </summary>
	[SerializeField]
	protected NumberImage _pointNumberImage;
	/// <summary>
	/// ポイントPrefixラベル
	/// </summary>
	[SerializeField]
	protected UILabel _pointPrefixLabel;
	/// <summary>
	/// ポイントSuffixラベル
	/// </summary>
	[SerializeField]
	protected UILabel _pointSuffixLabel;
	/// <summary>
	/// アイテムアイコン
	/// </summary>
	[SerializeField]
	protected ItemIcon _itemIcon;
	/// <summary>
	/// アイテム名ラベル
	/// </summary>
	[SerializeField]
	private UILabel _itemNameLabel;
	/// <summary>
	/// カウントストップラベル
	/// </summary>
	[SerializeField]
	private UILabel _countStopLabel;
	/// <summary>
	/// アイテムアイコンの親
	/// </summary>
	[SerializeField]
	private GameObject _content;
	/// <summary>
	/// 光のエフェクト
	/// </summary>
	[SerializeField]
	private GameObject _lightRadiation;

	/// <summary>
	/// 報酬画面の中心位置
	/// </summary>
	[System.NonSerialized]
	public Vector3 centerPosition;
	/// <summary>
	/// 親から生成されたときのアイテムアイコンのスケール
	/// </summary>
	private Vector3 _defaultIconScale;

	/// <summary>
	/// トゥイーン
	/// </summary>
	private Tweener _tweener;


	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// The icon's prefab scale is kept so Complete can put it back.
		this._defaultIconScale = this._itemIcon.transform.localScale;
	}
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="point">ポイント</param>
	/// <param name="product">アイテム</param>
	public virtual void Setup(long point, ProductEntity product)
	{
		this._pointNumberImage.SetNumber(point);
		this._itemIcon.SetData(product);

		// With a product the icon content is shown; without one the count-stop label is shown
		// instead. Each of these fields may be left empty on a prefab.
		if (this._content != null)
		{
			this._content.SetActive(product != null);
		}

		if (this._countStopLabel != null)
		{
			this._countStopLabel.text = Localization.instance.Get("minigame_result_item_countstop");
			this._countStopLabel.gameObject.SetActive(product == null);
		}

		if (this._itemNameLabel != null && product != null)
		{
			this._itemNameLabel.text = product.GetProductName();
		}
	}
	/// <summary>
	/// マス目を画面中央へ移動するアニメーションのコルーチン
	/// </summary>	
	/// <returns>コルーチン</returns>
	public virtual IEnumerator CoMotionBefore()
	{
		Singleton<SoundManager>.Instance.PlaySE(SeId.PracticeGetCollection, 0);
		// HOTween finds the members by the names position and localScale, so these strings must
		// match Transform's property names.
		this._tweener = HOTween.To(this.transform, 0.3f, new TweenParms().Prop("position", this.centerPosition).Prop("localScale", MiniGameResultItemPostit.defaultScale).Ease(EaseType.EaseOutBack));
		// The loop also ends once the tween reference is cleared, as the Complete methods and
		// Format do.
		while (this._tweener != null && !this._tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// マス目を画面中央へ移動する処理の完了
	/// </summary>
	public virtual void MotionBeforeComplete()
	{
		StopAllCoroutines();

		// トゥイーンKill
		if (this._tweener != null)
		{
			this._tweener.Kill();
			this._tweener = null;
		}

		// Sets the same pose the tween would reach, so skipping changes only timing.
		this.transform.position = this.centerPosition;
		this.transform.localScale = MiniGameResultItemPostit.defaultScale;
	}
	/// <summary>
	/// マス目を親にくっつける処理
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator CoMotionAfter()
	{
		// Returns the note to its slot: local zero at scale one within its parent.
		this._tweener = HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
		while (this._tweener != null && !this._tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// マス目を親にくっつける処理の完了
	/// </summary>
	public void MotionAfterComplete()
	{
		StopAllCoroutines();

		// トゥイーンKill
		if (this._tweener != null)
		{
			this._tweener.Kill();
			this._tweener = null;
		}

		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
	}
	/// <summary>
	/// アイテム獲得アニメーション開始
	/// </summary>
	public void PlayGetItemAnimation()
	{
		if (this._lightRadiation != null)
		{
			this._lightRadiation.SetActive(true);
		}

		// The icon's Animation component may be absent; then only the light effect starts.
		if (this._itemIcon.GetComponent<Animation>() != null)
		{
			this._itemIcon.GetComponent<Animation>().Play();
		}
	}
	/// <summary>
	/// アイテム獲得アニメーション停止
	/// </summary>
	public void StopGetItemAnimation()
	{
		if (this._lightRadiation != null)
		{
			this._lightRadiation.SetActive(false);
		}
	}
	/// <summary>
	/// 完了
	/// </summary>
	public virtual void Complete()
	{
		// Snaps to the slot pose, then stops the icon animation and restores the icon scale saved
		// in Awake.
		MotionAfterComplete();
		if (this._itemIcon.GetComponent<Animation>() != null)
		{
			this._itemIcon.GetComponent<Animation>().Stop();
		}

		this._itemIcon.transform.localScale = this._defaultIconScale;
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

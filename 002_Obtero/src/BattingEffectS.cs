/*
 * Plays the return-hit effect: PlayEffect hides the hit effect, circle and spark, then the
 * coroutine waits one frame, shows the hit effect, waits 0.08 seconds, shows circle and spark and
 * fires the stored callback. Depth goes to the circle and spark BattingEffectObject entries,
 * either through the depth setter or, in the editor, by ticking setDepthNow.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]// 編集中にプレビューできるようにしています。
public class BattingEffectS : BaseGameAnimation
{
	/// <summary>
	/// スパーク
	/// </summary>
	[SerializeField]
	private GameObject _spark;

	/// <summary>
	/// ヒットエフェクト
	/// </summary>
	[SerializeField]
	private GameObject _hitEffect;

	[SerializeField]
	private int _depth;

	/// <summary>
	/// サークル
	/// </summary>
	[SerializeField]
	private GameObject _circle;

	/// <summary>
	/// Inspector trigger: Update applies depth once and clears the flag; with ExecuteInEditMode
	/// this also works while editing.
	/// </summary>
	[SerializeField]
	private bool setDepthNow; // 即時にdepthを更新する
	public BattingEffectObject[] sparks;
	public BattingEffectObject circle;
	public int depth
	{
		set
		{
			_depth = value;
			UpdateDepth();
		}
	}

	private void Update()
	{
		if (setDepthNow)
		{
			UpdateDepth();
			setDepthNow = false;
		}
	}

	public void UpdateDepth()
	{
		circle.depth = _depth;
		foreach (var spark in sparks)
		{
			spark.depth = _depth;
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Play(params object[] args)
	{
		// Clears any callback from an earlier call so this play completes without notifying
		// anyone; unlike the other overload, base.Play is not called.
		_callback = null;
		PlayEffect();
	}

	private OnBaseGameAnimationComplete _callback;
	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="callback"></param>
	/// <param name="args"></param>
	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);

		// コールバックをセット
		_callback = callback;

		PlayEffect();
	}

	private void PlayEffect()
	{
		// 最初非表示
		_spark.SetActive(false);
		_circle.SetActive(false);
		_hitEffect.SetActive(false);

		// 始動
		StartCoroutine(CoPlayAnimation());
	}

	/// <summary>
	/// 打ち返し
	/// </summary>
	/// <returns></returns>
	public IEnumerator CoPlayAnimation()
	{
		yield return 0;

		// ヒットエフェクト
		_hitEffect.SetActive(true);
		yield return new WaitForSeconds(0.08f);

		// 波紋
		_circle.SetActive(true);

		// スパーク
		_spark.SetActive(true);

		// コールバックで終了を通知
		if (_callback != null) _callback();
	}
}

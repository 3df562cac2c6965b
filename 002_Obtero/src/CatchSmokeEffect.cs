/*
 * Plays the catch effect: Play hides the catch effect and the smoke, stores the callback and
 * starts a coroutine that shows the catch effect after 0.13 seconds, the smoke 0.12 seconds later
 * (0.25 in all), then fires the callback. Depth is pushed to catcheffect and every smoke entry by
 * the setter or, in the editor, by ticking setDepthNow.
 */
using UnityEngine;
using System.Collections;

public class CatchSmokeEffect : BaseGameAnimation
{
	/// <summary>
	/// キャッチエフェクト
	/// </summary>
	[SerializeField]
	private GameObject _catcheffect;

	/// <summary>
	/// キャッチ判定の煙
	/// </summary>
	[SerializeField]
	private GameObject _smokeAll;
	public CatchSmokeEffectObject[] smoke;
	public CatchSmokeEffectObject catcheffect;

	/// <summary>
	/// 表示順
	/// </summary>
	[SerializeField]
	private int _depth;

	/// <summary>
	/// 更新トリガー
	/// </summary>
	[SerializeField]
	private bool setDepthNow;

	/// <summary>
	/// 表示順
	/// </summary>
	public int depth
	{
		set
		{
			_depth = value;
			catcheffect.depth = value;
			foreach (var effect in smoke)
			{
				effect.depth = value;
			}
		}
	}

	private void Update()
	{
		if (setDepthNow)
		{
			// Goes through the setter so the stored value reaches every child object, then clears
			// the trigger.
			depth = _depth;
			setDepthNow = false;
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Awake()
	{
		base.Awake();
	}

	private OnBaseGameAnimationComplete _callback = null;
	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);

		// 最初非表示
		_catcheffect.SetActive(false);
		_smokeAll.SetActive(false);

		// コールバックをセット
		_callback = callback;

		// 始動
		StartCoroutine(CoPlayAnimation());
	}

	/// <summary>
	/// キャッチ演出
	/// </summary>
	/// <returns></returns>
	public IEnumerator CoPlayAnimation()
	{
		yield return new WaitForSeconds(0.13f);
		_catcheffect.SetActive(true);

		yield return new WaitForSeconds(0.12f);
		_smokeAll.SetActive(true);

		// コールバックで終了を通知
		if (_callback != null) _callback();
	}
}

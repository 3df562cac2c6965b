/*
 * Shows the inning-change banner. SetUp writes args[0] into the inning name label, and Play runs
 * the base class coroutine for the "GameNextAnimation" clip with the completion callback.
 */
using UnityEngine;

/// <summary>
/// イニング変更時の演出
/// </summary>
public class GameNextAnimaton : SpeedScaleAnimation
{
	[SerializeField]
	private UILabel _inningName;

	// システム動画終了後に呼ばれるコールバック
	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	public override void SetUp(params object[] args)
	{
		base.SetUp(args);

		// args[0] must be a string. Another type throws on the cast, and empty args throws on the
		// index.
		string inningName = (string)args[0];

		_inningName.text = inningName;
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "GameNextAnimation"));
	}
}

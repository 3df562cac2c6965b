/*
 * Flashes the mini-game exclamation mark: Play starts a coroutine that shows the motion object,
 * shakes it by 40 for 0.1 s, and hides it again 0.4 s later.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

/// <summary>
/// ミニゲーム中の！
/// </summary>
public class MiniGameExclamation : BaseScript
{
	[SerializeField]
	private MotionObject _motionObject;

	/// <summary>
	/// ！の表示開始.
	/// </summary>
	public void Play()
	{
		StartCoroutine(CoPlay());
	}

	/// <summary>
	/// ！の表示開始
	/// </summary>
	private IEnumerator CoPlay()
	{
		_motionObject.gameObject.SetActive(true);
		_motionObject.Setup();
		_motionObject.Shake(40f, null, 0.1f);
		// 0.4秒待ちます
		// 待機後に非表示
		yield return new WaitForSeconds(0.4f);
		_motionObject.gameObject.SetActive(false);
	}
}

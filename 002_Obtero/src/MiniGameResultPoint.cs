using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using System.Collections;

/// <summary>
/// ミニゲーム結果画面 トータルポイント足し算部分
/// </summary>
public class MiniGameResultPoint : BaseScript
{
	/// <summary>
	/// ミニゲーム用ポイント演出
	/// </summary>
	[SerializeField]
	private MiniGamePointObject _point;

	/// <summary>
	/// 最終結果
	/// </summary>
	private long _current;
	/// <summary>
	/// 演出中か
	/// </summary>
	private bool _isPlaying;

	/// <summary>
	/// 演出中か
	/// </summary>
	public bool isPlaying
	{
		get { return this._isPlaying; }
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="past">早送りなし時の値</param>
	/// <param name="current">最終的な値</param>
	public void Setup(long past, long current)
	{
		this._current = current;
		this._point.currentPoint = past;
	}
	/// <summary>
	/// 静止状態でセットアップ
	/// </summary>
	/// <param name="number">セットする値</param>
	/// <param name="numberColor">数字の色</param>
	public void SetupStatic(long number, Color? numberColor)
	{
		this._current = number;
		this._point.SetupStatic(number, numberColor);
	}
	/// <summary>
	/// 演出再生
	/// </summary>
	/// <param name="time">演出時間</param>
	public void Play(float time)
	{
		this._isPlaying = true;
		this._point.SetNumber(this._current, time, null);
		// Started by name so PlayComplete can stop it with StopCoroutine by the same string.
		StartCoroutine("CoPlay");
	}
	/// <summary>
	/// 演出再生
	/// </summary>
	private IEnumerator CoPlay()
	{
		float pitch = SeId.GaugeUp.GetMinPitch();
		float pitchMax = SeId.GaugeUp.GetMaxPitch();
		float pitchUp = SeId.GaugeUp.GetUpPitch();
		while (!this._point.isComplete)
		{
			Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);
			// The pitch climbs by pitchUp every 0.02s and stops once it reaches pitchMax, so long
			// counts hold at the top pitch.
			if (pitch < pitchMax)
			{
				pitch += pitchUp;
			}
			yield return new WaitForSeconds(0.02f);
		}
		PlayComplete(0);
	}
	/// <summary>
	/// 即終了
	/// </summary>
	public void PlayComplete(int num)
	{
		this._isPlaying = false;
		StopCoroutine("CoPlay");
		// Starts a count to the final value and then completes it at once.
		this._point.SetNumber(this._current, 0.6f, null);
		this._point.Complete();
		// num lets the caller leave the stored value offset from the displayed total; CoPlay
		// passes 0.
		this._point.currentPoint = this._current + num;
	}
}

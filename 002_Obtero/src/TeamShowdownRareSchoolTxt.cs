/*
 * Plays the entry caption: Setup restores the text to scale 1, visible, with its particle effect
 * hidden. Play activates the object and runs CoPlay, whose Coroutine ends 0.5s later. Execute
 * drops the text from 8x to 1x over 0.3s, then shakes it, shows the particles and plays a sound.
 * The tween runs on its own, so stopping CoPlay does not stop it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// チーム対抗戦登場演出で表示する文字のコンポーネント
/// </summary>
public class TeamShowdownRareSchoolTxt : MonoBehaviour
{
	#region SerializeField

	/// <summary> 登場演出の文字 </summary>
	[SerializeField]
	private MotionObject _schoolTxt;

	/// <summary> 登場演出の文字のエフェクト </summary>
	[SerializeField]
	private ParticleSystem _schoolTxtEffect;

	#endregion

	#region privateフィールド

	/// <summary>
	/// 演出コルーチン
	/// </summary>
	private IEnumerator _coPlay;

	#endregion

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup()
	{
		_schoolTxt.gameObject.SetActive(false);
		_schoolTxt.transform.localScale = Vector3.one;
		_schoolTxt.gameObject.SetActive(true);
		_schoolTxtEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// 演出を開始
	/// </summary>
	public Coroutine Play()
	{
		gameObject.SetActive(true);

		if (_coPlay != null) StopCoroutine(_coPlay);

		_coPlay = CoPlay();
		return StartCoroutine(_coPlay);
	}

	/// <summary>
	/// 演出のコルーチン
	/// </summary>
	private IEnumerator CoPlay()
	{
		Execute(_schoolTxt, _schoolTxtEffect);

		// The 0.3s landing tween finishes inside this wait, so yielding on Play covers the impact.
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// 表示する文章ごとの表示処理（どっしん＋シェイク）
	/// </summary>
	private static void Execute(MotionObject motion, ParticleSystem particle)
	{
		// Overrides the scale Setup restored, so each Play starts from 8x.
		motion.transform.localScale = new Vector3(8.0f, 8.0f, 1.0f);
		HOTween.To(motion.transform, 0.3f,
			new TweenParms()
				.Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseInCubic)
				.OnComplete(delegate
				{
					motion.Setup();
					motion.Shake(20.0f, null, 0.1f);
					particle.gameObject.SetActive(true);

					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BlastOff);
				})
		);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

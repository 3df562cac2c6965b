/*
 * Plays the teamwork-time caption. Setup parks each text at its corner from _txtPositions at 5x
 * scale, hidden. Show runs CoShow, which drops each text to the centre 0.3s apart with a shake,
 * waits 1s, shakes the camera, fires the burst and then the show callback. Hide then tweens each
 * text back to its corner with a rotation and deactivates the object 1s later through Invoke. The
 * hide callback fires only from Format, and each text takes its corner and rotation by index, so
 * _txts may hold at most four entries.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// チーム対抗戦チームワークタイム演出
/// </summary>
public class TeamShowdownTeamworkTimeTxt : Beltelio.Scene.BaseScript
{
	#region SerializeField　

	/// <summary> 文字のトランスフォーム </summary>
	[SerializeField]
	private Transform[] _txts;

	/// <summary> エフェクト </summary>
	[SerializeField]
	private BurstEffect _burst;
	#endregion

	#region privateフィールド

	/// <summary>
	/// 表示コルーチン
	/// </summary>
	private IEnumerator _coShow;

	private CompleteDelegate _onShowComplete;
	private CompleteDelegate _onHideComplete;

	/// <summary>
	/// Corner starts and returns per text index: top-left, top-right, bottom-left, bottom-right in
	/// local space.
	/// </summary>
	private static Vector3[] _txtPositions = new Vector3[] { new Vector3(-700.0f, 700.0f, 0.0f), new Vector3(700.0f, 700.0f, 0.0f), new Vector3(-700.0f, -700.0f, 0.0f), new Vector3(700.0f, -700.0f, 0.0f) };
	/// <summary>
	/// Rotations applied only on the way out; Setup resets rotation to zero.
	/// </summary>
	private static Vector3[] _txtRotations = new Vector3[] { new Vector3(0.0f, 0.0f, 83.0f), new Vector3(0.0f, 0.0f, -83.0f), new Vector3(0.0f, 0.0f, 133.0f), new Vector3(0.0f, 0.0f, 5.0f) };

	#endregion

	/// <summary>
	/// 初期化して，初期状態に戻す
	/// </summary>
	public void Setup()
	{
		// オブジェクトを初期化して非表示に
		for (var i = 0; i < _txts.Length; i++)
		{
			var txt = _txts[i];

			txt.gameObject.SetActive(false);
			txt.localScale = new Vector3(5.0f, 5.0f, 1.0f);
			txt.localPosition = _txtPositions[i];
			txt.localRotation = Quaternion.Euler(Vector3.zero);
		}
		_burst.gameObject.SetActive(false);
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public void Show(CompleteDelegate onShowComplete = null, CompleteDelegate onHideComplete = null)
	{
		_onShowComplete = onShowComplete;
		_onHideComplete = onHideComplete;

		if (_coShow != null) StopCoroutine(_coShow);

		_coShow = CoShow();
		StartCoroutine(_coShow);
	}

	/// <summary>
	/// 表示コルーチン
	/// </summary>
	private IEnumerator CoShow()
	{
		// With four texts the drops start at 0, 0.3, 0.6 and 0.9s, the loop ends at 1.2s and the
		// burst fires at 2.2s.
		for (var i = 0; i < _txts.Length; i++)
		{
			ShowTxt(_txts[i]);

			yield return new WaitForSeconds(0.3f);
		}

		yield return new WaitForSeconds(1.0f);

		// カメラシェイク
		Beltelio.Singleton<CameraManager>.Instance.Shake(40.0f, null, 0.1f);

		_burst.gameObject.SetActive(true);
		_burst.Play();

		if (_onShowComplete != null)
		{
			_onShowComplete();
			_onShowComplete = null;
		}

		Hide(); // 画面から居なくする
	}

	/// <summary>
	/// 表示する文章ごとの表示処理（どっしん＋シェイク）
	/// </summary>
	private void ShowTxt(Transform t)
	{
		t.gameObject.SetActive(true);
		HOTween.To(t, 0.2f,
			new TweenParms()
				.Prop("localScale", Vector3.one)
				.Prop("localPosition", Vector3.zero)
				.Ease(EaseType.EaseInCubic)
				.OnComplete(delegate
				{
					// Each text needs a MotionObject, fetched at landing time.
					var motion = t.gameObject.GetComponent<MotionObject>();
					motion.Setup();
					motion.Shake(20.0f, null, 0.1f);

					// カメラシェイク＋SE
					Beltelio.Singleton<CameraManager>.Instance.Shake(40.0f, null, 0.1f);
					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BossDamage);
				})
		);
	}

	private void Hide()
	{
		// 位置を戻して非表示化
		for (var i = 0; i < _txts.Length; i++)
		{
			HideTxt(_txts[i], _txtPositions[i], _txtRotations[i]);
		}

		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Explosion);

		// Cancelling first means a second Hide within the second restarts the 1s delay instead of
		// letting an older pending call fire.
		CancelInvoke("DisableGameObject");
		Invoke("DisableGameObject", 1.0f);
	}

	/// <summary>
	/// 非表示にして、もとの場所に戻す
	/// </summary>
	/// <param name="t"></param>
	private void HideTxt(Transform t, Vector3 targetPositioin, Vector3 targetRotation)
	{
		// The 0.2s return finishes well before the 1s deactivation.
		HOTween.To(t, 0.2f,
			new TweenParms()
				.Prop("localScale", new Vector3(5.0f, 5.0f, 1.0f))
				.Prop("localPosition", targetPositioin)
				.Prop("localRotation", Quaternion.Euler(targetRotation))
				.Ease(EaseType.EaseInCubic)
				.OnComplete(delegate
				{
					// ゲームオブジェクトを非表示にする
					t.gameObject.SetActive(false);
				})
		);
	}

	/// <summary>
	/// Hide()から呼び出すためだけのMethod
	/// </summary>
	private void DisableGameObject()
	{
		gameObject.SetActive(false);
	}

	public override void Format()
	{
		base.Format();
		// Runs the hide callback before every field is cleared.
		if (_onHideComplete != null) _onHideComplete();
		// Nulled so the next Show does not stop a stale iterator.
		_coShow = null;
		_onShowComplete = null;
		_onHideComplete = null;
	}

	#region Delegate

	/// <summary>
	/// 完了したときのデリゲート型
	/// </summary>
	public delegate void CompleteDelegate();
	#endregion
}

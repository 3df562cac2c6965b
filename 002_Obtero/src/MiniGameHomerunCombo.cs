/*
 * Animates the home-run distance readout: the value tweens up from zero over one second. When the
 * hit is a new record, or an Excellent within 0.3 of the stored maximum, the last 1.0 is instead
 * counted up in 0.1 steps that each take longer than the one before. HOTween drives the
 * currentDistance property, and every set redraws the number with one decimal. After a camera
 * shake the optional callback runs.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
///     MiniGameBattingCombo の Homerun 用
/// </summary>
public class MiniGameHomerunCombo : MonoBehaviour {
    /* ------------------------------------------------------------
        Public
    ------------------------------------------------------------ */
    /// <summary>
    ///     演出終了時にコールされるデリゲート
    /// </summary>
    public delegate void OnComplete();

	/* ------------------------------------------------------------
        Private
    ------------------------------------------------------------ */

	#region フィールド

	// 飛距離表示用のUIのコントローラー
	[SerializeField]
	private NumberImage _numberImage;

	// 飛距離表示UIのコンテナ
	[SerializeField]
	private GameObject _container;

	// 表示させる飛距離
	private float _currentDistance;

	#endregion

	#region 定数

	// カウントアップ開始
	private const float COUNT_UP_DIFF = 0.3f;

	#endregion

	/* ------------------------------------------------------------
        Property
    ------------------------------------------------------------ */

	public float currentDistance
	{
		get { return _currentDistance; }
		set
		{
			_currentDistance = value;
			_numberImage.SetNumber(_currentDistance, "{0:0.0}");
		}
	}

	public void Play(float distance, bool isNewRecord, MiniGameCutin.ResultType resultType, OnComplete callback = null)
	{
		StartCoroutine(CoPlay(distance, isNewRecord, resultType, callback));
	}

	private IEnumerator CoPlay(float distance, bool isNewRecord, MiniGameCutin.ResultType resultType, OnComplete callback)
	{
		// 数字を増やす演出
		currentDistance = 0f;
		float endDis = distance;
		int countUpNum = 0;

		// 最高記録との差が一定未満なら
		PracticeState state =PracticeDerbyServiceGenerated.New().GetState(); 
		float maxDis = state.derbyInfo.homerunMaxDistance;
		float disDiffToMax = maxDis - distance;
		// Example: a maximum of 125.5 and an Excellent distance of 125.3 differ by 0.2, so the
		// count-up runs. A distance above the maximum makes the difference negative, which also
		// qualifies when the result is Excellent.
		bool showCountUp = isNewRecord || (disDiffToMax < COUNT_UP_DIFF && resultType == MiniGameCutin.ResultType.Excellent);
		if (showCountUp)
		{
			float countdownedDis = 1f;
			endDis = distance - countdownedDis;
			// countUpNum is 10: the first tween stops 1.0 short of the distance, and ten steps of
			// 0.1 cover the rest.
			countUpNum = (int)(countdownedDis * 10);
		}

		bool isPlaying = true;
		HOTween.To(this, 1f, new TweenParms().Prop("currentDistance", endDis).Ease(EaseType.Linear).OnComplete(() => { isPlaying = false; }));

		while (isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		// 最高記録を出したらカウントアップ
		if (showCountUp)
		{
			float timeSpan = 0.025f;
			float addTimeSpan = 0.025f;
			float addTimeSpanRate = 0.025f;
			for (int i = 0; i < countUpNum; ++i)
			{
				isPlaying = true;
				endDis += 0.1f;
				HOTween.To(this, timeSpan, new TweenParms().Prop("currentDistance", endDis).Ease(EaseType.Linear).OnComplete(() => { isPlaying = false; }));
				while (isPlaying)
				{
					yield return new WaitForEndOfFrame();
				}

				// Step durations grow as 0.025, 0.05, 0.075625, 0.101875 and so on; each adds
				// 0.025 plus 0.000625 times the step index.
				timeSpan += addTimeSpan + (addTimeSpan * addTimeSpanRate) * i;
			}
			
			yield return new WaitForSeconds(COUNT_UP_DIFF);
		}

		// 文字が揺れる演出
		CameraManager.Instance.Shake(20, null, 0.1f);

		if (callback != null)
		{
			callback();
		}
	}
}

/*
 * Back-panel status for the home-run contest: a point counter plus two MiniGameHomerunInfo
 * displays for the home-run total and the best distance. Setup seeds all three from the practice
 * service state. Later changes go through the info displays' pop animations or, for points, a
 * HOTween tween on currentPoint, whose setter redraws the number on every step.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
///     ホームランコンテスト背面にあるステータス
/// </summary>
public class MiniGameHomerunStatus : BaseScript {

	public delegate void OnCompleteDelegate();

	[SerializeField]
	private MiniGameHomerunInfo _homerunCount;

	[SerializeField]
	private MiniGameHomerunInfo _homerunDistance;

	[SerializeField]
	private NumberImage _pointNumberImage;

	[SerializeField]
	public MotionObject _motion;

	#region フィールド

	// トゥイーン
	private Tweener _tweener;

	// 現在のポイント
	private int _currentPoint;

	#endregion

    /* ------------------------------------------------------------
		Property
	------------------------------------------------------------ */

	public int currentPoint
	{
		set
		{
			_currentPoint = value;
            _pointNumberImage.SetNumber(_currentPoint);
		}
		get { return _currentPoint; }
	}

    /* ------------------------------------------------------------
		Public Method
	------------------------------------------------------------ */

	public void Setup()
	{
		var state =PracticeServiceGenerated.New().GetState(); 
		var info = state.derbyInfo;

		currentPoint = state.miniGame.actionPoint;

		_homerunCount.Setup(info.homerunSumCount);
		_homerunDistance.Setup(info.homerunMaxDistance);
	}

	public override void Format()
	{
		base.Format();

		_tweener = null;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetHomerunCount(float homerunCount)
	{
		_homerunCount.SetNumber(homerunCount);
	}

	public Vector3 GetHomerunCountPos()
	{
		return _homerunCount.GetNumberPos();
	}

	public void SetHomerunDistance(float distance)
	{
		_homerunDistance.SetNumber(distance);
	}

	/// <summary>
	/// スコアを任意の数に設定する
	/// </summary>
	/// <param name="point">セットしたい数</param>
	public void SetScore(int point)
	{
		// currentPoint is an int, so the counter moves through whole numbers between the old and
		// new score.
		HOTween.To(this, 0.3f, new TweenParms().Prop("currentPoint", point));
	}

	/// <summary>
	/// スコアを増やす
	/// </summary>
	/// <param name="addPoint">加算ポイント</param>
	public void Add(int addPoint, float time = 0.4f, OnCompleteDelegate callback = null)
	{
		// Killing the previous tween keeps only one add running at a time. The previous count is
		// finished first, so the next target starts from its final value.
		if (_tweener != null)
		{
			if (!_tweener.isComplete)
			{
				_tweener.Complete();
			}
			_tweener.Kill();
		}

		// The tween lasts 0.3 s and targets the current value plus addPoint. Example: with an
		// earlier add to 130 still running, that add is snapped to 130 first, so a new add of 20
		// ends at 150.
		_tweener = HOTween.To(this, 0.3f, new TweenParms().Prop("currentPoint", currentPoint + addPoint).OnComplete(() =>
		{
			if (callback != null)
			{
				callback();
			}
		}));
	}
}

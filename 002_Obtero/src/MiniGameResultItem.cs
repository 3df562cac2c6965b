using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マス目演出Item
/// </summary>
public class MiniGameResultItem : BaseScript
{
	/// <summary>
	/// アニメーションコントローラ
	/// </summary>
	[SerializeField]
	private MiniGameResultItemAnimationController _animationController;
	/// <summary>
	/// シールド
	/// </summary>
	[SerializeField]
	private ColorObject _shield;

	/// <summary>
	/// 画面中央位置
	/// </summary>
	[NonSerialized]
	public Vector3 centerPosition;
	/// <summary>
	/// NEXT用の報酬情報
	/// </summary>
	private MiniGameResultController.GotItemParam _nextItemParam;
	/// <summary>
	/// GET用の報酬情報リスト
	/// </summary>
	private List<MiniGameResultController.GotItemParam> _getItemParams;

	/// <summary>
	/// NEXT用情報をセットしたか
	/// </summary>
	private bool _isSetNext;
	/// <summary>
	/// GET用情報をセットしたか
	/// </summary>
	private bool _isSetGet;

	/// <summary>
	/// 再生中か
	/// </summary>
	private bool _isPlaying;


	/// <summary>
	/// 再生中か
	/// </summary>
	public bool isPlaying
	{
		get { return _isPlaying; }
	}


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="nextParam">NEXT用報酬情報</param>
	/// <param name="getParamList">GET用報酬情報リスト</param>
	public void Setup(MiniGameResultController.GotItemParam nextParam, List<MiniGameResultController.GotItemParam> getParamList)
	{
		// The prefab held its shield and its animation, as the prefab file built it.
		_shield = MiniGameController.Own<ColorObject>(_shield, transform);
		_animationController = MiniGameController.Own<MiniGameResultItemAnimationController>(_animationController, transform);
		// シールド初期化
		this._shield.alpha = 0f;
		this._shield.gameObject.SetActive(false);

		// NEXT用報酬情報
		this._nextItemParam = nextParam;
		// A null nextParam means no further reward; Play then skips the NEXT step and PlayComplete
		// shows the count stop notice instead.
		this._isSetNext = this._nextItemParam != null;

		// GET用報酬情報
		this._getItemParams = getParamList;
		// An empty list counts the same as null, so CoGet is never entered with zero entries.
		this._isSetGet = this._getItemParams != null && this._getItemParams.Count > 0;

		// アニメーション初期化
		this._animationController.Setup(this._nextItemParam, this._getItemParams, this.centerPosition);
		// With neither GET nor NEXT data nothing will play, so the count stop card is shown at
		// rest straight away.
		if (!this._isSetGet && !this._isSetNext)
		{
			this._animationController.CountStop();
		}
	}
	/// <summary>
	/// 再生
	/// </summary>
	/// <returns>再生コルーチン</returns>
	public Coroutine Play()
	{
		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		// Activate first because StartCoroutine fails on an inactive GameObject.
		return StartCoroutine(CoPlay());
	}
	/// <summary>
	/// 再生コルーチン
	/// </summary>
	/// <returns>再生コルーチン</returns>
	private IEnumerator CoPlay()
	{
		// Stays true until the last step and the shield fade have started; PlayComplete stops this
		// coroutine and clears the flag itself after a forced finish.
		this._isPlaying = true;

		// 報酬情報があれば
		if (this._isSetGet || this._isSetNext)
		{
			// シールド初期化
			this._shield.transform.position = this.centerPosition;
			this._shield.gameObject.SetActive(true);
			this._shield.ChangeAlpha(1f, 0.3f, null, Holoville.HOTween.EaseType.Linear);
		}

		// GETもNEXTもあれば
		if (this._isSetGet && this._isSetNext)
		{
			yield return StartCoroutine(CoGet());
			yield return StartCoroutine(CoNext());
		}
		// NEXTのみ
		else if (this._isSetNext)
		{
			yield return StartCoroutine(CoNext());
		}
		// GETのみ
		else if (this._isSetGet)
		{
			yield return StartCoroutine(CoGet());
			// With GET but no NEXT, the sequence ends on the count stop card rather than a next
			// reward.
			yield return StartCoroutine(CoCountStop());
		}

		// 報酬情報があれば
		if (this._isSetGet || this._isSetNext)
		{
			HideShield(0.3f);
		}

		this._isPlaying = false;
	}
	/// <summary>
	/// アイテム獲得演出コルーチン
	/// </summary>
	/// <returns>アイテム獲得演出コルーチン</returns>
	private IEnumerator CoGet()
	{
		// One card per product: a list of 2 params with 3 and 1 products plays 4 GET steps in
		// order.
		for (int i = 0; i < this._getItemParams.Count; i++)
		{
			var param = this._getItemParams[i];
			for (int j = 0; j < param.products.Count; j++)
			{
				// Started without yield and polled through isPlaying, because the controller ends
				// its own coroutines from inside the Complete methods, which would cut off a
				// yielded wait.
				this._animationController.StartCoroutine(this._animationController.CoGetBefore(i, j));
				while (this._animationController.isPlaying)
				{
					yield return new WaitForEndOfFrame();
				}

				yield return new WaitForSeconds(0.5f);

				this._animationController.StartCoroutine(this._animationController.CoGetAfter(i, j));
				while (this._animationController.isPlaying)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}
	}
	/// <summary>
	/// 次の報酬演出コルーチン
	/// </summary>
	/// <returns>次の報酬演出コルーチン</returns>
	private IEnumerator CoNext()
	{
		this._animationController.StartCoroutine(this._animationController.CoNextBefore());
		while (this._animationController.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.5f);

		this._animationController.StartCoroutine(this._animationController.CoNextAfter());
		while (this._animationController.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// カウントストップ演出コルーチン
	/// </summary>
	/// <returns>カウントストップ演出コルーチン</returns>
	private IEnumerator CoCountStop()
	{
		this._animationController.StartCoroutine(this._animationController.CoCountStopBefore());
		while (this._animationController.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.5f);

		this._animationController.StartCoroutine(this._animationController.CoCountStopAfter());
		while (this._animationController.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// シールドを指定時間で消す
	/// </summary>
	/// <param name="time">消える時間</param>
	private void HideShield(float time)
	{
		// すぐに消える
		if (time <= 0f)
		{
			this._shield.gameObject.SetActive(false);
			return;
		}
		this._shield.ChangeAlpha(0f, time, () =>
		{
			this._shield.gameObject.SetActive(false);
		}, Holoville.HOTween.EaseType.Linear);
	}
	/// <summary>
	/// スキップ
	/// </summary>
	public void Skip()
	{
		this._animationController.Skip();
	}
	/// <summary>
	/// 再生完了にする
	/// </summary>
	public void PlayComplete()
	{
		// Stops the step loop before forcing the final layout, so no later step can start and
		// overwrite it.
		StopAllCoroutines();
		// Matches the end state of Play: NEXT data ends on the next reward card, anything else on
		// the count stop card.
		if (this._isSetNext)
		{
			this._animationController.PlayComplete(false);
		}
		else
		{
			this._animationController.PlayComplete(true);
		}

		if (this._shield.gameObject.activeSelf)
		{
			HideShield(0.1f);
		}

		// Clearing both flags keeps a later Play from replaying steps over the finished layout.
		this._isSetGet = false;
		this._isSetNext = false;
		this._isPlaying = false;
	}
}

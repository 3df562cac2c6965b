/*
 * Drives the four notes of one result item through timed steps: a moving GET note and NEXT note
 * that tween to the screen centre and back onto the item, and two paste copies that stay on the
 * item to show the final state. Each public Co...Before or Co...After coroutine sets
 * _animationState before its first yield, and its matching ...Complete method sets None, so
 * isPlaying reads true only while a step runs; the caller polls it between steps. Skip jumps the
 * running step to its Complete method, and PlayComplete stops everything and leaves only the NEXT
 * copy shown. Setup must run before any step, since it loads the state and centre position the
 * steps read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero;
using Obtero.Models.State;
using Obtero.Models.Data;

/// <summary>
/// マス目演出Itemのアニメーションコントローラー
/// </summary>
public class MiniGameResultItemAnimationController : MonoBehaviour
{
	/// <summary>
	/// GET用Prefab
	/// </summary>
	[SerializeField]
	private MiniGameResultItemPostitGet _getPostit;
	/// <summary>
	/// NEXT用Prefab
	/// </summary>
	[SerializeField]
	private MiniGameResultItemPostitNext _nextPostit;
	/// <summary>
	/// GET用Prefab複製用
	/// </summary>
	[SerializeField]
	private MiniGameResultItemPostitGet _getPostitPaste;
	/// <summary>
	/// NEXT用Prefab複製用
	/// </summary>
	[SerializeField]
	private MiniGameResultItemPostitNext _nextPostitPaste;

	/// <summary>
	/// NEXT用GotItemParam
	/// </summary>
	private MiniGameResultController.GotItemParam _nextItemParam;
	/// <summary>
	/// GET用GotItemParamリスト
	/// </summary>
	private List<MiniGameResultController.GotItemParam> _getItemParams;
	/// <summary>
	/// ステート
	/// </summary>
	private MiniGameState _state;

	/// <summary>
	/// 画面中央位置
	/// </summary>
	private Vector3 _centerPosition;

	/// <summary>
	/// アニメーションステート
	/// </summary>
	private State _animationState;


	/// <summary>
	/// 再生中か
	/// </summary>
	public bool isPlaying
	{
		get
		{
			// False both before the first step and after each step ends or is skipped, because
			// every ...Complete method sets None.
			switch (this._animationState)
			{
				case State.NextBefore:
				case State.NextAfter:
				case State.GetBefore:
				case State.GetAfter:
				case State.CountStopBefore:
				case State.CountStopAfter:
					return true;
				default:
					return false;
			}
		}
	}


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="nextItemParam">NEXT用報酬情報</param>
	/// <param name="getItemParams">GET用報酬情報</param>
	public void Setup(MiniGameResultController.GotItemParam nextItemParam, List<MiniGameResultController.GotItemParam> getItemParams, Vector3 centerPosition)
	{
		// The mini-game state is read once here; the steps later take initUserPoint and
		// totalUserPoint from it for the gauge values, so no step can run before Setup.
		this._state = MiniGameHelper.GetMiniGameState();
		this._nextItemParam = nextItemParam;
		this._getItemParams = getItemParams;
		// All four notes start hidden; each step turns on only the ones it needs.
		this._getPostit.gameObject.SetActive(false);
		this._nextPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);
		this._nextPostitPaste.gameObject.SetActive(false);
		this._centerPosition = centerPosition;
		// Only the moving notes get the centre, since only they tween to it; the paste copies are
		// not moved by this class.
		this._nextPostit.centerPosition = centerPosition;
		this._getPostit.centerPosition = centerPosition;
		this._animationState = State.None;
	}

	#region Next Item

	/// <summary>
	/// 次の報酬演出Beforeコルーチン
	/// </summary>
	/// <returns>次の報酬演出Beforコルーチン</returns>
	public IEnumerator CoNextBefore()
	{
		this._animationState = State.NextBefore;
		this._getPostit.gameObject.SetActive(false);
		this._nextPostit.gameObject.SetActive(true);

		// NEXT用報酬情報があれば
		if (this._nextItemParam.firstProduct != null)
		{
			// Gauge values are the points left to the next reward: start = point - initUserPoint,
			// end = point - totalUserPoint, length = point - prevPoint. Example: point 1000,
			// prevPoint 500, initUserPoint 700, totalUserPoint 900 gives 300, 100 and 500, so the
			// gauge runs from 300 left down to 100 left. With a null firstProduct neither note is
			// set up again.
			this._nextPostit.Setup(this._nextItemParam.point - this._state.miniGame.initUserPoint, this._nextItemParam.point - this._state.miniGame.totalUserPoint, this._nextItemParam.point - this._nextItemParam.prevPoint, this._nextItemParam.firstProduct);
			// The copy gets the end value as both start and end, so it shows the finished gauge
			// with no motion of its own.
			this._nextPostitPaste.Setup(this._nextItemParam.point - this._state.miniGame.totalUserPoint, this._nextItemParam.point - this._state.miniGame.totalUserPoint, this._nextItemParam.point - this._nextItemParam.prevPoint, this._nextItemParam.firstProduct);
		}

		// Prefab初期位置セット
		this._nextPostit.transform.position = this._centerPosition;
		// The note is placed 50 units below the centre in its parent's space, so CoMotionBefore
		// visibly rises into the centre.
		this._nextPostit.transform.localPosition += new Vector3(0f, -50f, 0f);
		this._nextPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
		// Started on this controller, so the StopAllCoroutines in NextBeforeComplete also ends
		// this nested motion when Skip cuts it short.
		yield return StartCoroutine(this._nextPostit.CoMotionBefore());
		// Reached at the natural end; Skip calls the same method early, so both paths leave the
		// same pose.
		NextBeforeComplete();
	}
	/// <summary>
	/// 次の報酬演出Before完了
	/// </summary>
	private void NextBeforeComplete()
	{
		this._animationState = State.None;
		// Stops this step and any motion it started here; the note's MotionBeforeComplete then
		// kills its tweens and snaps it to the centre with the gauge at its end value.
		StopAllCoroutines();
		this._nextPostit.MotionBeforeComplete();
	}
	/// <summary>
	/// 次の報酬演出Afterコルーチン
	/// </summary>
	/// <returns>次の報酬演出Afterコルーチン</returns>
	public IEnumerator CoNextAfter()
	{
		this._animationState = State.NextAfter;
		yield return StartCoroutine(this._nextPostit.CoMotionAfter());
		// The copy is turned on a frame before the moving note is hidden, so the slot is never
		// empty in between.
		this._nextPostitPaste.gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();
		this._nextPostit.gameObject.SetActive(false);
		// The GET copy is hidden so that after NEXT only the NEXT copy remains on the item.
		this._getPostitPaste.gameObject.SetActive(false);
		NextAfterComplete();
	}
	/// <summary>
	/// 次の報酬演出After完了
	/// </summary>
	private void NextAfterComplete()
	{
		// Forces the end pose of NextAfter whether the coroutine finished or was skipped: copy
		// shown, moving note and GET copy hidden, and the note snapped to local zero at scale one.
		this._animationState = State.None;
		this._nextPostitPaste.gameObject.SetActive(true);
		this._nextPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);
		StopAllCoroutines();
		this._nextPostit.MotionAfterComplete();
	}
	#endregion

	#region Get Item

	/// <summary>
	/// ゲットアイテム演出Beforeコルーチン
	/// </summary>
	/// <param name="paramIndex">GotItemParamリストの添え字</param>
	/// <param name="productIndex">ProductEntityリストの添え字</param>
	/// <returns>演出コルーチン</returns>
	public IEnumerator CoGetBefore(int paramIndex, int productIndex)
	{
		this._animationState = State.GetBefore;
		// Both indexes must be in range for _getItemParams and its products list;
		// MiniGameResultItem loops over exactly those counts.
		MiniGameResultController.GotItemParam param = this._getItemParams[paramIndex];
		ProductEntity product = param.products[productIndex];

		// 報酬情報があれば
		if (product != null)
		{
			// With a null product both GET notes keep whatever data Setup last gave them.
			this._getPostit.Setup(param.point, product);
			this._getPostitPaste.Setup(param.point, product);
		}

		// 最初の要素であれば
		if (paramIndex == 0 && productIndex == 0)
		{
			// For the very first item the NEXT note first plays its gauge down to 0, showing the
			// reward being reached before the GET note replaces it. Example: point 1000, prevPoint
			// 500, initUserPoint 700 gives a 500-long gauge going from 300 to 0.
			this._nextPostit.Setup(param.point - this._state.miniGame.initUserPoint, 0, param.point - param.prevPoint, product);
			this._nextPostit.transform.position = this._centerPosition;
			this._nextPostit.transform.localPosition += new Vector3(0f, -50f, 0f);
			this._nextPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
			this._nextPostit.gameObject.SetActive(true);
			yield return StartCoroutine(this._nextPostit.CoMotionBefore());

			// After a 0.2 s pause the GET note is shown and, one frame later, the NEXT note
			// hidden, so one note stays on screen throughout.
			yield return new WaitForSeconds(0.2f);
			this._getPostit.gameObject.SetActive(true);

			yield return new WaitForEndOfFrame();
			this._nextPostit.gameObject.SetActive(false);

			// This plays the Animation on the GET note itself, while later items use
			// PlayGetItemAnimation for the light effect and the icon's animation.
			this._getPostit.GetComponent<Animation>().Play();

			// The first GET note starts at the centre where the NEXT note was; later ones start 50
			// units below and rise.
			this._getPostit.transform.position = this._centerPosition;
			this._getPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
		}
		else
		{
			this._getPostit.gameObject.SetActive(true);
			this._getPostit.PlayGetItemAnimation();
			this._getPostit.transform.position = this._centerPosition;
			this._getPostit.transform.localPosition += new Vector3(0f, -50f, 0f);
			this._getPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
		}

		yield return StartCoroutine(this._getPostit.CoMotionBefore());
		GetBeforeComplete();
	}
	/// <summary>
	/// ゲットアイテム演出Before完了
	/// </summary>
	private void GetBeforeComplete()
	{
		this._animationState = State.None;
		// Snaps both notes whichever branch ran; the NEXT note is hidden here, so snapping it only
		// resets its pose and gauge.
		this._nextPostit.gameObject.SetActive(false);
		this._getPostit.gameObject.SetActive(true);
		StopAllCoroutines();
		this._nextPostit.MotionBeforeComplete();
		this._getPostit.MotionBeforeComplete();
	}
	/// <summary>
	/// ゲットアイテム演出Afterコルーチン
	/// </summary>
	/// <param name="paramIndex">GotItemParamリストの添え字</param>
	/// <param name="productIndex">ProductEntityリストの添え字</param>
	/// <returns>ゲットアイテム演出Afterコルーチン</returns>
	public IEnumerator CoGetAfter(int paramIndex, int productIndex)
	{
		this._animationState = State.GetAfter;
		yield return StartCoroutine(this._getPostit.CoMotionAfter());
		// Once the note sits on its slot its light effect is turned off and the copy, already
		// holding the same item, takes its place.
		this._getPostit.StopGetItemAnimation();
		this._getPostitPaste.gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();
		this._getPostit.gameObject.SetActive(false);
		// The state stays GetAfter through this 0.2 s hold, so the caller does not start the next
		// item until it ends.
		yield return new WaitForSeconds(0.2f);
		GetAfterComplete();
	}
	/// <summary>
	/// ゲットアイテム演出After完了
	/// </summary>
	private void GetAfterComplete()
	{
		this._animationState = State.None;
		this._getPostitPaste.gameObject.SetActive(true);
		this._getPostit.gameObject.SetActive(false);
		StopAllCoroutines();
		this._getPostit.MotionAfterComplete();
	}
	#endregion

	#region Count Stop

	/// <summary>
	/// カウントストップ演出Beforeコルーチン
	/// </summary>
	/// <returns>カウントストップ演出Beforeコルーチン</returns>
	public IEnumerator CoCountStopBefore()
	{
		this._animationState = State.CountStopBefore;
		this._getPostit.gameObject.SetActive(false);
		this._nextPostit.gameObject.SetActive(true);
		// Zero values with a null product put both notes in count-stop form: maxPoint 0 makes the
		// gauge ratio 0, the item content is hidden and the count-stop label shown.
		this._nextPostit.Setup(0L, 0L, 0L, null);
		this._nextPostitPaste.Setup(0L, 0L, 0L, null);

		// Prefab初期位置セット
		this._nextPostit.transform.position = this._centerPosition;
		this._nextPostit.transform.localPosition += new Vector3(0f, -50f, 0f);
		this._nextPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
		yield return StartCoroutine(this._nextPostit.CoMotionBefore());
		CountStopBeforeComplete();
	}
	/// <summary>
	/// カウントストップ演出Before完了
	/// </summary>
	public void CountStopBeforeComplete()
	{
		this._animationState = State.None;
		StopAllCoroutines();
		this._nextPostit.MotionBeforeComplete();
	}
	/// <summary>
	/// カウントストップ演出Afterコルーチン
	/// </summary>
	/// <returns>カウントストップ演出Afterコルーチン</returns>
	public IEnumerator CoCountStopAfter()
	{
		this._animationState = State.CountStopAfter;
		yield return StartCoroutine(this._nextPostit.CoMotionAfter());
		this._nextPostitPaste.gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();
		this._nextPostit.gameObject.SetActive(false);
		// Everything but the NEXT copy is hidden, leaving the count-stop copy as the item's final
		// look.
		this._getPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.1f);
		CountStopAfterComplete();
	}
	/// <summary>
	/// カウントストップ演出After完了
	/// </summary>
	public void CountStopAfterComplete()
	{
		this._animationState = State.None;
		this._nextPostitPaste.gameObject.SetActive(true);
		this._nextPostit.gameObject.SetActive(false);
		this._getPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);
		StopAllCoroutines();
		this._nextPostit.MotionAfterComplete();
	}
	#endregion

	/// <summary>
	/// カウントストップ演出
	/// </summary>
	public void CountStop()
	{
		// Shows the count-stop copy at once with no motion; MiniGameResultItem calls this when an
		// item has neither a GET nor a NEXT reward.
		this._nextPostitPaste.gameObject.SetActive(true);
		this._nextPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);
		this._getPostit.gameObject.SetActive(false);
		this._nextPostitPaste.Setup(0L, 0L, 0L, null);
	}
	/// <summary>
	/// スキップ
	/// </summary>
	public void Skip()
	{
		// Only a running step is jumped to its end; in None nothing happens, and each Complete
		// method also stops the coroutine that was running the step.
		switch (this._animationState)
		{
			case State.NextBefore:
				NextBeforeComplete();
				break;
			case State.NextAfter:
				NextAfterComplete();
				break;
			case State.GetBefore:
				GetBeforeComplete();
				break;
			case State.GetAfter:
				GetAfterComplete();
				break;
			case State.CountStopBefore:
				CountStopBeforeComplete();
				break;
			case State.CountStopAfter:
				CountStopAfterComplete();
				break;
		}
	}
	/// <summary>
	/// 再生完了にする
	/// </summary>
	/// <param name="isCountStop">カウントストップか</param>
	public void PlayComplete(bool isCountStop)
	{
		// Stops every step at once and leaves only the NEXT copy shown, whatever state the notes
		// were in.
		StopAllCoroutines();
		this._getPostit.gameObject.SetActive(false);
		this._nextPostit.gameObject.SetActive(false);
		this._getPostitPaste.gameObject.SetActive(false);
		this._nextPostitPaste.gameObject.SetActive(true);
		if (!isCountStop)
		{
			// Passing false needs a non-null _nextItemParam; MiniGameResultItem passes false only
			// when it had a NEXT reward. The values match the copy set in CoNextBefore.
			this._nextPostitPaste.Setup(this._nextItemParam.point - this._state.miniGame.totalUserPoint, this._nextItemParam.point - this._state.miniGame.totalUserPoint, this._nextItemParam.point - this._nextItemParam.prevPoint, this._nextItemParam.firstProduct);
		}
		else
		{
			this._nextPostitPaste.Setup(0L, 0L, 0L, null);
		}
	}
	
	/// <summary>
	/// アニメーションステート
	/// </summary>
	private enum State
	{
		/// <summary>
		/// NEXT Before
		/// </summary>
		NextBefore,
		/// <summary>
		/// NEXT After
		/// </summary>
		NextAfter,
		/// <summary>
		/// GET Before
		/// </summary>
		GetBefore,
		/// <summary>
		/// GET After
		/// </summary>
		GetAfter,
		/// <summary>
		/// CountStop Before
		/// </summary>
		CountStopBefore,
		/// <summary>
		/// CountStop After
		/// </summary>
		CountStopAfter,
		/// <summary>
		/// なし
		/// </summary>
		None,
	}
}

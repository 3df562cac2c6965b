/*
 * Shows a battle-point number that can either count up with a shake and spark or jump straight to
 * a value. A coroutine can first fly a separate skipped-point number onto the main number before
 * counting up to the new total. The skipped-point widget is optional and stays hidden except
 * during that flight.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class FishingBattlePoint : BaseScript
{
	[SerializeField]
	private NumberImageTweener _numberImage;

	[SerializeField]
	private NumberImageTweener _skipPoint;

	[SerializeField]
	private MotionObject _motionObject;

	[SerializeField]
	private SparkEffect _sparkEffect;

	/// <summary>
	/// Resets the skipped-point number to 0 and hides it, so it is only seen during
	/// CoUpdatePointWithSkippedPoint.
	/// </summary>
	public void SetUp(long point)
	{
		this._numberImage.number = point;
		if (this._skipPoint != null)
		{
			this._skipPoint.number = 0L;
			this._skipPoint.gameObject.SetActive(false);
		}
		this._motionObject.Setup();
	}

	public void UpdatePoint(long point, bool animate = true)
	{
		if (animate)
		{
			// Counts to the new value over 0.3 s with a linear ease, together with a 20-unit shake
			// and a spark.
			this._numberImage.TweenTo(point, 0.3f, Holoville.HOTween.EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);
			this._motionObject.Shake(20f, null, 0.1f);
			this._sparkEffect.Play();
		}
		else
		{
			this._numberImage.Stop();
			this._numberImage.number = point;
		}
	}

	public IEnumerator CoUpdatePointWithSkippedPoint(long point, long skipPoint)
	{
		// Without a skipped-point widget the coroutine logs an error and ends without updating the
		// point.
		if (this._skipPoint == null)
		{
			Debug.LogError("Skip Number is null.");
			yield break;
		}
		// The start position is saved so the widget can be put back after its 0.3 s flight and
		// reused on the next call.
		Vector3 cachePos = this._skipPoint.transform.position;
		this._skipPoint.gameObject.SetActive(true);
		this._skipPoint.number = skipPoint;
		Holoville.HOTween.HOTween.To(this._skipPoint.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("position", this._numberImage.transform.position));
		yield return new WaitForSeconds(0.3f);
		this._skipPoint.gameObject.SetActive(false);
		this._skipPoint.transform.position = cachePos;
		this.UpdatePoint(point, true);
		yield break;
	}
}

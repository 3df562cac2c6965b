/*
 * Animated numeric meter whose value counts toward a max and rolls over when it reaches it.
 * ChangeInTime and ChangeInSpeed tween the value itself to a target. AddInTime and AddInSpeed
 * tween an offset from 0, which is added to the value captured at the start. iTween sends each
 * step to OnChangeUpdate or OnAddUpdate and the end to OnComplete. Reaching max calls OnOverLimit,
 * which takes nextNum (set by a subclass such as ExpMeter) as the next max. Each start stops this
 * object's running tween and replaces the stored callbacks.
 */
using UnityEngine;
using System;

public class Meter :  MonoBehaviour {

	private Action<float> updateCallback;
	private Action completeCallback;
	private Action levelupCallback;

	public bool isUpdating {get; protected set;}

	protected int initNum;
	protected int currentNum;
	protected int nextNum;

	public virtual int max {get; set;}
	public virtual float number {get; set;}

	public float percent
	{
		get {

			// Guards the division when max is 0; otherwise number 30 with max 120 gives 0.25.
			if(number == 0 || max == 0)
			{
				return 0;
			}
			else
				return number / max;
		}
	}

	#region metodss

	public virtual void Setup(int numberValue, int maxValue)
	{
		number = numberValue;
		max = maxValue;
		isUpdating = false;
	}

	public virtual void ChangeInTime(int n, Action callback = null, float time = 0.3f)
	{
		iTween.Stop(gameObject);
		completeCallback = callback;
		isUpdating = true;
		iTween.ValueTo(gameObject, iTween.Hash (
			"from", number,
			"to", n,
			"time", time,
			"onupdate", "OnChangeUpdate",
			"onupdatetarget", gameObject,
			"oncomplete", "OnComplete",
			"oncompletetarget", gameObject
			));
	}

	public virtual void ChangeInSpeed(int n, Action callback = null, float speed = 100f)
	{
		iTween.Stop(gameObject);
		completeCallback = callback;
		isUpdating = true;
		iTween.ValueTo(gameObject, iTween.Hash (
			"from", number,
			"to", n,
			"speed", speed,
			"onupdate", "OnChangeUpdate",
			"onupdatetarget", gameObject,
			"oncomplete", "OnComplete",
			"oncompletetarget", gameObject
			));
	}

	public virtual void AddInTime(float n, Action completeCallback = null, Action levelupCallback = null, Action<float> updateCallback = null, float time = 0.3f)
	{
		this.completeCallback = completeCallback;
		this.levelupCallback = levelupCallback;
		this.updateCallback = updateCallback;

		// The tween runs from 0 to n, so the starting value is kept here and added back on each
		// step.
		initNum =  (int)number;
		isUpdating = true;
		iTween.Stop(gameObject);
		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", 0, "to", n, "time", time, "onupdate", "OnAddUpdate", "oncomplete", "OnComplete"));
	}

	public virtual void AddInSpeed(float n, Action completeCallback = null, Action levelupCallback = null, Action<float> updateCallback = null, float speed = 150f)
	{
		this.completeCallback = completeCallback;
		this.levelupCallback = levelupCallback;
		this.updateCallback = updateCallback;

		iTween.Stop(gameObject);
		initNum =  (int)number;
		isUpdating = true;
		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", 0, "to", n, "speed", speed, "onupdate", "OnAddUpdate", "oncomplete", "OnComplete"));
	}

	protected virtual void OnChangeUpdate(float val)
	{
		number = val;
		if(number >= max)
		{
			OnOverLimit();
		}
	}

	protected virtual void OnAddUpdate(float val)
	{
		// The offset is truncated to an int: a start of 90 with offset 12.7 gives 102.
		number = initNum + (int)val;
		if(number >= max)
		{
			OnOverLimit();
		}

		if(updateCallback != null)
		{
			updateCallback(number);
		}
	}

	protected virtual void OnComplete()
	{
		isUpdating = false;
		if(completeCallback != null)
		{
			completeCallback();
		}
	}

	protected virtual void OnOverLimit()
	{
		// Carries the excess into the next level. With start 90 and max 100, offset 10 reaches the
		// limit and leaves initNum at -10, so offset 12 on the next step shows 2 of the new max.
		initNum = initNum - max;
		number = 0;
		max = nextNum;

		if(levelupCallback != null)
		{
			levelupCallback();
		}
	}

	#endregion

}

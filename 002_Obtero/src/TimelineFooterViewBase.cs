/*
 * Base footer panel whose SlideIn and SlideOut invoke their callback at once, with no animation,
 * for subclasses to override. SendMessageWithValue forwards a value to the receiver's named
 * method, only in play mode and only when both are set.
 */
using UnityEngine;
using Beltelio.Scene;

public class TimelineFooterViewBase : BaseScript
{
	[SerializeField]
	protected GameObject objectReceiverMessage;
	[SerializeField]
	protected string callFunction;

	public delegate void SetupCallback();

	public virtual void Initialize()
	{
	}

	public virtual void SlideIn(SetupCallback callback)
	{
		if (callback != null)
		{
			callback();
		}
	}

	public virtual void SlideOut(SetupCallback callback)
	{
		if (callback != null)
		{
			callback();
		}
	}

	protected void SendMessageWithValue<ValueType>(ValueType value)
	{
		if (objectReceiverMessage != null && !string.IsNullOrEmpty(callFunction) && Application.isPlaying)
		{
			objectReceiverMessage.SendMessage(callFunction, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

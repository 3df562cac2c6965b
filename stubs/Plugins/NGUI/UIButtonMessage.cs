// Stand-in for NGUI (outside code that can't be had here): on a tap, sends a named message to a target object (itself when none is set).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public Trigger trigger = Trigger.OnClick;
	public string functionName;

	GameObject mTarget;

	public GameObject target
	{
		get { return mTarget; }
		set { mTarget = value; }
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = mTarget != null ? mTarget : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

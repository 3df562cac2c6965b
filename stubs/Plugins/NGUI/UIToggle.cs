// Stand-in for NGUI (outside code that can't be had here): a check box or, with a group, a radio button; a tap flips it and its change handlers run.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	// Toggles sharing a non-zero group are exclusive: turning one on turns the others off.
	public int group = 0;
	public bool startsActive = false;
	public bool instantTween = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	UIWidget mActiveSprite;
	bool mIsActive = true;
	bool mStarted = false;

	// Shown while the toggle is on, hidden while it is off.
	public UIWidget activeSprite
	{
		get { return mActiveSprite; }
		set { mActiveSprite = value; }
	}

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else Set(value);
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != null && other != this && other.group == group && other.mStarted && other.mIsActive) other.Set(false);
			}
		}
		if (mActiveSprite != null) mActiveSprite.alpha = state ? 1f : 0f;
		EventDelegate.Execute(onChange);
	}
}

// Stand-in for NGUI (outside code that can't be had here): ties a draggable object to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;

	public UIScrollView scrollView
	{
		get { return mScroll; }
		set { mScroll = value; }
	}

	void OnEnable()
	{
		if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	// Looks for the scroll view again, as after being moved under another one.
	public void ReEnable()
	{
		mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

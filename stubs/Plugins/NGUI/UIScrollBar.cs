// Stand-in for NGUI (outside code that can't be had here): a scroll bar is a slider with a bar size.
using UnityEngine;

public class UIScrollBar : UISlider
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;

	float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

/*
 * Maps each timeline view state to the footer position, timeline position and timeline height used
 * for layout. Show and Hide return the same values, so only Full differs; any other value gets a
 * zero vector or a height of 1.
 */
using UnityEngine;
using DG.Tweening;

public static class YellTimelineViewExt
{
	public static Vector3 FooterPosition(this YellTimelineView self)
	{
		switch (self)
		{
			// Full places the footer 544 units lower than Show and Hide (-910 against -366).
			case YellTimelineView.Full: return new Vector3(0f, -910f, 0f);
			case YellTimelineView.Show: return new Vector3(0f, -366f, 0f);
			case YellTimelineView.Hide: return new Vector3(0f, -366f, 0f);
		}
		return Vector3.zero;
	}

	public static Vector3 TimelinePosition(this YellTimelineView self)
	{
		switch (self)
		{
			case YellTimelineView.Full: return new Vector3(0f, -500f, 0f);
			case YellTimelineView.Show: return new Vector3(0f, -14f, 0f);
			case YellTimelineView.Hide: return new Vector3(0f, -14f, 0f);
		}
		return Vector3.zero;
	}

	public static float TimelineHeight(this YellTimelineView self)
	{
		switch (self)
		{
			case YellTimelineView.Full: return 890f;
			case YellTimelineView.Show: return 410f;
			case YellTimelineView.Hide: return 410f;
		}
		return 1f;
	}
}

// Stand-in for NGUI (outside code that can't be had here): tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		float f0 = 1f - factor;
		widget.color = new Color(from.r * f0 + to.r * factor, from.g * f0 + to.g * factor, from.b * f0 + to.b * factor, from.a * f0 + to.a * factor);
	}
}

// Stand-in for NGUI (outside code that can't be had here): keeps its pixel offset; nothing is laid out against the screen here, and a run-once anchor turns itself off after its first update.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = false;
	public Vector2 pixelOffset = Vector2.zero;

	protected void Update()
	{
		if (runOnlyOnce) enabled = false;
	}
}

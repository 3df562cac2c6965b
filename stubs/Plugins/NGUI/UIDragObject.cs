// Stand-in for NGUI (outside code that can't be had here): dragging an object; only its drag-effect kinds are used here.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}
}

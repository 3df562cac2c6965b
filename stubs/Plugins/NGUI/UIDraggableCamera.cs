// Stand-in for NGUI (outside code that can't be had here): a camera moved by drags; keeps its settings, no drag reaches it here.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;

	Transform mRoot;

	public Transform rootForBounds
	{
		get { return mRoot; }
		set { mRoot = value; }
	}
}

// Stand-in for NGUI (outside code that can't be had here): passes drags on an object to a draggable camera; no drag reaches it here.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	UIDraggableCamera mCamera;

	public UIDraggableCamera draggableCamera
	{
		get { return mCamera; }
		set { mCamera = value; }
	}
}

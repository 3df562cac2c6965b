// Stand-in for NGUI (outside code that can't be had here): keeps the camera whose view it would fit; nothing is drawn here.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	Camera mSource;

	public Camera sourceCamera
	{
		get { return mSource; }
		set { mSource = value; }
	}
}

// Stand-in for NGUI (outside code that can't be had here): the UI's virtual screen height, the real one kept within a minimum and maximum.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get { return Mathf.Clamp(Screen.height, minimumHeight, Mathf.Max(minimumHeight, maximumHeight)); }
	}
}

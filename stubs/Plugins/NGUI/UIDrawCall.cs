// Stand-in for NGUI (outside code that can't be had here): nothing is drawn here, so no draw call ever exists.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		AlphaClip,
		ConstrainButDontClip,
	}

	public int finalRenderQueue;

	public Material dynamicMaterial;

	public static void ReleaseInactive()
	{
	}
}

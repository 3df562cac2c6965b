using UnityEngine;

public static class PositionExtension
{
	/// <summary>
	/// Sets only the x of the transform's local position.
	/// </summary>
	public static void LocalX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}
}

using UnityEngine;

/// <summary>
/// Sets one coordinate of a position and keeps the other two.
/// </summary>
public static class PositionExtension
{
	public static void LocalX(this Transform transform, float x)
	{
		transform.localPosition = transform.localPosition.SetX(x);
	}

	public static void LocalY(this Transform transform, float y)
	{
		transform.localPosition = transform.localPosition.SetY(y);
	}

	public static void LocalZ(this Transform transform, float z)
	{
		Vector3 position = transform.localPosition;
		position.z = z;
		transform.localPosition = position;
	}

	public static void WorldX(this Transform transform, float x)
	{
		transform.position = transform.position.SetX(x);
	}

	public static void WorldY(this Transform transform, float y)
	{
		transform.position = transform.position.SetY(y);
	}

	/// <summary>A copy of the vector with x replaced.</summary>
	public static Vector3 SetX(this Vector3 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	/// <summary>A copy of the vector with y replaced.</summary>
	public static Vector3 SetY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}
}

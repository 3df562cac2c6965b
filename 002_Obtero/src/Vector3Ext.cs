/*
 * Helpers for turning a point toward a target in 2D and for flooring vector components to decimal
 * places.
 */
using UnityEngine;

public static class Vector3Ext
{
    public static Quaternion LookAt2D(this Vector3 self, Vector3 target, Vector2 forward)
    {
        // Atan2 measures from the +x axis, so a forward of up subtracts 90 degrees: from (0,0,0)
        // to (0,1,0) the angle is 90 - 90 = 0, giving no rotation.
        var diffAngle = GetForwardDiffPoint(forward);
        var diffLook = target - self;
        var angle = Mathf.Atan2(diffLook.y, diffLook.x) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle - diffAngle, Vector3.forward);
    }

    private static float GetForwardDiffPoint(Vector2 forward)
    {
        if (forward.Equals(Vector2.up))
        {
            return 90.0f;
        }
        if (forward.Equals(Vector2.right))
        {
            return 0.0f;
        }
        return 0.0f;
    }

    public static Vector3 FloorDecimalPoint(this Vector3 self, int point)
    {
        // A point of 0 or less gives p = 1, which floors to whole numbers; with point 2, 1.239
        // becomes floor(123.9)/100 = 1.23 and -1.231 becomes -1.24.
        var p = point > 0 ? (int)Mathf.Pow(10, point) : 1;
        return new Vector3(Mathf.Floor(self.x * p) / p, Mathf.Floor(self.y * p) / p, Mathf.Floor(self.z * p) / p);
    }
}

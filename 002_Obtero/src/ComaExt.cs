/*
 * Maps each panel size to two values: the square render size of its camera, 512 for small and 1024
 * for middle and large, and the width and height of its clip area. ComaPage feeds both into
 * ComaRoot, ComaUI and the render texture it creates for each panel.
 */
using UnityEngine;

/// <summary>
/// ComaData.Size のカメラサイズ取得拡張メソッドのクラス
/// </summary>
public static class ComaExt
{
    /// <summary>
    /// カメラのスケール
    /// </summary>
    public static int CameraScale(this ComaData.Size size)
    {
        switch (size)
        {
            case ComaData.Size.Small:
                return 512;
            case ComaData.Size.Middle:
                return 1024;
            case ComaData.Size.Large:
                return 1024;
            default:
                // Any size outside the three listed gets a scale of 1.
                return 1;
        }
    }

    /// <summary>
    /// 大きさのサイズ
    /// </summary>
    public static Vector2 Scale(this ComaData.Size size)
    {
        switch (size)
        {
            case ComaData.Size.Small:
                return new Vector2(300, 300);
            case ComaData.Size.Middle:
                return new Vector2(620, 300);
            case ComaData.Size.Large:
                return new Vector2(620, 620);
            default:
                // Vector3.zero converts implicitly to a zero Vector2, so an unlisted size gets an
                // empty clip area.
                return Vector3.zero;
        }
    }
}

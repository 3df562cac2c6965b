/*
 * Holds the render side of one panel. It sets the UIRoot height to the camera scale, applies the
 * clip area to the panel, places the root, and sizes the frame sprite to the clip area plus a
 * 4-unit margin.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// コマのルート（パネル・カメラ・枠を保持する）
/// </summary>
public class ComaRoot : BaseScript
{
    [SerializeField]
    private UIRoot _root;

    [SerializeField]
    private UISprite _comaFrame;

    [SerializeField]
    private UIPanel _panel;
    public UIPanel panel { get { return _panel; } }

    [SerializeField]
    private ComaCamera _camera;
    public ComaCamera comaCamara { get { return _camera; } }

    private static int _comaFrameOffset = 4;

    public void SetUp(int pageIndex, int comaIndex, int cameraScale, Vector4 clipRange, Vector3 rootPositon)
    {
        // Setting both the minimum and maximum height to the camera scale fixes the root at that
        // height: 512 for small panels and 1024 for the others.
        _root.minimumHeight = _root.maximumHeight = cameraScale;
        _panel.clipRange = clipRange;

        transform.localPosition = rootPositon;
        // clipRange z and w carry the width and height. For a small panel the frame becomes 300 +
        // 4 = 304 on each side.
        _comaFrame.width = (int)clipRange.z + _comaFrameOffset;
        _comaFrame.height = (int)clipRange.w + _comaFrameOffset;

        gameObject.name = "ComaRoot_" + comaIndex;
    }
}

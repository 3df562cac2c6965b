/*
 * Display side of one panel. It sizes the UITexture that shows the camera's render texture, sets
 * the clip area and position, and prepares the motion and slide helpers. Once that is done,
 * SlideIn, Shake, ShakeLoop and ShakeStop simply pass through to those helpers.
 */
using UnityEngine;
using Beltelio.Scene;

public class ComaUI : BaseScript
{
    [SerializeField]
    private UITexture _texture;
    public UITexture texture { get { return _texture; } }

    [SerializeField]
    private UIPanel _panel;

    [SerializeField]
    private SlideObject _slide;

    [SerializeField]
    private MotionObject _motion;

    [SerializeField]
    private Transform _onomatopeRoot;
    public Transform onomatopeRoot { get { return _onomatopeRoot; } }

    public void SetUp(int comaIndex, int cameraScale, Vector4 clipRange, Vector3 positon)
    {
        // The square texture matches the camera scale. For a middle panel the 1024 texture is
        // clipped to 620 by 300 through clipRange.
        texture.width = texture.height = cameraScale;
        _panel.clipRange = clipRange;
        transform.localPosition = positon;

        gameObject.name = "ComaUI_" + comaIndex;

        // Both helpers are prepared after the position is set. SlideIn and the shake calls depend
        // on SetUp having run first.
        _motion.Setup();
        _slide.InitOriginalPosition();
    }

    public void SlideIn(SlideObject.OnComplete slideComplete)
    {
        _slide.SlideIn(slideComplete);
    }

    public void Shake(float value, System.Action motionComplete)
    {
        _motion.Shake(value, motionComplete);
    }

    public void ShakeLoop(float value = 20f, float vivration = 0.01f)
    {
        _motion.ShakeLoop(value, vivration);
    }

    public void ShakeStop()
    {
        _motion.ShakeStop();
    }
}

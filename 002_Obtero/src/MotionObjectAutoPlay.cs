/*
 * Plays one configured motion with default settings each time the object starts or is
 * re-initialised.
 */
using Holoville.HOTween;
using UnityEngine;

public class MotionObjectAutoPlay : MotionObject
{
    private enum AutoPlayType
    {
        Shake,
        ShakeLoop,
        PopUp,
        PopDown,
    }

    [SerializeField]
	private AutoPlayType _autoPlayType;

    public override void Start()
    {
        base.Start();

        Motion();
    }

    public override void Init()
    {
        base.Init();

        Motion();
    }

    void Motion()
    {
        switch (_autoPlayType)
        {
            case AutoPlayType.Shake:
                Shake();
                break;
            case AutoPlayType.ShakeLoop:
                ShakeLoop();
                break;
            case AutoPlayType.PopUp:
                // PopUp(1) grows from the rest scale to the same scale, so in effect it resets the
                // scale over the default 0.3 s.
                PopUp(1);
                break;
            case AutoPlayType.PopDown:
                PopDown();
                break;
        }
    }
}

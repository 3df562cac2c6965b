/*
 * Opens and closes a wide panel by tweening its vertical scale, and can temporarily move an object
 * into the panel. Open and Close each kill the running tween before starting theirs, so the two
 * never fight, and Close deactivates the panel when it reaches zero height. AttachObject saves the
 * target's parent, position and scale before reparenting it, and ReleaseObject puts those values
 * back. ReleaseObject therefore needs a prior AttachObject.
 */
using Holoville.HOTween;
using Obtero.Models.Data;
using UnityEngine;


public class MiniGameWideCutin : Beltelio.Scene.BaseScript
{
    [SerializeField] private Transform _intoContainer;
    
    private Tweener _tweener;

    private Transform _target;
    private Original _original;

    public void Open()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        // Scales the panel to full size in 0.2 seconds.
        _tweener = HOTween.To(transform, 0.2f,
        new TweenParms().Prop("localScale", new Vector3(1, 1, 1))
                        .Ease(EaseType.EaseOutCubic));
    }

    public void Close()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        // Flattens y to 0 in 0.2 seconds, after which the panel is deactivated.
        _tweener = HOTween.To(transform, 0.2f,
            new TweenParms().Prop("localScale", new Vector3(1, 0, 1))
                            .Ease(EaseType.EaseOutCubic)
                            .OnComplete(() => {
                                gameObject.SetActive(false);
                            }));
    }

    public void AttachObject(Transform target)
    {
        // Each attach overwrites the saved state, so attaching a second object before release
        // loses the first one's original placement.
        _original = new Original();
        _target = target;
        _original.parent = _target.parent;
        _original.position = _target.localPosition;
        _original.scale = _target.localScale;
        
        _target.parent = _intoContainer;
        _target.localScale = Vector3.one;
        _target.localPosition = Vector3.zero;
    }

    public void ReleaseObject()
    {
        // The saved scale and position are local values, so they are restored after the parent is
        // restored.
        _target.parent = _original.parent;
        _target.localScale = _original.scale;
        _target.localPosition = _original.position;
    }

    /// <summary>
    /// Holds the saved parent, local position and local scale of the attached object.
    /// </summary>
    public class Original
    {
        public Transform parent;
        public Vector3 position;
        public Vector3 scale;

    }
}

/*
 * Wraps the camera that draws a panel and, just before it renders, lets every registered
 * render-queue adjuster run its OnPreRender step.
 */
using Beltelio.Scene;
using UnityEngine;
using System.Collections.Generic;

public class ComaCamera : BaseScript
{
    [SerializeField]
    private Camera _camera;
    public Camera camera
    {
        get { return _camera; }
    }

    /// <summary>
    /// Keyed by instance ID, so adding one adjuster twice keeps a single entry and removing an
    /// unknown one does nothing.
    /// </summary>
    private Dictionary<int, RenderQueueAdjuster> _adjusters = new Dictionary<int, RenderQueueAdjuster>();

    public override void Awake()
    {
        // as the scene file filled: the panel camera sat on this object, where OnPreRender reaches it
        if (_camera == null) _camera = gameObject.GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
        base.Awake();
    }

    public override void Format()
    {
        base.Format();

        _adjusters.Clear();
    }

    public void AddRenderQueueAdjuster(RenderQueueAdjuster adjuster)
    {
        _adjusters[adjuster.GetInstanceID()] = adjuster;
    }

    public void RemoveRenderQueueAdjuster(RenderQueueAdjuster adjuster)
    {
        _adjusters.Remove(adjuster.GetInstanceID());
    }

    void OnPreRender()
    {
        foreach(var adjuster in _adjusters.Values)
        {
            adjuster.OnPreRender();
        }
    }
    
    public void SetRenderTexture(RenderTexture renderTexture)
    {
        _camera.targetTexture = renderTexture;

        if(renderTexture != null)
        {
            // Aspect follows the target texture, so a 512 by 256 texture gives 2.0; passing null
            // only detaches the texture and keeps the old aspect.
            _camera.aspect = (float)renderTexture.width / renderTexture.height;
        }
    }
}

/*
 * Holds the registered adjusters, keyed by instance ID, so registering the same adjuster twice
 * keeps one entry. On its own OnPreRender it forwards the call to each registered adjuster.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderQueueAdjusterManager : Beltelio.Singleton<RenderQueueAdjusterManager> {
    Dictionary<int, RenderQueueAdjuster> _adjusters = new Dictionary<int, RenderQueueAdjuster>();
    public void AddRenderQueueAdjuster( RenderQueueAdjuster adjuster ) {
        _adjusters[adjuster.GetInstanceID()] = adjuster;
    }

    public void RemoveRenderQueueAdjuster( RenderQueueAdjuster adjuster ) {
        _adjusters.Remove( adjuster.GetInstanceID() );
    }

    void OnPreRender() {
        foreach( RenderQueueAdjuster adjuster in _adjusters.Values ) {
            adjuster.OnPreRender();
        }
    }
}

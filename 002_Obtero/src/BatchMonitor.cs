/*
 * Calls a callback about once per second while monitoring, timed with Time.realtimeSinceStartup so
 * that time scaling does not slow it. The first call comes one interval after StartMonitoring.
 */
using UnityEngine;

public class BatchMonitor : MonoBehaviour {
    
    private float interval = 1;

    float _nextUpdate = 0;
    BatchMonitorCallback _callback;
    bool _isMonitoring;
    
    public delegate void BatchMonitorCallback();

    public void StartMonitoring(BatchMonitorCallback callback) {
        if (_isMonitoring) return;//走り出したら終わるまでまつ

        _callback = callback;
        _nextUpdate = Time.realtimeSinceStartup + interval;
        _isMonitoring = true;
    }

    public void StopMonitoring() {
        _isMonitoring = false;
        _callback = null;
    }

    void Update() {
        if (_isMonitoring && Time.realtimeSinceStartup > _nextUpdate) {
            if(_callback != null){
                _callback();
            }
            // The next time is counted from now, so a late frame pushes later calls back instead
            // of catching up.
            _nextUpdate = Time.realtimeSinceStartup + interval;
        }
    }
}

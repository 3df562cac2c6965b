/*
 * Counts down against Time.realtimeSinceStartup. Start sets the end time, CheckEnded and
 * GetRemainSeconds compare it with the clock, and Stop clears only the started flag.
 */
using UnityEngine;

// Time.realtimeSinceStartupは端末スリープ増えるけど、アプリのBG変移の影響などはない。
// Time.timeは端末スリープ時増えないけど、アプリのBG変移で止まる。
// どの時点でスリープしてたかわからないから正確ではないけど、タスキ受け渡し中とかのならこれでいいと思う。
public class RealtimeIntervalTimer {
    public void Start(float interval) {
        _endTime = Time.realtimeSinceStartup + interval;
        _started = true;
    }

    public bool CheckEnded() {
        if (_started && _endTime <= Time.realtimeSinceStartup) {
            return true;
        } else {
            return false;
        }
    }

    public void Stop() {
        _started = false;
    }

    public bool IsStarted() {
        return _started;
    }

    public float GetRemainSeconds() {
        // After Start(5) at 100 s, the remaining time is 2 at 103 and 0 from 105 on.
        if (!_started || _endTime < Time.realtimeSinceStartup) {
            return 0.0f;
        } else {
            return _endTime - Time.realtimeSinceStartup;
        }
    }

    float    _endTime;
    bool    _started;
}

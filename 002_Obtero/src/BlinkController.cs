/*
 * Blinks a set of GameObjects by flipping each one's active state on a repeating timer that starts
 * after startTime and repeats every interval. Stopping it, including on disable, cancels the timer
 * and sets every target to one state, active by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlinkController : MonoBehaviour {

    public List <GameObject> targets;
    public bool startOnEnable;

    public float startTime = 0.1f;
    public float interval = 0.5f;

    [HideInInspector]
    public bool isRuning{ get; protected set;}

	void OnEnable() {
        if (startOnEnable)
        {
            StartBlink();
        }

	}

	void OnDisable () {
        CancelBlink();
	}

    public virtual void StartBlink()
    {
        // Every target is reset to active first, so all targets blink in step from a visible
        // start.
        CancelBlink();

        if (targets != null && targets.Count > 0){
            InvokeRepeating("Execute", startTime, interval);
        }
        isRuning = true;
    }

    protected virtual void Execute()
    {
        if (targets == null)
        {
            return;
        }
        foreach (var target in targets)
        {
            // Each target flips relative to its own state; with the defaults, it is hidden at 0.1
            // s, shown at 0.6 s and hidden at 1.1 s.
            target.SetActive(!target.activeSelf);
        }
    }

    public virtual void CancelBlink(bool active = true)
    {
        CancelInvoke("Execute");

        foreach (var target in targets)
        {
            target.SetActive(active);
        }

        isRuning = false;

    }
}

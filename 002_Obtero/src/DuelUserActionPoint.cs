/*
 * Exposes the NumberImage's shown number as a read-write long.
 */
using Beltelio.Scene;
using UnityEngine;

public class DuelUserActionPoint : BaseScript {
    [SerializeField]
    private NumberImage _point;

    public long number {
        get { return _point.number; }
        set { _point.number = value; }
    }
}

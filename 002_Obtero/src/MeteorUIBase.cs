/*
 * Base for the meteor UI widgets, with empty virtual SetUp and HitValue for subclasses to
 * override. OnHit has the same parameters as HitValue.
 */
using UnityEngine;
using Beltelio.Scene;

public class MeteorUIBase : BaseScript
{
    public delegate void OnHit(long value, long bonus = 0, long? max = null);

    public virtual void SetUp()
    {

    }

    public virtual void HitValue(long value, long bonus = 0, long? max = null)
    {

    }
}

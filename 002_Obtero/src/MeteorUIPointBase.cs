/*
 * Keeps a current value and a target value for a meteor UI number. HitValue moves only the target,
 * by adding to it, or by replacing it when isOverrideValue is true, and then caps it at max.
 */
using UnityEngine;
using Beltelio;

public class MeteorUIPointBase : MeteorUIBase
{
    protected long _currentValue = 0;
    protected long _targetValue = 0;

    /// <summary>
    /// Subclasses return true here to make HitValue replace the target instead of adding to it.
    /// </summary>
    protected virtual bool isOverrideValue
    {
        get
        {
            return false;
        }
    }

    public override void SetUp()
    {
        this.SetUp(0);
    }

    public virtual void SetUp(long value)
    {
        base.SetUp();

        _currentValue = value;
        _targetValue = value;
    }

    /// <summary>
    /// For example, a target of 90 with value 20, bonus 5 and max 100 becomes 115 and is then
    /// capped at 100. A null max means no cap.
    /// </summary>
    public override void HitValue(long value, long bonus = 0, long? max = null)
    {
        if (this.isOverrideValue)
        {
            _targetValue = value + bonus;
        }
        else
        {
            _targetValue += value + bonus;
        }

        if (max != null && _targetValue > max.Value)
        {
            _targetValue = max.Value;
        }
    }
}

/*
 * Condition whose true and false outcomes are long values, not booleans.
 */
namespace Beltelio.Util
{
    public interface ICondition { long IsTrue { get; } long IsFalse { get; } }
}

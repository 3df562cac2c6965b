/*
 * Fluent decision: When and Except take long truth values, returning IDecision.
 */
namespace Beltelio.Util
{
    public interface IDecision { IDecision When(params long[] truths); IDecision Except(params long[] truths); }
}

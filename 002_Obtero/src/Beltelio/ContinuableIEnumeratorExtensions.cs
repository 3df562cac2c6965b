/*
 * Chains coroutine enumerators. ContinueWith steps one enumerator to its end and then runs a
 * second enumerator or an action; After runs an action before the first step. Each method is an
 * iterator, so argument checks and actions happen on the first MoveNext, not when the method is
 * called.
 */
using System;
using System.Collections;

namespace Beltelio
{
    public static class ContinuableIEnumeratorExtensions
    {
        public static IEnumerator ContinueWith(this IEnumerator first, IEnumerator routine)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            // Values yielded by first, nested enumerators included, are passed through unchanged
            // for the coroutine runner to handle.
            while (first.MoveNext())
            {
                yield return first.Current;
            }
            // A null continuation is allowed and simply ends the chain.
            if (routine == null)
            {
                yield break;
            }
            while (routine.MoveNext())
            {
                yield return routine.Current;
            }
        }

        public static IEnumerator ContinueWith(this IEnumerator first, Action action)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            while (first.MoveNext())
            {
                yield return first.Current;
            }
            if (action != null)
            {
                action();
            }
        }

        public static IEnumerator ContinueWith<TArg>(this IEnumerator first, Action<TArg> action, TArg arg)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            while (first.MoveNext())
            {
                yield return first.Current;
            }
            if (action != null)
            {
                action(arg);
            }
        }

        public static IEnumerator After(this IEnumerator after, Action first)
        {
            if (after == null)
            {
                throw new ArgumentNullException("after");
            }
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            // Runs when enumeration starts; Job.Run relies on this to mark a job as running only
            // when its Load is first stepped.
            first();
            while (after.MoveNext())
            {
                yield return after.Current;
            }
        }
    }
}

/*
 * Wraps an IComparer<T> and reverses its ordering, so a sort that uses it runs in descending
 * order.
 */
using System.Collections.Generic;

// ReverseComparer
internal class ReverseComparer<T> : IComparer<T>
{
	private IComparer<T> comparer;
	public ReverseComparer(IComparer<T> comparer)
	{
		this.comparer = comparer;
	}
	public int Compare(T x, T y)
	{
		// Swapping the arguments flips the sign of the result; for example, if the inner comparer
		// returns -1 for (1, 2), this returns 1.
		return comparer.Compare(y, x);
	}
}

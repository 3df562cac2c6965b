// Stand-in for NGUI (outside code that can't be had here): the growable list widgets fill their geometry into.
using System.Collections.Generic;

public class BetterList<T>
{
	readonly List<T> mItems = new List<T>();

	public void Add(T item)
	{
		mItems.Add(item);
	}
}

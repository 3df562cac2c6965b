/*
 * Shows a row of counter items: max decides how many items are visible, and count decides how many
 * of them are marked active.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class MiniGameCounter : BaseScript
{
	[SerializeField]
	private MiniGameCounterItem[] _items = null;
	
	private int _count = 0;
	private int _max = 0;
	
	public virtual int count
	{
		set
		{
			// Example: with five items, count 3 marks items 0 to 2 active and items 3 to 4
			// inactive; zero or less clears them all.
			_count = value;
			for (int i = 0; i < _items.Length; ++i)
			{
				if (i < _count)
				{
					_items[i].isActive = true;
				}
				else
				{
					_items[i].isActive = false;
				}
			}
		}
		get
		{
			return _count;
		}
	}
	
	public int max
	{
		set
		{
			_max = value;
			for (int i = 0; i < _items.Length; ++i)
			{
				if (i < _max)
				{
					_items[i].gameObject.SetActive(true);
				}
				else
				{
					_items[i].gameObject.SetActive(false);
				}
			}
		}
		get
		{
			return _max;
		}
	}
}

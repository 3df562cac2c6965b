/*
 * Holds an on or off flag that subclasses can override to display it.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class MiniGameCounterItem : BaseScript
{
	private bool _isActive = false;
	
	public virtual bool isActive
	{
		set
		{
			_isActive = value;
		}
		get
		{
			return _isActive;
		}
	}
}

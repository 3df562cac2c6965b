/*
 * Keeps a selected index into a list of strings, shows the selected string on a UILabel, and opens
 * a PullDownListWindow on click. Set-up runs through SetUp or SetUpDefault, and Init falls back to
 * the default items only when nothing was set up earlier. A choice made in the window comes back
 * through Select. Select notifies onSelectionChange and the SendMessage receiver only when the
 * index really changes. Format can drop every delegate so the control can be reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class PullDownList : BaseScript
{
	public List<string> items { get; private set; }
	public List<string> defaultItems;
	public int selectedIndex { get; private set; }
	public int defaultIndex;
	public UILabel label; 
	public bool formatResetCallback = true;
	public int playSoundId = 5;

	public GameObject eventReceiver;
	public string functionName;
	public string closeFunctionName;

	public Action<int> onSelectionChange;
	public Action onClicked;
	public Action<int> onClosed;

	public bool isOpen { get; private set; }

	public void OnClick()
	{
		isOpen = true;

		if (onClicked != null)
		{
			onClicked();
		}

		// The first callback runs when an entry is picked and clears isOpen before selecting. The
		// second runs when the window closes and reports the current selectedIndex.
		PullDownListWindow.Open(items,
								(index)=>{
									isOpen = false;
									Select(index);
								},
								()=>{
									if(onClosed != null) onClosed(selectedIndex);

									if(eventReceiver!=null && !string.IsNullOrEmpty(closeFunctionName))
									{
										eventReceiver.SendMessage(closeFunctionName,SendMessageOptions.DontRequireReceiver);
									}
								});
		SoundManager.Instance.PlaySE(playSoundId);
	}

	public override void Init ()
	{
		isOpen = false;
		if (items == null) 
		{
			SetUp(defaultItems, defaultIndex);
		}
	}

	public override void Format ()
	{
		if (formatResetCallback)
		{
			onSelectionChange = null;
			onClicked = null;
			onClosed = null;
		}
	}

	public void Select(int index)
	{
		// Picking the entry that is already selected fires no notification, but the label is still
		// refreshed below.
		if (selectedIndex != index)
		{
			if (onSelectionChange != null) 
			{
				onSelectionChange(index);
			}

			if(eventReceiver!=null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName,index,SendMessageOptions.DontRequireReceiver);
			}

			selectedIndex = index;
		}

		label.text = items[selectedIndex];
	}

	public void SetUpDefault(List<string> items, int index = 0, Action<int> onSelectionChange = null)
	{
		defaultItems = items;
		defaultIndex = index;
		SetUp (items, index, onSelectionChange);
	}

	public void SetUp(List<string> items, int index = 0, Action<int> onSelectionChange = null, Action onClicked = null, Action<int> onClosed = null)
	{
		this.items = items;
		// An index past the end, or a missing label, falls through to the last item; for example,
		// index 5 with three items gives selectedIndex 2. A negative index is stored but leaves
		// the label unchanged.
		if (items.Count > index && label != null) 
		{
			selectedIndex = index;
			if (index >= 0)
			{
				label.text = items[index];
			}
		}	
		else
		{
			selectedIndex = items.Count - 1;
		}


		if (onSelectionChange != null) 
		{
			// This is added without first being removed, so each repeated SetUp with the same
			// handler makes it fire one more time per change.
			this.onSelectionChange += onSelectionChange;
		}

		if (onClicked != null)
		{
			// Removing before adding keeps a handler from being registered twice when SetUp is
			// called again.
			this.onClicked -= onClicked;
			this.onClicked += onClicked;
        }

        if( onClosed != null )
        {
            this.onClosed -= onClosed;
            this.onClosed += onClosed;
        }
	}
}

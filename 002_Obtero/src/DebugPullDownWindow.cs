/*
 * A debug pull-down list. SetUp creates one prefab row for each string, inside a table within a
 * scroll view. Picking a row reports its index, runs the close callback and destroys the window.
 * Each callback is cleared after its first call, so it fires at most once. Format resets the
 * scroll view and destroys the rows.
 */
using UnityEngine;
using Beltelio.Scene;
using System.Collections.Generic;

public class DebugPullDownWindow : BaseScript
{
	// Delegate
	public delegate void OnSelected(int index);
	
	public delegate void OnCloseWindow();

	[SerializeField]
	private UIPanel[] _panels;
	
	[SerializeField]
	private GameObject _itemPrefab;
	
	[SerializeField]
	private UITable _itemContainerTable;
	
	[SerializeField]
	private UIScrollView _draggablePanel;

	private OnSelected _onSelected;
	
	private OnCloseWindow _onClose;
	
	private GameObject[] _itemObjects;
	
	private List<string> _items = new List<string>
    {
        "選項",
        "選項",
        "選項",
        "選項",
        "選項",
        "選項",
        "選項"
    };
	
	public override void Init ()
	{
		base.Init ();
		
		if (_draggablePanel.verticalScrollBar != null)
            _draggablePanel.verticalScrollBar.alpha = 0;
	}
	
	public void SetUp (int headDepth, List<string> items, OnSelected onSelected, OnCloseWindow onClose = null)
	{
		// The panels get consecutive depths starting at headDepth. For example, headDepth 10 with
		// three panels gives 10, 11 and 12.
		for (int i = 0; i < _panels.Length; i++)
			_panels [i].depth = headDepth + i;
		
		_onSelected = onSelected;
		_onClose = onClose;
		
		// The list passed in replaces the placeholder list and is held by reference, not copied.
		_items = items;
		
		_itemObjects = new GameObject[_items.Count];
		
		for (int i = 0; i < _items.Count; i++) {
			GameObject itemObj = NGUITools.AddChild (_itemContainerTable.gameObject, _itemPrefab);
			
			var panel = itemObj.GetComponent<UIPanel> ();
			if (panel != null) {
				// Removing the row's own panel lets it draw inside the scroll view's panel. The
				// prefab must still carry a PullDownListItem and a UIDragScrollView.
				Destroy (panel);
			}
			
			itemObj.GetComponent<PullDownListItem> ().Init (i, _items [i], ItemSelected);
			_itemObjects [i] = itemObj;
			itemObj.GetComponent<UIDragScrollView>().scrollView = _draggablePanel;
		}
		
		_itemContainerTable.Reposition ();
		_draggablePanel.ResetPosition ();
	}

	protected void OnClose ()
	{
		if (_onClose != null) {
			_onClose ();

            _onClose = null;
		}
	}
	
	public override void Format ()
	{
		base.Format ();
		
		_draggablePanel.ResetPosition ();
		
		// _itemObjects is created only in SetUp, so SetUp must run before Format.
		foreach (GameObject itemObject in _itemObjects)
			Destroy (itemObject);
	}
	
	public void ItemSelected (int index)
	{
		if (_onSelected != null) {
			_onSelected (index);

            _onSelected = null;
        }
		
		Close ();
	}
	
	public void OnClickCloseButton ()
	{
		Close ();
	}
	
	private void Close ()
	{
		OnClose();
		
		Destroy (this.gameObject);
	}
}

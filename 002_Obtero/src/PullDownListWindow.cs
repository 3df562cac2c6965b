/*
 * Shows a scrolling window of text rows and passes the chosen row's index back to a caller. Open
 * stores the items and both callbacks in static fields before adding the scene, so Init builds one
 * row per item from whatever the last Open call left there. Picking a row runs the selection
 * callback once, clears it and closes the window; closing runs the close callback once and clears
 * it. Format destroys the rows that Init built.
 */
using System.Collections.Generic;

using UnityEngine;

public class PullDownListWindow : WindowSceneRoot
{
  public delegate void OnSelected(int index);
  public delegate void OnCloseWindow();

  public GameObject itemPrefab;
  public UITable itemContainerTable;
  public UIScrollView draggablePanel;

  /// <summary>
  /// This default list is only used if Init runs before any Open call has replaced it.
  /// </summary>
  private static List<string> _items = new List<string>{"選項", "選項", "選項", "選項", "選項", "選項", "選項"};
  private static OnSelected _onSelected;
  private static OnCloseWindow _onClose;
  private GameObject[] _itemObjects;

  public static void Open(List<string> items, OnSelected onSelected, OnCloseWindow onClose = null) {
    _onSelected = onSelected;
    _onClose = onClose;
    _items = items;
    SceneManager.Instance.AddScene<PullDownListWindow>();
  }

  public override void Awake ()
  {
    // The scene file filled the row prefab.
    itemPrefab = Resources.Load<GameObject>("PullDownListItem");
    base.Awake ();
  }

  public override void Init ()
  {
    base.Init ();
    if (draggablePanel.verticalScrollBar != null) {
      draggablePanel.verticalScrollBar.alpha = 0f;
    }
    _itemObjects = new GameObject[_items.Count];
    for (int i = 0; i < _items.Count; i++) {
      var itemObject = NGUITools.AddChild(itemContainerTable.gameObject, itemPrefab);
      UIPanel panel = itemObject.GetComponent<UIPanel>();
      // The row's own UIPanel is removed, so NGUI draws it under the window's panel and not as a
      // separate panel.
      if (panel != null) {
        Destroy(panel);
      }
      itemObject.GetComponent<PullDownListItem>().Init(i, _items[i], ItemSelected);
      _itemObjects[i] = itemObject;
      // Each row forwards its drag to this window's scroll view, so dragging on a row scrolls the
      // list.
      itemObject.GetComponent<UIDragScrollView>().scrollView = draggablePanel;
    }
    // Rows are laid out first, and then the scroll position is reset to the top of the new
    // content.
    itemContainerTable.Reposition();
    draggablePanel.ResetPosition();
  }

  public override bool TryClose() {
    SoundManager.Instance.PlaySE(SeId.Cancel);
    Close();
    return true;
  }

  protected override void OnClose() {
    if (_onClose != null) {
      _onClose();
      _onClose = null;
    }
    base.OnClose();
  }

  public override void Format() {
    base.Format();
    draggablePanel.ResetPosition();

    foreach (var i in _itemObjects) {
      Destroy(i);
    }
  }

  public void ItemSelected(int index) {
    if (_onSelected != null) {
      _onSelected(index);
      _onSelected = null;
    }
    Close();
  }
}

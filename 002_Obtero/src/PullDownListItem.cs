/*
 * A clickable list row that shows its text through a localized format and, on click, passes the
 * index given to Init to the callback given there, so Init must run before any click.
 */
using System;

using UnityEngine;

// The prefab carried the drag that scrolls the window's list.
[RequireComponent(typeof(UIDragScrollView))]
public class PullDownListItem : MonoBehaviour {
  public UILabel label;

  public int index;

  private Action<int> onSelected;

  public void OnClick() {
    onSelected(index);
  }

  public void Init(int index, string text, Action<int> onSelected) {
    this.index = index;
    label.text = string.Format(Localization.instance.Get("pulldown_list_item_format"), text);
    this.onSelected = onSelected;
    // Appending the zero-padded index (3 becomes "0003") keeps each row's object name distinct.
    gameObject.name = gameObject.name + index.ToString("0000");
  }
}

/*
 * Holds the data and the scrolling container for the game items shown in the training room.
 * TrainingRoomGameItemDataSet bundles a game item with an extension record and its game item, and
 * totals the coin cost from them. TrainingRoomItemList rebuilds its entries in a coroutine: it
 * clears the list, waits a frame, builds one parameter per non-default item, then slides the list
 * in. Taps and long taps from the entries are relayed to the list's events as
 * UserGameItemLargeData.
 */
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;

public class TrainingRoomGameItemDataSet {
    public UserGameItemLargeData gameItem { get; set; }
    public UserExtensionLargeData extensionData { get; set; }
    public UserGameItemLargeData extensionGameItem { get; set; }

    /// <summary>
    /// extensionGameItem takes precedence over extensionData. For example, with convert 100 and
    /// attach 50 on extensionGameItem the total is 150; with only extensionData and attach 50 it is
    /// 50; with neither it is 0.
    /// </summary>
    public int GetComposeCoin() {
        int composeCoin = 0;

        if (extensionGameItem != null) {
            composeCoin += extensionGameItem.gameItem.extensionConvertCoin;
            composeCoin += extensionGameItem.gameItem.extensionAttachCoin;
        } else if (extensionData != null) {
            composeCoin += extensionData.gameItem.extensionAttachCoin;
        }
        return composeCoin;
    }
}

public class TrainingRoomItemList : AutoLoadListContainer {
    #region 定義
    public delegate void OnSelectGameItem(UserGameItemLargeData gameItem);
    public event OnSelectGameItem onSelectGameItem = null;
    public event OnSelectGameItem onLongSelectGameItem = null;
    #endregion

    public void RefreshList(List<UserGameItemLargeData> gameItems, bool isFromChange) {
        // Because this runs as a coroutine, the list is filled after this method returns, not
        // during the call.
        StartCoroutine(CoRefreshList(gameItems, isFromChange));
    }

    private IEnumerator CoRefreshList(List<UserGameItemLargeData> gameItems, bool isFromChange) {
        Clear();
        // Waits one frame after Clear before building the new entries.
        yield return 0;

        // Inactive entries are hidden only when isFromChange is false.
        table.hideInactive = !isFromChange;
        ItemListSetUp(gameItems, isFromChange);
        StartSlide(24);
    }

    private void ItemListSetUp(List<UserGameItemLargeData> gameItems, bool isFromChange) {
        var l = new List<ListItemParam>();

        foreach (var i in gameItems) {
            // Skips any item whose id equals the default id of its type.
            if (IsDefaultItem(i)) continue;
            // Each entry gets the list's relay methods, which forward to the public events.
            l.Add(new TrainingRoomItemListItem.Param(i, isFromChange, OnSelectItem, OnLongSelectItem));
        }
        Set<TrainingRoomItemListItem>(l);
    }

    private bool IsDefaultItem(UserGameItemLargeData item) {
        return item.gameItemId == item.masterData.type.GetDefaultId();
    }

    private void OnSelectItem(object obj) {
        if (onSelectGameItem != null) {
            // The object is cast with as, so anything that is not a UserGameItemLargeData reaches
            // handlers as null.
            onSelectGameItem(obj as UserGameItemLargeData);
        }
    }

    private void OnLongSelectItem(object obj) {
        if (onLongSelectGameItem != null) {
            onLongSelectGameItem(obj as UserGameItemLargeData);
        }
    }

    public override void CheckPosition() {
        CheckNeedAddItem<TrainingRoomItemListItem>();
    }

    public override void Format() {
        // Removes every onSelectGameItem handler; onLongSelectGameItem is left as it is.
        onSelectGameItem = null;
        base.Format();
    }
}

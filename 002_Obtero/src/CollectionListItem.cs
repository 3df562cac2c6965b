/*
 * Fills one row of a collection list with the collection's title, an end-time label for
 * time-limited collection types, and item cells filled from the collection's items, or from the
 * single tutorial item during the first tutorial. SetUp stores the row's Param and the list the
 * cells were filled from. A cell click comes back as a list index, is mapped through that stored
 * list, and goes to the owner's callbacks in Param, as does the detail button's tap.
 */
using UnityEngine;
using System.Collections.Generic;

using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class CollectionListItem : ListItemBase
{
    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UITable _itemTable;

    [SerializeField]
    private List<CollectionItemCell> _itemCellList;

    [SerializeField]
    private UILabel _limitLabel;

    public Button detailButton;

    /// <summary>
    /// Row data built by the owning list: the collection plus two optional callbacks, with nulls
    /// given to all three base param arguments.
    /// </summary>
    public class Param : ListItemParam
    {
        public delegate void DetailDelegate(CollectionData collection);

        public delegate void OnItemCellClick(CollectionItemData collectionItem);

        public CollectionData collection;

        public DetailDelegate onDetail;

        public OnItemCellClick onItemCellClick;

        public Param(CollectionData collection, DetailDelegate onDetail, OnItemCellClick onRequeseItem) : base(null, null, null)
        {
            this.collection = collection;
            this.onDetail = onDetail;
            this.onItemCellClick = onRequeseItem;
        }

        /// <summary>
        /// Detail and RequestItem both skip a null callback, so the owner can pass null for either
        /// one.
        /// </summary>
        public void Detail()
        {
            if (onDetail != null) onDetail(collection);
        }

        public void RequestItem(CollectionItemData collectionItem)
        {
            if (onItemCellClick != null) onItemCellClick(collectionItem);
        }

    }

    protected Param _param;

    /// <summary>
    /// Kept so a cell's click index is resolved against the same list the cells were filled from.
    /// </summary>
    private List<CollectionItemData> _shownItemList;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired the detail button's tap and held a cell for each of a collection's three items.
        detailButton.onClicked = OnTapDetail;
        CollectionItemCell.Fill(_itemCellList, _itemTable);
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        _param = (Param)listItemParam;

        CollectionData collection = _param.collection;

        _nameLabel.text = collection.title;

        // Term and Beginner collections show their end time, formatted with the localized format
        // string; every other type hides the label.
        if (_param.collection.type == CollectionData.CollectionType.Term
           || _param.collection.type == CollectionData.CollectionType.Beginner)
        {
            var endAt = ((Param)listItemParam).collection.endAt;
            var dateFormat = Localization.instance.Get("collection_event_time");
            var dateStr = endAt.ToString(dateFormat);
            _limitLabel.text = dateStr;
            _limitLabel.gameObject.SetActive(true);
        }
        else
        {
            // 常設の場合は期限を非表示にする。
            _limitLabel.gameObject.SetActive(false);
        }

        List<CollectionItemData> collectionItemList;
        // During the first tutorial the row shows only the tutorial state's one item, whatever the
        // collection holds.
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            var tutorialService = TutorialServiceGenerated.New();
            var state = tutorialService.GetFirstTutorialState();
            collectionItemList = new List<CollectionItemData>() { state.collectionItem };
        }
        else
        {
            collectionItemList = collection.GetCollectionItemList();
        }

        _shownItemList = collectionItemList;
        // Cells beyond the item count are hidden. For example, one tutorial item with three cells
        // gives count 1, so cell 0 is set up and cells 1 and 2 are deactivated.
        int count = Mathf.Min(collectionItemList.Count, _itemCellList.Count);
        for (int i = 0; i < count; i++)
        {
            var cell = _itemCellList[i];
            var item = collectionItemList[i];
            cell.gameObject.SetActive(true);
            // The loop position i goes to the cell together with OnClickCollectionItem, which
            // indexes _shownItemList.
            cell.Setup(item, i, OnClickCollectionItem);
        }
        for (int i = count; i < _itemCellList.Count; i++)
        {
            _itemCellList[i].gameObject.SetActive(false);
        }

        _itemTable.Reposition();
    }

    private void OnTapDetail()
    {
        if (_param.onDetail != null)
        {
            _param.Detail();
        }
    }

    /// <summary>
    /// アイテムアイコンがクリックされた際に呼ばれる
    /// </summary>
    /// <param name="index">approach:1-3というデータ上の値ではなく0の値始まりのリスト上のindex</param>
    private void OnClickCollectionItem(int index)
    {
        // The index is looked up in the list shown by SetUp, including the tutorial list.
        var collectionItemDataList = _shownItemList;
        // An index outside the shown list is ignored; with two items shown, index 2 returns
        // without any callback.
        if (! (0 <= index && index < collectionItemDataList.Count) ) return;
        var tappedCollectionItemData = collectionItemDataList[index];
        _param.RequestItem(tappedCollectionItemData);
    }
}

/*
 * Creates list items in batches instead of all at once. Set stores the whole parameter list and
 * builds the first _oneTimeItems items. CheckNeedAddItem, called by the owner as the list scrolls,
 * reacts only when the panel's y has changed since the last call, and adds the next batch once the
 * last created item nears the bottom of the clipped area. Added items are placed by hand from the
 * previous item, using the size measured from the first item and the table's columns and padding.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ListContainerをベースにして、少しずつitemを生成する機能を追加したコンポーネントです。
/// スクロール位置を更新し、一番下までスクロールしたら次のitemを生成していく処理が入っております
/// _oneTimeItemsを変更することで、一回に生成するitemの数を決められます
/// </summary>
public class AutoLoadListContainer : ListContainerBase
{
    [SerializeField]
    protected int _oneTimeItems = 21;

    protected float _prePanelY;

    protected List<ListItemParam> _allItemParams = new List<ListItemParam>();
    Transform _panelTrans;
    /// <summary>
    /// Index of the parameter behind the last created item, e.g. 20 after the first batch of 21.
    /// </summary>
    protected int _currentIndex;
    protected Vector3 _itemSize = new Vector3();

    public override void Awake()
    {
        base.Awake();

        _panelTrans = scrollView.transform;
        if (panel != null)
            _panelTrans = panel.transform;
    }

    public override void Init()
    {
        base.Init();

        if (panel != null)
            _panelTrans = panel.transform;
    }

    public virtual void Set<T>(List<ListItemParam> listItemParams, bool reposition = true) where T : ListItemBase
    {
        // Example: 50 params with batches of 21 create 21 items now and leave 29 for later.
        var amount = Mathf.Min(listItemParams.Count, _oneTimeItems);
        _allItemParams.Clear();
        _allItemParams.AddRange(listItemParams);
        _currentIndex = 0;

        _prePanelY = panel.transform.localPosition.y;
        var items = base.Set<T>(amount, reposition);
        for (int i = 0; i < amount; i++)
        {
            var item = (T)items[i];
            // A reused item already showing the same parameter is not set up again.
            if (item.currentListItemParam != listItemParams[i])
                item.SetUp(listItemParams[i]);
            _currentIndex = i;
        }

        if (this.items.Count > 0)
        {
            // The first item's size is used to place every later item, so items are assumed to be
            // the same size.
            _itemSize = NGUIMath.CalculateRelativeWidgetBounds(this.items[0].transform, !itemContainerTable.hideInactive).size;
        }
    }

    public override void Clear()
    {
        _allItemParams.Clear();
        _currentIndex = 0;
        base.Clear();
    }

    public void CheckNeedAddItem<T>() where T : ListItemBase
    {
        float panelY = _panelTrans.localPosition.y;

        // もし押してスクロールのみ処理を行います
        if (
            panelY != _prePanelY
            && _allItemParams.Count != 0
            && _allItemParams.Count != _currentIndex + 1
            )
        {
            ListItemBase lastItem = items[items.Count - 1];

            Vector3 relativePos
                = panel.cachedTransform.worldToLocalMatrix.MultiplyPoint3x4(lastItem.transform.position);

            // The left side is the bottom edge of the visible area. A batch is added once the last
            // item is within 1.5 item heights of it, e.g. bottom −400 and height 100 trigger when
            // the item's y exceeds −550.
            if ((panel.clipRange.y - panel.clipRange.w * 0.5f) < relativePos.y + _itemSize.y * 1.5f)
                AddMoreItems<T>();
        }
        _prePanelY = panelY;
    }

    /// <summary>
    /// _allItemParamsの中の残りプログレスパーツからリストをCreateListItemで生成していきます
    /// </summary>
    public void AddMoreItems<T>() where T : ListItemBase
    {
        // item参照初期状態の時return
        if (_allItemParams.Count == 0)
            return;

        // Placement chains from the last created item.
        var item = items[_currentIndex];
        var padding = itemContainerTable.padding;
        var colNumber = itemContainerTable.columns;

        for (var i = 0; i < _oneTimeItems; i++)
        {
            // 全て生成し終わったらループ終了
            if (_allItemParams.Count <= _currentIndex + 1)
                return;

            // A new row starts when the item count is a multiple of the column count. With 3
            // columns and 21 items, the new item takes the x of the item three places earlier and
            // sits one item height plus twice the padding lower.
            var wrap = (items.Count % colNumber == 0);
            var newItem = CreateListItem<T>(false);
            newItem.SetUp(_allItemParams[++_currentIndex]);
            newItem.gameObject.SetActive(false);

            if (wrap)
            {
				newItem.transform.localPosition = new Vector3(items[_currentIndex - colNumber].transform.localPosition.x, item.transform.localPosition.y - _itemSize.y - 2 * padding.y, 1);
            }
            else
            {
                newItem.transform.localPosition = new Vector3(item.transform.localPosition.x + _itemSize.x + 2 * padding.x, item.transform.localPosition.y, 1);
            }
            item = newItem;
        }
    }
}

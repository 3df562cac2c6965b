/*
 * Recycles a fixed pool of row objects over a longer param list. Set keeps all params and creates
 * at most _oneTimeItems rows bound to the first params. Whenever the panel's y has moved,
 * CheckPosition checks each row. A row that has scrolled well past an edge jumps a full pool
 * height to the other end and is rebound to the param _oneTimeItems further on or back. While any
 * row moves, the scroll view's edge restriction and spring are switched off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ループ可能なリスト表示
/// debug_ret_PostListBox.prefab で使用してます
/// </summary>
public class LoopListContainer : ListContainerBase
{
    [SerializeField]
    protected int _oneTimeItems = 15;

    protected List<ListItemParam> _allItemParams = new List<ListItemParam>();
    public List<ListItemParam> allItemParams { get { return _allItemParams; } }

    private float _prePanelY;
    protected Vector3 _itemSize = new Vector3();

    private Transform _panelTrans;
    private bool _restrictWithinPanel = false;

    private SpringPanel _springPanel;

    public override void Awake()
    {
        base.Awake();
        _panelTrans = scrollView.transform;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="listItemParams"></param>
    /// <param name="reposition"></param>
    public virtual void Set<T>(List<ListItemParam> listItemParams, bool reposition = true) where T : ListItemBase
    {
        // Example: 40 params gives 15 rows, bound to params 0–14.
        int oneTimeItems = Mathf.Min(listItemParams.Count, _oneTimeItems);
        _allItemParams.Clear();
        _allItemParams.AddRange(listItemParams);

        // 起動時にCheckPositionが検知してしまう問題への対応
        _prePanelY = panel.transform.localPosition.y;

        var tempItemList = base.Set<T>(oneTimeItems, reposition);

        for (int i = 0; i < oneTimeItems; ++i) {
            var item = tempItemList[ i ] as T;
            item.paramIndex = i;
            // SetUp is skipped when a reused row already holds this same param object.
            if(item.currentListItemParam != listItemParams[ i ]){
                // 表示したい series paramに差がある場合のみ setUp を実行
                item.SetUp(listItemParams[ i ]);
            }
        }

        //アイテムの幅、高さを取得
        if (items.Count > 0) {
            // All rows are assumed to share the first row's height for the recycle thresholds and
            // the shift distance.
            _itemSize = NGUIMath.CalculateRelativeWidgetBounds(items[ 0 ].transform, !itemContainerTable.hideInactive).size;
        }
    }

    public override void Clear()
    {
        _allItemParams.Clear();
        base.Clear();
    }

    public override void CheckPosition()
    {
        float panelY = _panelTrans.localPosition.y;

        // Runs only on movement; _restrictWithinPanel stays true unless some row is recycled
        // during this pass.
        if (panelY != _prePanelY) {
            _restrictWithinPanel = true;
            foreach (var item in items) {
                CheckItemIsOutCamera(item);
            }
            scrollView.restrictWithinPanel = _restrictWithinPanel;
            if (!_restrictWithinPanel) {
                //一端にたどり着いた時に無理矢理リポジションさせないように止める
                if (_springPanel == null) {
                    _springPanel = GetComponent<SpringPanel>();
                }
                if (_springPanel != null) {
                    _springPanel.enabled = false;
                }
            }
        }
        _prePanelY = panelY;
    }

    private void CheckItemIsOutCamera(ListItemBase item)
    {
        Vector4 clipRange = panel.clipRange;
        Matrix4x4 mtx = panel.cachedTransform.worldToLocalMatrix;
        Vector3 localCameraPos = mtx.MultiplyPoint3x4(item.transform.position);
        // clipRange.y is the clip centre and w its height. With y 0, w 600 and a row height of
        // 100, a row moves once its y passes 300 + 120 = 420, but only if a param 15 further on
        // exists.
        if (clipRange.y + clipRange.w * 0.5f + _itemSize.y * 1.2f < localCameraPos.y && item.paramIndex + _oneTimeItems < _allItemParams.Count) {
            _restrictWithinPanel = false;
            SwitchItemToBottom(item);
        } else if (clipRange.y - clipRange.w * 0.5f - _itemSize.y * 1.2f > localCameraPos.y && item.paramIndex >= _oneTimeItems) {
            _restrictWithinPanel = false;
            SwitchItemToUp(item);
        }
    }

    private void SwitchItemToBottom(ListItemBase item)
    {
        Vector3 position = item.transform.localPosition;
        float padding = itemContainerTable.padding.y;
        // The shift is the row height plus twice the padding, times the number of rows in the
        // pool; integer division means 15 items in 2 columns move by 7 rows.
        item.transform.localPosition = new Vector3(position.x, position.y - (_itemSize.y + padding * 2.0f) * (_oneTimeItems / itemContainerTable.columns), position.z);

        item.paramIndex += _oneTimeItems;
        item.SetUp(_allItemParams[ item.paramIndex ]);
    }

    private void SwitchItemToUp(ListItemBase item)
    {
        Vector3 position = item.transform.localPosition;
        float padding = itemContainerTable.padding.y;
        item.transform.localPosition = new Vector3(position.x, position.y + (_itemSize.y + padding * 2.0f) * (_oneTimeItems / itemContainerTable.columns), position.z);

        item.paramIndex -= _oneTimeItems;
        item.SetUp(_allItemParams[ item.paramIndex ]);
    }
}

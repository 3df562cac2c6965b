/*
 * Runs a list whose rows can expand. Expand tweens the chosen row up to a target point, pushes the
 * rows above and below it toward hide targets, locks scrolling and freezes item activity updates;
 * Collapse tweens every row back to the position saved before its first move. Both schedule
 * ToggleComplete after toggleDuration, which clears isAnimating and, only when collapsed, unlocks
 * scrolling and item updates. Clicks are ignored while a scene changes or an animation runs, and
 * otherwise go out through onItemClick.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// トグルアイテムを並べたリストのクラス
/// </summary>
public class ToggleListContainer : ListContainerBase
{
    public delegate void OnItemClick(ToggleListItem.ToggleItemParam param);
    public event OnItemClick onItemClick;

    public delegate void OnExpand(int index);
    public event OnExpand onExpand;

    public delegate void OnCollapse(int index);
    public event OnCollapse onCollapse;

    public delegate void OnToggleComplete(int index);
    public event OnToggleComplete onToggleComplete;

    public float toggleDuration = 0.25f; // トグルの演出にかける時間
    public EaseType expandEaseType = EaseType.EaseOutCubic; // 拡大する際のイージング
    public EaseType collapseEaseType = EaseType.EaseOutCubic; // 圧縮する際のイージング

    /// <summary>
    /// Visible row count; Expand moves at most this number minus one rows on each side of the
    /// selected row.
    /// </summary>
    [SerializeField]
    private int _numberOfShowingItem; // 表示数

    [SerializeField]
    private Transform _selectedTarget; // 拡大したトグルアイテムの移動位置

    [SerializeField]
    private Transform _topHideTarget; // 上にないトグルアイテムの移動位置

    [SerializeField]
    private Transform _bottomHideTarget; // 下にないトグルアイテムの移動位置

    public bool isExpanding { get; private set; } // 拡大することを意図しているトグルアイテムがあるかどうか
    public int selectedIndex { get; private set; } // 拡大することを意図しているトグルアイテムのインデックス
    public bool isAnimating { get; private set; } // アニメーション中かどうか

    /// <summary>
    /// Item-activity mode captured in Awake, so Reset and ToggleComplete can restore it after
    /// Expand sets None.
    /// </summary>
    private UpdateItemStateOn _originCheckActiveItem;

    public override void Awake()
    {
        base.Awake();

        _originCheckActiveItem = checkActiveItem;
    }

    /// <summary>
    /// 拡大の意図をリセット
    /// </summary>
    public void Reset()
    {
        // Only flags and scrolling are reset; rows are not moved and a pending ToggleComplete
        // still runs.
        isAnimating = false;

        isExpanding = false;

        // リストを操作できるように
        scrollView.enabled = true;

        checkActiveItem = _originCheckActiveItem;
    }

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="itemParams">多態化したアイテムのパラメーター</param>
    public virtual void Set(List<object>  itemParams, bool reposition = true)
    {
        for (int i = 0; i < itemParams.Count; i++)
        {
            // Each row gets its list position as index and the shared OnItemClicked as its select
            // callback.
            ToggleListItem.ToggleItemParam param = new ToggleListItem.ToggleItemParam(i, itemParams[i], OnItemClicked);
            SetListItem(param);
        }

        // Table layout and scroll offset are updated once, after all rows are added.
        if (reposition)
        {
            table.Reposition();
            scrollView.ResetPosition();
        }
    }

    public virtual void SetListItem(ToggleListItem.ToggleItemParam param)
    {
        ToggleListItem listItem = this.CreateListItem<ToggleListItem>(false);
        listItem.SetUp(param);
    }

    /// <summary>
    /// サブクラスでアイテムクリックの処理をオーバーライドするメソッド
    /// </summary>
    protected virtual void OnItemClicked(object param)
    {
        // Clicks during a scene change or a toggle tween are dropped, so an expand cannot start
        // mid-animation.
        if (SceneManager.Instance.isChanging || isAnimating)
        {
            return;
        }

        if (onItemClick != null)
        {
            ToggleListItem.ToggleItemParam item = (ToggleListItem.ToggleItemParam)param;
            onItemClick(item);
        }
    }

    /// <summary>
    /// 指定インデックスのトグルアイテムを拡大する
    /// </summary>
    /// <param name="index"></param>
    public void Expand(int index)
    {
        isAnimating = true;
        isExpanding = true;
        this.selectedIndex = index;

        if (onExpand != null)
        {
            onExpand(index);
        }

        // 選択項目以外のアイテムの変更を避けるため
        checkActiveItem = UpdateItemStateOn.None;

        // スクロール不可に
        scrollView.enabled = false;
        
        // 指定のトグルアイテムを上に持っていく
        ToggleListItem item = (ToggleListItem)GetItemAt(index, true);
        // Only y changes. Example: target y 2.0 and row y -0.5 give movement 2.5, so the row ends
        // at y 2.0.
        float movement = _selectedTarget.position.y - item.transform.position.y;
        Vector3 position = item.transform.position;
        position.y += movement;
        item.MoveTo(position, toggleDuration, expandEaseType);

        // 上の指定のトグルアイテムを上に持っていく
        List<ToggleListItem> topItems = GetTopItems(index);
        
        // All rows above move by the same amount, chosen so the nearest one (last in the list)
        // lands on the top hide target, which keeps their spacing.
        if (topItems.Count > 0)
        {
            Transform lastTopItemTransform = topItems[topItems.Count - 1].transform;
            float topMovement = _topHideTarget.position.y - lastTopItemTransform.position.y;

            foreach (ToggleListItem topItem in topItems)
            {
                Vector3 topItemPosition = topItem.transform.position;
                topItemPosition.y += topMovement;
                topItem.MoveTo(topItemPosition, toggleDuration, expandEaseType);
            }
        }
        
        // 下の指定のトグルアイテムを下に持っていく
        List<ToggleListItem> bottomItems = GetBottomItems(index);
        
        if (bottomItems.Count > 0)
        {
            // The first bottom row is the one directly below the selection; it lands on the bottom
            // hide target and the rest follow at the same spacing.
            Transform lastBottomItemTransform = bottomItems[0].transform;
            float bottomMovement = _bottomHideTarget.position.y - lastBottomItemTransform.position.y;

            foreach (ToggleListItem bottomItem in bottomItems)
            {
                Vector3 bottomItemPosition = bottomItem.transform.position;
                bottomItemPosition.y += bottomMovement;
                bottomItem.MoveTo(bottomItemPosition, toggleDuration, expandEaseType);
            }
        }

        CancelInvoke(); // 予約済みのメソッドがあると二重に呼ばれる可能性があるので
        // Expand and Collapse called within toggleDuration of each other leave a single
        // ToggleComplete, timed from the latest call.
        Invoke("ToggleComplete", toggleDuration);
    }

    /// <summary>
    /// 最後に選択したトグルアイテムを戻す
    /// </summary>
    public void Collapse()
    {
        // After the first call, repeated calls do nothing until another Expand.
        if (isExpanding)
        {
            Collapse(selectedIndex);
        }
    }

    /// <summary>
    /// 指定インデックスのトグルアイテムの拡大した状態を戻す
    /// </summary>
    /// <param name="index"></param>
    private void Collapse(int index)
    {
        // isExpanding is cleared at once so ToggleComplete restores scrolling and item updates;
        // every row is asked to restore, but only rows with a saved position move.
        isAnimating = true;
        isExpanding = false;
        if (onCollapse != null)
        {
            onCollapse(index);
        }

        // 拡大したトグルアイテムを元に戻す
        foreach (ToggleListItem item in items)
        {
            item.RestorePosition(toggleDuration, collapseEaseType);
        }

        CancelInvoke(); // 予約済みのメソッドがあると二重に呼ばれる可能性があるので
        Invoke("ToggleComplete", toggleDuration);
    }

    /// <summary>
    /// トグルアニメーションが終わった時の処理
    /// </summary>
    private void ToggleComplete()
    {
        isAnimating = false;

        // 拡大していたらスクロールビューは操作不可に
        scrollView.enabled = !isExpanding;

        if (!isExpanding)
        {
            // 拡大していない時
            checkActiveItem = _originCheckActiveItem;
        }

        if (onToggleComplete != null)
        {
            // Reports selectedIndex after a collapse too, where it is the index last expanded.
            onToggleComplete(selectedIndex);
        }
    }

    /// <summary>
    /// 指定のトグルアイテムの上に表示できるトグルアイテム一覧を取得する
    /// </summary>
    private List<ToggleListItem> GetTopItems(int index)
    {
        // Example: with 4 visible rows and index 6, rows 3 to 5 are above and rows 7 to 9 below;
        // ranges past either end yield fewer rows.
        int topItemCount = _numberOfShowingItem - 1;
        return GetRangeItems(index - topItemCount, index - 1);
    }

    /// <summary>
    /// 指定のトグルアイテムの下に表示できるトグルアイテム一覧を取得する
    /// </summary>
    private List<ToggleListItem> GetBottomItems(int index)
    {
        int bottomItemCount = _numberOfShowingItem - 1;
        return GetRangeItems(index + 1, index + bottomItemCount);
    }

    private List<ToggleListItem> GetRangeItems(int beginIndex, int endIndex)
    {
        List<ToggleListItem> items = new List<ToggleListItem>();

        // Keeps rows inside the inclusive range, so negative or too-large bounds need no clamping.
        for (int i = 0; i < this.items.Count; i++)
        {
            if  (beginIndex <= i  &&  i <= endIndex)
            {
                items.Add((ToggleListItem)this.items[i]);
            }
        }

        return items;
    }
}

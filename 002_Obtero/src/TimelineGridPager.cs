/*
 * Pages a list of GridItemParams through a fixed set of cloned items, _showCount at a time, with
 * left and right buttons and a row of page balls. Setup clones the items on its first call, stores
 * the list and draws the page at _index. The buttons shift _index by one page, wrapping at both
 * ends, and redraw with slide animations. Both buttons stay disabled while a page animates and are
 * re-enabled in its callback. Every read of dataList leaves out the entries whose IsShow is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Util;

/// <summary>
/// TimelineGridの一部分ずつ表示するぺージャ
/// </summary>
public class TimelineGridPager : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Items per page, which is also the number of clones made. Held sets it only while it is still
    /// 0.
    /// </summary>
    [SerializeField]
    private int _showCount;

    [SerializeField]
    private UIGrid _grid;

    //ページャのボタン
    [SerializeField]
    private Button _leftButton;
    [SerializeField]
    private Button _rightButton;

    //グリッドアイテムのプレハブ
    [SerializeField]
    private TimelineGridItemBase _prefab;

    // ページ数を表すボール
    [SerializeField]
    private UITable _ballTable;
    [SerializeField]
    private AlignObject _ballTableAlignObject;
    [SerializeField]
    private DTFGridPagerIcon _ballPrefab;
    /// <summary>
    /// One ball per page, rebuilt together with the children of _ballTable.
    /// </summary>
    private List<DTFGridPagerIcon> _balls = new List<DTFGridPagerIcon>();

    // グリッドに表示するアイテムのリスト
    private List<TimelineGridItemBase.GridItemParam> _dataList;
    private List<TimelineGridItemBase.GridItemParam> dataList
    {
        get
        {
            if (_dataList != null)
            {
                // FindAll returns a new list on each read, so counts and indexes below refer to
                // shown entries only, and changes to the result do not reach _dataList.
                return _dataList.FindAll(m => m.IsShow());
            }
            return null;
        }
        set
        {
            _dataList = value;
        }
    }

    // グリッドアイテムのリスト
    private List<TimelineGridItemBase> _items = new List<TimelineGridItemBase>();
    public List<TimelineGridItemBase> items
    {
        get { return _items; }
    }

    /// <summary>
    /// Index in the filtered list of the first entry on the current page. The buttons move it in
    /// steps of _showCount.
    /// </summary>
    private int _index = 0;

    public bool pagerEnable
    {
        get
        {
            // Reports enabled only when both buttons exist and both are enabled.
            return (this._leftButton != null && this._rightButton != null) ? (this._leftButton.IsEnabled && this._rightButton.IsEnabled) : false;
        }
        set
        {
            if (this._leftButton != null && this._rightButton != null)
            {
                this._leftButton.IsEnabled = this._rightButton.IsEnabled = value;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps(new GameObject[] { _leftButton.gameObject, _rightButton.gameObject }, new string[] { "OnLeftButtonClick", "OnRightButtonClick" });
    }

    /// <summary>The pager as its prefab file held it: its grid, page buttons, the items a page shows and the item's prefab.</summary>
    public void Held(int showCount, TimelineGridItemBase itemPrefab)
    {
        // Each field is filled only when empty, so values already set on the object win. The right
        // button is created only together with a missing left one.
        if (_grid == null) _grid = NGUITools.AddChild<UIGrid>(gameObject);
        if (_leftButton == null) { _leftButton = NGUITools.AddChild<Button>(gameObject); _leftButton.name = "_leftButton"; _rightButton = NGUITools.AddChild<Button>(gameObject); _rightButton.name = "_rightButton"; }
        if (_showCount == 0) _showCount = showCount;
        if (_prefab == null) _prefab = itemPrefab;
    }

    public override void Init()
    {
        base.Init();

        // The page buttons show only when there are more entries than one page holds.
        if (_leftButton != null)
            _leftButton.gameObject.SetActive(dataList != null && dataList.Count > _showCount);

        if (_rightButton != null)
            _rightButton.gameObject.SetActive(dataList != null && dataList.Count > _showCount);
    }


    public override void Format()
    {
        if (_leftButton != null)
            _leftButton.gameObject.SetActive(false);

        if (_rightButton != null)
            _rightButton.gameObject.SetActive(false);

        if (_ballTable != null)
        {
            // The ball objects are destroyed and both lists cleared, so the next UpdateContent
            // builds the balls afresh.
            foreach (var tf in _ballTable.children)
            {
                if (tf != null)
                {
                    GameObject.Destroy(tf.gameObject);
                }
            }
            _ballTable.children.Clear();
        }

        _balls.Clear();

        base.Format();
    }

    /// <summary>
    /// 初期セットアップ
    /// </summary>
    /// <param name="list">アイテムリスト</param>
    /// <param name="isUpdateContent">初期状態で表示するかどうか</param>
    public void Setup(System.Action callback, List<TimelineGridItemBase.GridItemParam> list, bool isUpdateContent = true)
    {
        // Clones are made only on the first Setup and reused later, so _showCount, _prefab and
        // _grid must be set before that first call.
        if (items.Count <= 0)
        {
            //グリッドに収めるアイテムの作成
            for (int i = 0; i < _showCount; i++)
            {
                //GridItemを複製
                var item = ObjectUtil.CloneGameObject<TimelineGridItemBase>(_prefab, _grid.transform);
                item.gameObject.name = string.Format("Item_{00:0}", i);
                item.SetSlidePosition(TimelineGridItemBase.SlideDirection.Right);
                item.gameObject.SetActive(false);
                _items.Add(item);
            }
            _grid.Reposition();
        }

        // This runs before the new list is stored, so it reads the previous list. Only when that
        // list had more than a page does it set the buttons from the new list's count.
        if (dataList != null)
        {
            if (dataList.Count > _showCount)
            {
                if (_leftButton != null)
                    _leftButton.gameObject.SetActive(list.Count > _showCount);
                if (_rightButton != null)
                    _rightButton.gameObject.SetActive(list.Count > _showCount);
            }
        }

        dataList = list;
        // _index carries over when it still falls inside the new list; otherwise the pager returns
        // to the first page.
        if (dataList == null || _index >= dataList.Count)
        {
            _index = 0;
        }
        if (isUpdateContent == true)
        {
            // The first draw happens without animation.
            this.UpdateContent(false, TimelineGridItemBase.SlideDirection.Right, callback);
        }
    }

    /// <summary>
    /// 表示するグリッドアイテムの更新
    /// </summary>
    /// <param name="isSlidein">スライドをアニメーションするかどうか</param>
    /// <param name="direction">スライドの方向</param>
    public Coroutine UpdateContent(bool isSlidein, TimelineGridItemBase.SlideDirection direction, System.Action callback)
    { return StartCoroutine(CoUpdateContent(isSlidein, direction, callback)); }

    /// <summary>
    /// Slides the old items out, fills the clones from the page at _index, slides them in, then
    /// updates the buttons and page balls and calls callback. Clones with no entry are hidden.
    /// </summary>
    private IEnumerator CoUpdateContent(bool isSlidein, TimelineGridItemBase.SlideDirection direction, System.Action callback)
    {
        //アウトアニメーション
        if (isSlidein == true && items.Count > 0)
        {
            int compCount = 0;

            //文字列が左からくるように逆からアニメさせる
            for (int i = 0; i < _items.Count; i++)
            {
                // Each old item leaves toward the side opposite direction, so a Right page move
                // sends them out to the Left.
                int lIndex = direction == TimelineGridItemBase.SlideDirection.Left ? _items.Count - 1 - i : i;
                _items[lIndex].SlideOut(direction == TimelineGridItemBase.SlideDirection.Left ? TimelineGridItemBase.SlideDirection.Right : TimelineGridItemBase.SlideDirection.Left,
                    () => { compCount++; });
            }

            while (compCount < _items.Count - 1) { yield return 0; }
        }
        //文字列をセット
        if (dataList != null && dataList.Count > 0 && _items.Count > 0)
        {
            int setCount = 0;
            int skipCount = 0;
            // skipCount widens the range by one for each entry whose IsShow is false, so a page
            // still fills up to _showCount items. Example: _index 4, _showCount 4 and one hidden
            // entry at 5 reads entries 4 to 8.
            for (int i = _index; i < _index + _showCount + skipCount; i++)
            {
                if (i < dataList.Count)
                {
                    if (dataList[i].IsShow() == true)
                    {
                        _items[setCount].gameObject.SetActive(true);
                        _items[setCount].content.gameObject.SetActive(true);
                        _items[setCount].Setup(dataList[i]);
                        setCount++;
                    }
                    else
                    {
                        skipCount++;
                    }
                }
            }

            // Clones after the last filled one are hidden, as on a short final page.
            for (int i = setCount; i < _showCount; i++)
            {
                _items[i].gameObject.SetActive(false);
            }

            _grid.Reposition();

            if (isSlidein == true)
            {
                int compCount = 0;

                //表示したい文字列がスライドインする方向に応じて、スライドさせる順番を逆からにする
                for (int i = 0; i < setCount; i++)
                {
                    int lIndex = direction == TimelineGridItemBase.SlideDirection.Left ? setCount - 1 - i : i;
                    _items[lIndex].SlideIn(direction, () => { compCount++; });

                    // Each item starts a third of a slide after the one before it, so the items
                    // arrive staggered.
                    yield return new WaitForSeconds(TimelineGridItemBase.slideInDuration / 3);
                }

                // Buttons, balls and callback wait until every slide-in has finished.
                while (compCount < setCount) { yield return 0; }
            }
            else
            {
                for (int i = 0; i < setCount; i++)
                {
                    _items[i].SlideComplete();
                }
            }

            if (_leftButton != null)
                _leftButton.gameObject.SetActive(dataList.Count > _showCount);
            if (_rightButton != null)
                _rightButton.gameObject.SetActive(dataList.Count > _showCount);
        }
        else
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(false);
            }
        }

        if (_ballPrefab != null && _ballTable != null)
        {
            // Ceiling of count over page size: 10 entries at 4 a page gives 3 balls, and _index 8
            // lights ball 8 / 4 = 2.
            int ballCount = dataList.Count % _showCount == 0 ? dataList.Count / _showCount : dataList.Count / _showCount + 1;
            int index = _index / _showCount;

            if (ballCount > 1)
            {
                _ballTable.gameObject.SetActive(true);

                // The balls are rebuilt only when the page count changes; otherwise only the lit
                // ball moves.
                if (ballCount != _ballTable.children.Count)
                {
                    foreach (var tf in _ballTable.children)
                    {
                        if (tf != null)
                        {
                            GameObject.Destroy(tf.gameObject);
                        }
                    }
                    _ballTable.children.Clear();
                    _balls.Clear();

                    for (int i = 0; i < ballCount; i++)
                    {
                        var ball = ObjectUtil.CloneGameObject<DTFGridPagerIcon>(_ballPrefab, _ballTable.transform);
                        _balls.Add(ball);
                        ball.SetActive(i == index);
                        ball.gameObject.name = string.Format("{0:0000_ball}", i);
                    }

                    this.AlignTableReposition();
                }
                else
                {
                    for (int i = 0; i < _balls.Count; i++)
                    {
                        _balls[i].SetActive(i == index);
                    }
                }
            }
            else
            {
                _ballTable.gameObject.SetActive(false);
            }
        }

        if (callback != null)
        {
            callback();
        }
    }

    private void AlignTableReposition()
    {
        if (_ballTableAlignObject != null)
        {
            StartCoroutine(CoDelayReposition());
        }
    }

    private IEnumerator CoDelayReposition()
    {
        // Destroy takes effect at the end of the frame, so the wait lets removed balls leave
        // before the table and align object are repositioned.
        yield return new WaitForFixedUpdate();

        _ballTable.Reposition();
        foreach (var ball in _balls)
        {
            ball.MarkAsChangedLite();
        }

        _ballTableAlignObject.Reposition();
    }

    private void OnLeftButtonClick()
    {
        // Both buttons are disabled until the slide finishes, so a second tap cannot start another
        // page change partway through.
        if (this._leftButton != null) { this._leftButton.IsEnabled = false; }
        if (this._rightButton != null) { this._rightButton.IsEnabled = false; }

        // Example with 10 entries at 4 a page: from 0 the index goes to -4, then to 10 - 10 % 4 =
        // 8, the last page. With 8 entries it goes to 8 - 4 = 4.
        _index -= _showCount;

        if (_index < 0)
        {
            if (dataList.Count % _showCount > 0)
            {
                _index = dataList.Count - dataList.Count % _showCount;
            }
            else
            {
                _index = dataList.Count - _showCount;
            }

            // Only an empty list reaches this point, where 0 - _showCount is clamped back to 0.
            if (_index < 0)
            {
                _index = 0;
            }
        }

        this.UpdateContent(true, TimelineGridItemBase.SlideDirection.Left, () =>
        {
            if (this._leftButton != null) { this._leftButton.IsEnabled = true; }
            if (this._rightButton != null) { this._rightButton.IsEnabled = true; }
        });
    }

    private void OnRightButtonClick()
    {
        if (this._leftButton != null) { this._leftButton.IsEnabled = false; }
        if (this._rightButton != null) { this._rightButton.IsEnabled = false; }

        // Moving past the end wraps to the first page: with 10 entries at 4 a page, 8 goes to 12
        // and then to 0.
        _index += _showCount;

        if (_index >= dataList.Count)
        {
            _index = 0;
        }

        this.UpdateContent(true, TimelineGridItemBase.SlideDirection.Right, () =>
        {
            if (this._leftButton != null) { this._leftButton.IsEnabled = true; }
            if (this._rightButton != null) { this._rightButton.IsEnabled = true; }
        });
    }
}

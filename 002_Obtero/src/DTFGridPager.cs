/*
 * Shows a list of grid entries a page at a time in a fixed number of slots, with left and right
 * buttons to page through it and a row of page dots. Setup clones the slots once, stores the list
 * and calls UpdateContent, whose coroutine slides the old slots out, fills the slots from the
 * start index _index while skipping entries hidden by IsShow, and slides them back in. It then
 * refreshes the buttons and dots and runs the caller's callback. SetPrevPage and SetNextPage move
 * _index by one page and wrap at either end, and the button handlers disable both buttons until
 * the slide finishes.
 */
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DTFGridPager : BaseScript
{
    /// <summary>
    /// Slots per page. Held sets it only while it is still zero, and the page-count and wrap
    /// arithmetic divides by it, so it must be above zero before paging.
    /// </summary>
    [SerializeField] protected int _showCount;
    public int showCount { get { return _showCount; } }

    [SerializeField] private UIGrid _grid;
    [SerializeField] private Button _leftButton;
    [SerializeField] private Button _rightButton;

    [SerializeField] private DTFGridItemBase _prefab;
    protected virtual DTFGridItemBase prefab { get { return _prefab; } }

    [SerializeField] protected UITable _ballTable;
    [SerializeField] private DTFGridPagerIcon _ballPrefab;

    /// <summary>
    /// Page dots in page order, kept in step with _ballTable's children so UpdatePagerIcon can
    /// relight them without rebuilding.
    /// </summary>
    private List<DTFGridPagerIcon> _balls = new List<DTFGridPagerIcon>();

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps(new GameObject[] { _leftButton.gameObject, _rightButton.gameObject }, new string[] { "OnLeftButtonClick", "OnRightButtonClick" });
    }

    /// <summary>The pager as its prefab file held it: its grid, page buttons, the items a page shows and the item's prefab.</summary>
    public void Held(int showCount, DTFGridItemBase itemPrefab)
    {
        // Each field is filled only when still unset, so values already set on the prefab win, and
        // missing parts are created as children of this object. Setup needs _grid, _showCount and
        // the prefab, so this has to run before it.
        if (_grid == null) _grid = NGUITools.AddChild<UIGrid>(gameObject);
        // The right button is created only together with the left one, when the left is missing.
        if (_leftButton == null) { _leftButton = NGUITools.AddChild<Button>(gameObject); _leftButton.name = "_leftButton"; _rightButton = NGUITools.AddChild<Button>(gameObject); _rightButton.name = "_rightButton"; }
        if (_showCount == 0) _showCount = showCount;
        if (_prefab == null) _prefab = itemPrefab;
    }

    private List<DTFGridItemBase.GridItemParam> _dataList;
    public List<DTFGridItemBase.GridItemParam> dataList
    {
        get
        {
            // Each read builds a new list of only the entries whose IsShow() is true, so paging
            // counts and indexes refer to visible entries; null when no list is set.
            return _dataList != null ? _dataList.FindAll(m => m.IsShow()) : null;
        }
        set
        {
            _dataList = value;
        }
    }

    public List<DTFGridItemBase.GridItemParam> allDataList
    {
        get { return _dataList; }
    }

    /// <summary>
    /// Slots created once by the first Setup, _showCount of them, and reused for every page.
    /// </summary>
    private List<DTFGridItemBase> _items = new List<DTFGridItemBase>();
    public List<DTFGridItemBase> items { get { return _items; } }

    /// <summary>
    /// Index in the visible list of the first entry on the current page.
    /// </summary>
    private int _index;

    public bool pagerEnable
    {
        get
        {
            return _leftButton != null && _rightButton != null ? _leftButton.IsEnabled && _rightButton.IsEnabled : false;
        }
        set
        {
            if (_leftButton != null && _rightButton != null)
            {
                _leftButton.IsEnabled = _rightButton.IsEnabled = value;
            }
        }
    }

    public override void Init()
    {
        base.Init();
        UpdatePagerButton();
    }

    /// <summary>
    /// Hides both page buttons and destroys every page dot before the base cleanup; the slots in
    /// _items stay.
    /// </summary>
    public override void Format()
    {
        if (_leftButton != null)
        {
            _leftButton.gameObject.SetActive(false);
        }
        if (_rightButton != null)
        {
            _rightButton.gameObject.SetActive(false);
        }
        if (_ballTable != null)
        {
            foreach (Transform child in _ballTable.children)
            {
                if (child != null)
                {
                    Destroy(child.gameObject);
                }
            }
            // Clearing the child list lets the next UpdatePagerIcon see zero dots and rebuild
            // them.
            _ballTable.children.Clear();
        }
        _balls.Clear();

        base.Format();
    }

    public void Setup(System.Action callback, List<DTFGridItemBase.GridItemParam> list, bool isUpdateContent = true, int? index = null)
    {
        // Only the first call builds slots: clones named Item_0, Item_1 and so on, parked at the
        // right slide position and hidden until UpdateContent fills them.
        if (items.Count <= 0)
        {
            for (int ii = 0; ii < _showCount; ii++)
            {
                var item = Beltelio.Util.ObjectUtil.CloneGameObject<DTFGridItemBase>(prefab, _grid.transform);
                item.gameObject.name = string.Format("Item_{00:0}", ii);
                item.SetSlidePosition(DTFGridItemBase.SlideDirection.Right);
                item.gameObject.SetActive(false);
                _items.Add(item);
            }
            _grid.Reposition();
        }

        if (dataList != null && dataList.Count > _showCount)
        {
            UpdatePagerButton();
        }

        dataList = list;

        // No slide here, so the slots are filled and snapped in place; a given index replaces the
        // page start.
        if (isUpdateContent)
        {
            UpdateContent(false, DTFGridItemBase.SlideDirection.Right, callback, index);
        }
    }

    public Coroutine UpdateContent(bool isSlidein, DTFGridItemBase.SlideDirection direction, System.Action callback, int? index = null)
    {
        if (index != null)
        {
            _index = (int)index;
        }
        return StartCoroutine(CoUpdateContent(isSlidein, direction, callback));
    }
    private IEnumerator CoUpdateContent(bool isSlidein, DTFGridItemBase.SlideDirection direction, System.Action callback)
    {
        // When sliding, every slot first slides out opposite to the page move, last slot first for
        // Left, and the coroutine waits until each slot's callback has fired.
        if (isSlidein)
        {
            if (items.Count > 0)
            {
                var compCount = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    var index = direction == DTFGridItemBase.SlideDirection.Left ? _items.Count - 1 - i : i;
                    _items[index].SlideOut(direction == DTFGridItemBase.SlideDirection.Left ? DTFGridItemBase.SlideDirection.Right : DTFGridItemBase.SlideDirection.Left, () =>
                    {
                        compCount++;
                    });
                }
                //全員スライドが終わるまで待つ
                while (compCount < _items.Count)
                {
                    yield return 0;
                }

            }
        }

        if (dataList != null)
        {
            if (_items.Count > 0)
            {
                var setCount = 0;
                var skipCount = 0;
                // Indexを含むページからすべての値が表示できないときは表示できるまで前ページに戻る
                while (true)
                {
                    // Counts the visible entries on the page starting at _index; the loop bound
                    // grows by one per hidden entry, so a page can still get up to _showCount
                    // shown entries.
                    setCount = 0;
                    skipCount = 0;
                    for (int i = _index; i < _index + _showCount + skipCount; i++)
                    {
                        if (i < dataList.Count)
                        {
                            if (dataList[i].IsShow())
                            {
                                setCount++;
                            }
                            else
                            {
                                skipCount++;
                            }
                        }
                    }
                    // An empty page steps back a page and counts again, stopping once SetPrevPage
                    // wraps. With 10 entries, 4 per page and _index 12 the page is empty, so
                    // _index drops to 8, which holds entries 8 and 9.
                    if (setCount <= 0)
                    {
                        if (SetPrevPage())
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Same walk as above, now giving each visible entry the next free slot; setCount
                // never passes _showCount, so _items[setCount] stays in range.
                setCount = 0;
                skipCount = 0;
                for (int i = _index; i < _index + _showCount + skipCount; i++)
                {
                    if (i < dataList.Count)
                    {
                        if (dataList[i].IsShow())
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

                // Slots past the last filled one are hidden, e.g. a last page of 2 entries hides
                // slots 2 and 3.
                for (int i = setCount; i < _showCount; i++)
                {
                    _items[i].gameObject.SetActive(false);
                }

                _grid.Reposition();

                if (isSlidein)
                {
                    var compCount = 0;
                    // Slots start sliding in a third of slideInDuration apart, last first for
                    // Left, and the wait below lasts until every filled slot reports completion.
                    for (int i = 0; i < setCount; i++)
                    {
                        int index = direction == DTFGridItemBase.SlideDirection.Left ? setCount - 1 - i : i;
                        _items[index].SlideIn(direction, () =>
                        {
                            compCount++;
                        });

                        yield return new WaitForSeconds(DTFGridItemBase.slideInDuration / 3);
                    }

                    //全員スライドが終わるまで待つ
                    while (compCount < setCount)
                    {
                        yield return 0;
                    }
                }
                else
                {
                    // Without sliding, each filled slot is snapped to its finished state.
                    for (int i = 0; i < setCount; i++)
                    {
                        _items[i].SlideComplete();
                    }
                }


            }
            UpdatePagerButton();
        }

        UpdatePagerIcon();

        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// Both buttons show only when the visible list holds more than one page: with 4 slots, 5
    /// entries show them and 4 hide them.
    /// </summary>
    protected virtual void UpdatePagerButton()
    {
        if (_leftButton != null)
        {
            _leftButton.gameObject.SetActive(dataList != null && dataList.Count > _showCount);
        }
        if (_rightButton != null)
        {
            _rightButton.gameObject.SetActive(dataList != null && dataList.Count > _showCount);
        }
    }

    protected virtual void UpdatePagerIcon()
    {
        if (_ballPrefab != null && _ballTable != null)
        {
            // Pages round up: 10 entries at 4 per page give 10/4 + 1 = 3 pages, and _index 8
            // lights the third dot (8/4 = 2).
            var pageCount = dataList.Count % _showCount == 0 ? dataList.Count / _showCount : dataList.Count / _showCount + 1;
            var index = _index / _showCount;

            // Dots are rebuilt only when the page count changed; otherwise only the lit one moves.
            if (pageCount != _ballTable.children.Count)
            {
                foreach (Transform child in _ballTable.children)
                {
                    if (child != null)
                    {
                        Destroy(child.gameObject);
                    }
                }

                _ballTable.children.Clear();
                _balls.Clear();

                for (int i = 0; i < pageCount; ++i)
                {
                    var instanceBall = Beltelio.Util.ObjectUtil.CloneGameObject<DTFGridPagerIcon>(_ballPrefab, _ballTable.transform);
                    _balls.Add(instanceBall);
                    instanceBall.SetActive(i == index);
                    instanceBall.gameObject.name = string.Format("{0:0000_ball}", i);
                }

                _ballTable.Reposition();
            }
            else
            {
                for (int i = 0; i < _balls.Count; ++i)
                {
                    _balls[i].SetActive(i == index);
                }
            }
        }
    }

    /// <summary>
    /// Both buttons stay disabled until the slide's callback, so a second tap cannot start another
    /// page change mid-slide; SetPrevPage runs first so UpdateContent fills the new page.
    /// </summary>
    private void OnLeftButtonClick()
    {
        if (_leftButton != null)
        {
            _leftButton.IsEnabled = false;
        }
        if (_rightButton != null)
        {
            _rightButton.IsEnabled = false;
        }

        SetPrevPage();

        UpdateContent(true, DTFGridItemBase.SlideDirection.Left, () =>
        {
            if (_leftButton != null)
            {
                _leftButton.IsEnabled = true;
            }
            if (_rightButton != null)
            {
                _rightButton.IsEnabled = true;
            }
        });
    }

    /// <summary>
    /// Moves _index back one page and returns true when it wrapped to the last page. With 10
    /// entries and 4 per page, 0 becomes 10 - 10 % 4 = 8; with 8 entries it becomes 8 - 4 = 4; with
    /// none it is clamped to 0.
    /// </summary>
    private bool SetPrevPage()
    {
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
            if (_index < 0)
            {
                _index = 0;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of OnLeftButtonClick, paging forward and sliding right.
    /// </summary>
    private void OnRightButtonClick()
    {
        if (_leftButton != null)
        {
            _leftButton.IsEnabled = false;
        }
        if (_rightButton != null)
        {
            _rightButton.IsEnabled = false;
        }

        SetNextPage();

        UpdateContent(true, DTFGridItemBase.SlideDirection.Right, () =>
        {
            if (_leftButton != null)
            {
                _leftButton.IsEnabled = true;
            }
            if (_rightButton != null)
            {
                _rightButton.IsEnabled = true;
            }
        });
    }

    /// <summary>
    /// Returns true when the step passes the end and wraps to 0, e.g. 8 + 4 = 12 with 10 entries
    /// gives 0.
    /// </summary>
    private bool SetNextPage()
    {
        _index += _showCount;
        if (_index >= dataList.Count)
        {
            _index = 0;
            return true;
        }
        return false;
    }

}

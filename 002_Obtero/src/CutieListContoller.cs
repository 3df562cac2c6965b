/*
 * Drives a paged cutie list that slides between pages using two desks. The primary desk is on
 * screen, while the secondary desk is loaded with the next or previous page, slid in, and then
 * swapped in as primary. Setup builds the list data and shows the first page. Page buttons and
 * horizontal flicks both go through ChangePage, and after each slide UpdateButtons sets the arrow
 * buttons and pager balls from the primary desk's head index. The list data is created in Setup
 * and disposed in OnDestroy.
 */
using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutieListContoller : BaseScript
{
    [SerializeField]
    private CutieListDesks _primaryDesks;
    [SerializeField]
    private CutieListDesks _secondaryDesks;

    [SerializeField]
    private Button _prevPageButton;
    [SerializeField]
    private Button _nextPageButton;

    [SerializeField]
    protected UITable _ballTable;
    [SerializeField]
    private DTFGridPagerIcon _ballPrefab;

    /// <summary>
    /// Minimum horizontal flick distance that turns a page; zero or less turns flick paging off.
    /// </summary>
    [SerializeField, Range(0, float.MaxValue)]
    private float _dragBorderValue;

    /// <summary>
    /// Pager icons, one per page, rebuilt only when the page count changes.
    /// </summary>
    private List<DTFGridPagerIcon> _balls = new List<DTFGridPagerIcon>();
    private CutieListScene _scene;
    private CutieListData _data;

    public bool isEnableFlick { get; set; }

    public override void Format()
    {
        // Destroys every pager ball and empties both ball lists, so the next UpdatePagerIcon
        // rebuilds them from scratch.
        if (_ballTable != null)
        {
            foreach (Transform child in _ballTable.children)
            {
                if (child != null)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
            _ballTable.children.Clear();
        }
        _balls.Clear();
        base.Format();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="scene"></param>
    public void Setup(CutieListScene scene)
    {
        _scene = scene;

        _data = new CutieListData();

        _primaryDesks.headIndex = 0;
        _primaryDesks.Setup(this, _data.displayedItems);
        _primaryDesks.gameObject.SetActive(true);
        _primaryDesks.gameObject.transform.localPosition = Vector3.zero;

        _secondaryDesks.gameObject.SetActive(false);
        // The hidden secondary desk waits at its slide start position until ChangePage loads it
        // and slides it in.
        _secondaryDesks.gameObject.transform.localPosition = _secondaryDesks.slideObject.GetStartPosition();

        UpdateButtons();
    }

    /// <summary>
    /// キューティーアイテムをタップしたときのコールバック
    /// </summary>
    public void OnTapListItem(CutieListItemData itemData)
    {
        // SingleModeもPrimaryとLock状態が連動しているからPrimaryとして渡す
        var pairData = _data.displayedItems.Find(x =>
        {
            return x.primaryData == itemData;
        });
        // The pair whose primary entry was tapped is passed on; if no pair has the tapped entry as
        // primary, null is passed.
        _scene.OnTapListItem(pairData);
    }

    /// <summary>
    /// ぺージ移動ボタンが押された時のコールバック
    /// </summary>
    public void OnTapNextPage()
    {
        // The next page starts right after the rows of the current page: head 6 with 6 rows gives
        // 12.
        int headIndex = _primaryDesks.headIndex + _primaryDesks.cutieListItemsCount;
        ChangePage(headIndex, SlideObject.SlideDirection.Left);
    }

    public void OnTapPrevPage()
    {
        // The previous page steps back by the secondary desk's row count, since that desk will
        // show it.
        int headIndex = _primaryDesks.headIndex - _secondaryDesks.cutieListItemsCount;
        ChangePage(headIndex, SlideObject.SlideDirection.Right);
    }

    /// <summary>
    /// ページを切り替える
    /// </summary>
    private void ChangePage(int headIndex, SlideObject.SlideDirection slideDirection)
    {
        // The direction is set first, before the secondary desk's start position is read and the
        // slides begin.
        SlideObject.Ready(slideDirection);

        // Read before the secondary desk is set up; the primary desk slides out only if it was
        // showing.
        var isDisplayPrimaryDesks = _primaryDesks.gameObject.activeSelf;

        _secondaryDesks.headIndex = headIndex;
        _secondaryDesks.Setup(this, _data.displayedItems);
        _secondaryDesks.gameObject.transform.localPosition = _secondaryDesks.slideObject.GetStartPosition();
        _secondaryDesks.gameObject.SetActive(true);

        if (isDisplayPrimaryDesks)
        {
            _primaryDesks.slideObject.SlideOut();
        }
        _secondaryDesks.slideObject.SlideIn(() =>
        {
            // The desks trade roles only when the slide-in ends, so headIndex, the buttons and the
            // pager reflect the new page from then on. The old page's avatars are then released
            // from what is now the secondary desk.
            CutieListDesks.Swap(ref _primaryDesks, ref _secondaryDesks);
            UpdateButtons();
            ReleasePrevPageAvatars();
        });
    }

    private void UpdateButtons()
    {
        // Arrow buttons follow the primary desk: previous appears only past the first page, next
        // only while rows remain. Example: with 14 entries, 6 rows and head 12, previous is shown
        // and next is hidden.
        if (_primaryDesks.headIndex > 0)
        {
            _prevPageButton.gameObject.SetActive(true);
        }
        else
        {
            _prevPageButton.gameObject.SetActive(false);
        }

        var nextPageHead = _primaryDesks.headIndex + _primaryDesks.cutieListItemsCount;
        if (nextPageHead < _data.displayedItems.Count)
        {
            _nextPageButton.gameObject.SetActive(true);
        }
        else
        {
            _nextPageButton.gameObject.SetActive(false);
        }

        this.UpdatePagerIcon();
    }

    protected virtual void UpdatePagerIcon()
    {
        if (_ballPrefab != null && _ballTable != null)
        {
            int listItemsCount = _primaryDesks.cutieListItemsCount;
            int allItemsCount = _data.displayedItems.Count;
            // The page count is rounded up, and the active page is the head index divided by rows
            // per page. Example: 14 entries, 6 rows and head 12 give 3 balls with ball 2 active.
            int ballCount = (0 == allItemsCount % listItemsCount) ? allItemsCount / listItemsCount : allItemsCount / listItemsCount + 1;
            int activeIndex = _primaryDesks.headIndex / listItemsCount;

            // When the count matches, the existing balls are only re-highlighted.
            if (ballCount != _ballTable.children.Count)
            {
                foreach (Transform child in _ballTable.children)
                {
                    if (child != null)
                    {
                        UnityEngine.Object.Destroy(child.gameObject);
                    }
                }
                _ballTable.children.Clear();
                _balls.Clear();
                for (int i = 0; i < ballCount; i++)
                {
                    var ballIcon = Beltelio.Util.ObjectUtil.CloneGameObject<DTFGridPagerIcon>(_ballPrefab, _ballTable.transform);
                    _balls.Add(ballIcon);

                    ballIcon.SetActive(i == activeIndex);
                    ballIcon.gameObject.name = string.Format("{0:0000_ball}", i);
                }
                _ballTable.Reposition();
            }
            else
            {
                for (int i = 0; i < _balls.Count; i++)
                {
                    _balls[i].SetActive(i == activeIndex);
                }
            }
        }
    }

    /// <summary>
    /// フリック
    /// </summary>
    private void OnEndFlick(Vector3 delta)
    {
        if (!isEnableFlick)
        {
            return;
        }

        // A zero or negative border disables flick paging entirely.
        if (_dragBorderValue <= 0)
        {
            return;
        }

        float deltaX = Mathf.Abs(delta.x);

        // Dragging right (positive x) goes back a page and dragging left goes forward, each only
        // if that page exists. Example: with a border of 50, a delta.x of -80 opens the next page.
        if (deltaX >= _dragBorderValue)
        {
            if (delta.x > 0f)
            {
                // ←
                if (0 < _primaryDesks.headIndex)
                {
                    this.OnTapPrevPage();
                }
            }
            else
            {
                // →
                var nextPageHeadIndex = _primaryDesks.headIndex + _primaryDesks.cutieListItemsCount;
                if (nextPageHeadIndex < _data.displayedItems.Count)
                {
                    this.OnTapNextPage();
                }
            }
        }
    }

    /// <summary>
    /// 前ページのAvatarのリソースを解放
    /// </summary>
    private void ReleasePrevPageAvatars()
    {
        // After a swap, the secondary desk holds the page that just left the screen.
        _secondaryDesks.ReleaseAvatars();
    }

    /// <summary>
    /// キューティーアイテムを更新
    /// </summary>
    public void Refresh(CutieListItemPairData itemData)
    {
        // Only rows on the visible page are refreshed.
        _primaryDesks.Refresh(this, itemData);
    }

    public override void OnDestroy()
    {
        _data.Dispose();
        _data = null;

        base.OnDestroy();
    }
}

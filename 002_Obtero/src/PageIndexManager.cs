/*
 * Adds a page indicator row and prev/next buttons to PageManager. Each page-index update creates,
 * reuses or destroys icon sprites to match TotalPage, marks the current page with the on sprite
 * and enables the buttons by position. When the page count changes it lays out the icon table
 * immediately and again after a fixed update, optionally scaling it to fit an area. While a move
 * is running, the buttons can be hidden and the icons updated early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageIndexManager : PageManager
{
    [SerializeField]
    protected GameObject buttonPrev;
    [SerializeField]
    protected GameObject buttonNext;
    [SerializeField]
    private string pageOn = "pager_on";
    [SerializeField]
    private string pageOff = "pager_off";
    [SerializeField]
    private AlignObject pageIndexAliner;
    [SerializeField]
    private UITable pageIndexsTable;
    [SerializeField]
    private GameObject pageIndexImagePrefab;
    [SerializeField]
    private bool _isHidePageIndexOnlyOnePage = false;
    /**
     * @brief
     *      移動中にページインデックス表示を更新する
    */
    [SerializeField]
    private bool _isUpdateIndexOnPreMove = false;
    /**
     * @brief
     *      移動中に移動ボタンを非表示にする
     */
    [SerializeField]
    private bool _isHideMoveButtonOnPreMove = true;
    
    /**
     * @brief
     *      ページインディケーターの表示領域に合わせ自動的に表示サイズを設定
    */
    [SerializeField]
    private bool _isAutoScaleOversize = false;
    [SerializeField]
    private Vector3 _autoScaleCenter = Vector2.zero;
    [SerializeField]
    private Vector2 _autoScaleArea = Vector2.zero;

    private List<UISprite> _pageIcons = null;
    private int _lastIndexCount = 0;
    /// <summary>
    /// The value is captured once, by whichever of Awake or DelayReposition runs first; later calls
    /// keep that first value.
    /// </summary>
    private Vector3? _pageIndexsTableOriginPosition = null; // pageIndexsTableのoriginPositionが必要な都合で初期化のタイミング変更

    /// <summary>
    /// Subclasses can set this false to keep both buttons hidden regardless of position.
    /// </summary>
    protected bool _showPageButton = true;

    public override void Awake()
    {
        base.Awake();
        _pageIcons = new List<UISprite>();
        this.SetOriginPosition();
    }
    private void SetOriginPosition()
    {
        if (!_pageIndexsTableOriginPosition.HasValue)
        {
            _pageIndexsTableOriginPosition = pageIndexsTable.transform.localPosition;
        }
    }
    
    protected override void UpdatePageIndex(int pageIndex)
    {
        this.UpdateIndex(pageIndex);
        this.UpdateButtonNextPrev(pageIndex);

        // Layout work runs only when the page count differs from the last update. _lastIndexCount
        // starts at 0, so the first non-empty update always lays out.
        if (_lastIndexCount != TotalPage)
        {
            RepositioinIndexs();
            // The coroutine can start only on an active object; its second layout pass catches
            // sizes not yet settled.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayReposition());
            }
            
            _lastIndexCount = TotalPage;
        }
    }

    protected virtual void UpdateIndex(int pageIndex)
    {
        if (pageIndexImagePrefab == null) return;
        // as the scene file filled: the page icon prefab carried its sprite
        if (pageIndexImagePrefab.GetComponent<UISprite>() == null) pageIndexImagePrefab.AddComponent<UISprite>();

        var isSpriteAnimation = (pageIndexImagePrefab.GetComponent<UISpriteAnimation>() != null);

        for (int i = 0; i < TotalPage; i++)
        {
            // With a single page and the hide flag set, every existing icon is hidden. With zero
            // pages the loop body never runs.
            if (TotalPage <= 1 && this._isHidePageIndexOnlyOnePage == true)
            {
                foreach(var icon in this._pageIcons) 
                {
                    icon.gameObject.SetActive(false);
                }
            }
            else
            {
                // Icons are created only when the list is shorter than the page count and are
                // reused afterwards. Names get a suffix such as _003.
                if (i >= _pageIcons.Count)
                {
                    GameObject pageIconObject = GameObject.Instantiate(pageIndexImagePrefab) as GameObject;
                    pageIconObject.name = pageIndexImagePrefab.name + i.ToString("_000");
                    // The prefab's z is kept while x and y are zeroed, leaving horizontal
                    // placement to the table's Reposition.
                    var z = pageIconObject.transform.localPosition.z;
                    pageIconObject.transform.parent = pageIndexsTable.transform;
                    pageIconObject.transform.localPosition = new Vector3 (0, 0, z);
                    this._pageIcons.Add(pageIconObject.GetComponent<UISprite>());
                }

                // The sprite name, and the animation prefix when one exists, switches between the
                // on and off names.
                if (i == pageIndex)
                {
                    if (isSpriteAnimation)
                    {
                        _pageIcons[i].GetComponent<UISpriteAnimation>().namePrefix = pageOn;
                    }
                    _pageIcons[i].spriteName = pageOn;
                }
                else
                {
                    if (isSpriteAnimation)
                    {
                        _pageIcons[i].GetComponent<UISpriteAnimation>().namePrefix = pageOff;
                    }
                    _pageIcons[i].spriteName = pageOff;
                }
                _pageIcons[i].MakePixelPerfect();
                if (!_pageIcons[i].gameObject.activeSelf) _pageIcons[i].gameObject.SetActive(true);
            }
        }

        // Surplus icons are destroyed when the page count falls, and i-- compensates for RemoveAt
        // shifting later entries. For example, with 5 icons and 3 pages, index 3 is removed twice.
        for(int i = TotalPage; i < _pageIcons.Count; i++)
        {
            Object.Destroy(_pageIcons[i].gameObject);
            _pageIcons.RemoveAt(i--);
        }
    }

    IEnumerator DelayReposition()
    {
        if (this._isAutoScaleOversize && TotalPage > 1)
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(this.pageIndexsTable.transform);
            // Each axis shrinks only when the bounds exceed the area, and the smaller factor is
            // used for both. For example, bounds 200x20 in area 100x40 give 0.5 and 1, so scale is
            // 0.5.
            var scaleVertical = (bounds.size.x > this._autoScaleArea.x) ? this._autoScaleArea.x / bounds.size.x : 1.0f;
            var scaleHorizontal = (bounds.size.y > this._autoScaleArea.y) ? this._autoScaleArea.y / bounds.size.y : 1.0f;
            var scale = (scaleVertical > scaleHorizontal) ? scaleHorizontal : scaleVertical;
            var toleranceHeight = bounds.size.y;
            var stretchHeight = bounds.size.y * scale;
            this.SetOriginPosition();
            var stretchTransform = this.pageIndexsTable.transform.parent;
            // The table's parent is moved by the height lost to scaling; with height 20 at 0.5 it
            // drops by 10, and z is offset by 1.
            stretchTransform.localPosition = this._pageIndexsTableOriginPosition.Value + new Vector3(0, stretchHeight - toleranceHeight, 1.0f);
            stretchTransform.localScale = new Vector3(scale, scale, 1.0f);
        }

        // Relayout waits for a physics step so widget sizes set this frame are current.
        yield return new WaitForFixedUpdate();
        RepositioinIndexs();
    }

    private void RepositioinIndexs()
    {
        pageIndexsTable.Reposition();
        foreach (var icon in _pageIcons)
        {
            // Icons are marked changed so NGUI redraws them at their repositioned places.
            icon.MarkAsChangedLite();
        }
        if (pageIndexAliner != null)
        {
            pageIndexAliner.Reposition();
        }
    }

    protected override void PreMoveToPage(int page)
    {
        base.PreMoveToPage (page);
        if (this._isHideMoveButtonOnPreMove)
        {
            if (this.buttonNext != null)
            {
                this.buttonNext.SetActive(false);
            }
            if (this.buttonPrev != null)
            {
                this.buttonPrev.SetActive(false);
            }
        }
        if (this._isUpdateIndexOnPreMove)
        {
            this.UpdateIndex(page);
        }
    }
    
    protected override void MoveByDrag (Vector3 offset)
    {
        if (this._isHideMoveButtonOnPreMove)
        {
            if (this.buttonNext != null)
            {
                this.buttonNext.SetActive(false);
            }
            if (this.buttonPrev != null)
            {
                this.buttonPrev.SetActive(false);
            }
        }

        base.MoveByDrag(offset);
    }
    
    protected virtual void UpdateButtonNextPrev (int pageIndex)
    {
        if (this.buttonNext != null)
        {
            // Next shows only before the last page, and Prev only after the first, both gated by
            // _showPageButton.
            this.buttonNext.SetActive(pageIndex < TotalPage - 1 && _showPageButton);
        }
        if (this.buttonPrev != null)
        {
            this.buttonPrev.SetActive(pageIndex > 0 && _showPageButton);
        }
    }
}

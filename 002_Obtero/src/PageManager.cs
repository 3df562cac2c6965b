/*
 * Horizontal pager built on an NGUI UITable. SetAsync creates one page per parameter, waits for
 * each PageContent to finish setup, then centers page 0. Scrolling moves the table transform
 * (moveTarget) so its x equals minus the current page's local x. Drags from the pager or its pages
 * shift that transform directly; on release, speed chooses FastSlide or SlowSlide, which call
 * GoTo, NextPage or PrevPage. MoveToPage clamps the index and tweens with HOTween, then
 * NotifyPageChange updates the index display, onPageChange and every page.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Beltelio.Scene;

[RequireComponent(typeof(UITable))]
public class PageManager : BaseScript
{
    /// <summary>
    /// Duration in seconds of the HOTween page move.
    /// </summary>
    protected float TIME_CHANGE_PAGE = 0.6f;

    /// <summary>
    /// The release speed compared here is moveTarget x distance per real second since the press.
    /// </summary>
    protected const float MIN_SPEED_FOR_FAST_DRAG_MODE = 10f;
    protected const float MIN_DISTANCE_FOR_DRAG = 0.03f;
    public GameObject pagePrefab;

    public System.Action<int> onPageChange;
    public System.Action<bool> onPress;
    protected List<Transform> cachePagesTrans;
    protected List<object> pageParams;
    protected List<PageContent> pages;

    protected int curPage;
    protected UITable contentTable;
    protected Transform moveTarget;
    protected float lastMouseDown;
    protected Vector3 mLastLocalPos;
    protected Vector3 ogiPosition;
    protected float uiRootScale;
    /// <summary>
    /// Multiplying a drag offset by this vector keeps only its horizontal part.
    /// </summary>
    private Vector3 _scale = new Vector3 (1, 0, 0);
    /// <summary>
    /// Gates Next, Prev and slide-to-page decisions; dragging itself is not affected.
    /// </summary>
    private bool _isEnable = true;
    protected List<GameObject> _pageGameObjects = new List<GameObject>();

    /** @brief
     *      ページスライド アクティブなら押しただけでもドラッグし、直接ページ遷移不可にするかを切り替えるフラグ
     *      
     *  @param dragEnable
     *      true ならドラッグ可、 falseならドラッグ不可
    */
    private bool _dragEnable = true;

    protected bool dragEnable
    {
        get { return this._dragEnable; }
        set { this._dragEnable = value; }
    }

    public override void Awake()
    {
        base.Awake();
        curPage = 0;
        contentTable = GetComponent<UITable>();
        moveTarget = contentTable.transform;
        ogiPosition = moveTarget.localPosition;
        pages = new List<PageContent>();
        pageParams = new List<object>();
        cachePagesTrans = new List<Transform>();
    }

    public override void Init()
    {
        base.Init();

        var uiRoot = NGUITools.FindInParents<UIRoot>(moveTarget.gameObject);
        // Converts screen-pixel drag deltas into UI units. For example, an activeHeight of 1280 on
        // a 640-pixel screen gives 2.
        uiRootScale = uiRoot.activeHeight / (float)Screen.height;
    }

    public override void Format()
    {
        this.Clear();
        base.Format();
    }

    protected void NotifyPageChange()
    {
        NotifyPageChange(this.curPage);
    }

    protected void NotifyPageChange(int page)
    {
        // Pages at or beyond the page count are ignored, so with no pages nothing is notified.
        if ((page < this.Pages.Count) == false)
        {
            return;
        }

        // The index display is refreshed before external and per-page listeners run.
        this.UpdatePageIndex(page);

        if (this.onPageChange != null)
        {
            this.onPageChange(page);
        }

        foreach (var content in this.pages)
        {
            if (content != null)
            {
                content.OnPageChange(page);
            }
        }
    }
    
    /// <summary>
    /// 非同期ページ生成を開始する。
    /// </summary>
    public void SetAsync(params object[] pageContentParams)
    {
        this.SetAsync ((Action)null, pageContentParams);
    }
    
    /// <summary>
    /// 非同期ページ生成を開始する。
    /// <param name="onComplete">ページ生成終了時に呼ばれるコールバック。</param>
    /// </summary>
    public void SetAsync(Action onComplete, params object[] pageContentParams)
    {
        StartCoroutine(CoSetData(onComplete, pageContentParams));
    }

    private IEnumerator CoSetData(Action onComplete, params object[] pageContentParams)
    {
        // The table is moved far up while pages are built; ResetPosition restores y from
        // ogiPosition.
        moveTarget.localPosition = new Vector3 (0, 5000, 0);
        int paramCount = pageContentParams != null ? pageContentParams.Length : 0;
        // Parameters are cleared so TotalPage is 0 during the build and grows as each page
        // finishes.
        pageParams.Clear();
        CreatePages(paramCount);
        for (int i = 0; i < paramCount; i++)
        {
            pages[i].index = i;
            pages[i].gameObject.SetActive(true);
            var param = pageContentParams[i];
            // This yields until the page's setup coroutine ends, or for one frame when SetAsync
            // returns null.
            yield return pages[i].SetAsync(param);
            // The parameter is recorded only after setup, so a page becomes navigable only once
            // built.
            pageParams.Add(param);
        }
        yield return StartCoroutine(ResetPosition());
        NotifyPageChange();
        if (onComplete != null)
        {
            onComplete.Invoke ();
        }
    }

    /// <summary>
    /// Existing pages are reused, missing ones are created and surplus ones are deleted. For
    /// example, 5 existing and 3 needed calls DeletePages(3, 2).
    /// </summary>
    private void CreatePages(int nPages)
    {
        for (int i = 0; i < nPages; i++)
        {
            if (i >= this.pages.Count)
            {
                PageContent page = CreatePage();
                this.pages.Add(page);
                cachePagesTrans.Add(page.transform);
            }
        }
        DeletePages(nPages, pages.Count - nPages);
    }

    private void DeletePages(int index, int count)
    {
        // Empty and out-of-range requests are rejected, such as a count of 0 when the page count
        // already matches.
        bool invalidParam = (index < 0) || (count <= 0) || (index > pages.Count - 1) || ((index + count) > pages.Count);
        if (invalidParam) return;

        for (int i = index; i < index + count; i++)
        {
            // Release runs before Destroy so the page drops its manager reference first.
            pages[i].Release();
            GameObject.Destroy(pages[i].gameObject);
        }
        pages.RemoveRange(index, count);
        // cachePagesTrans is kept parallel to pages, so the same index finds a page's transform.
        cachePagesTrans.RemoveRange(index, count);
    }

    public void Clear()
    {
        DeletePages(0, pages.Count);
        pageParams.Clear();
        NotifyPageChange();
    }

    /**
     * ページ数が減少したとき等も呼び出される
     * 呼び出しタイミングにより、ここで現在利用中のページが強制的に切り替わる事がある
     * 利用側で"移動したかどうか"の判定はNotifyPageChangeで行い、スクロール位置を変更しないように保つようにすること
    */
    private IEnumerator ResetPosition()
    {
        StopTween(moveTarget);
        contentTable.Reposition();
        // The frame end is awaited so Reposition has applied the table layout before page
        // positions are read.
        yield return new WaitForEndOfFrame (); // Wait to update size of table.
        curPage = 0;
        if (curPage < TotalPage)
        {
            Vector3 pos = ogiPosition;
            // This centers page 0 while keeping the original y and z.
            pos.x = -cachePagesTrans[curPage].localPosition.x;
            moveTarget.localPosition = pos;
        }
    }

    private PageContent CreatePage()
    {
        GameObject go = GameObject.Instantiate(pagePrefab) as GameObject;
        // The page is parented under the table so the table's Reposition lays it out.
        go.transform.parent = contentTable.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // The name suffix comes from the count before adding, for example _002 for the third page.
        go.name = pagePrefab.name + pages.Count.ToString("_000");
        this._pageGameObjects.Add(go);
        var pageContent = go.GetComponent<PageContent>();
        if (pageContent != null)
        {
            pageContent.pageManager = this;
            return pageContent;
        }
        else
        {
            UnityEngine.Debug.LogError("Page prefab do not have a 'PageContent' script! You must override function 'Set' of this script to setup content of each page.");
        }
        GameObject.Destroy(go);
        return null;
    }

    public virtual void PrevPage()
    {
        if (this._isEnable == false)
        {
            return;
        }
        
        this.GoToPage(this.curPage - 1);
    }

    public virtual void NextPage()
    {
        if (this._isEnable == false)
        {
            return;
        }
        
        this.GoToPage(this.curPage + 1);
    }

    void OnNextButtonClick()
    {
        // The button handlers add a bounds check, so no move is attempted at either end.
        if (this.curPage < this.TotalPage - 1)
        {
            this.NextPage();
        }
    }

    void OnPrevButtonClick()
    {
        if (this.curPage > 0)
        {
            this.PrevPage();
        }
    }

    public virtual void GoToInstantly(int page)
    {
        this.GoToPage(page, true);
    }
    public virtual void GoTo(int page)
    {
        this.GoToPage(page);
    }

    private void GoToPage(int page, bool isInstantly = false)
    {
        // curPage becomes the clamped page actually targeted, or 0 when no valid page exists.
        this.curPage = this.MoveToPage(page, isInstantly);
    }

    protected void FixPosition ()
    {
        this.MoveToPage(this.curPage, false);
    }

    private bool NomalizePageIndex(int page, out int pageOut)
    {
        // With TotalPage 4, page -2 becomes 0 and page 9 becomes 3. With no pages, clamping gives
        // -1 and the method fails.
        pageOut = page;
        if (page < 0) {
            pageOut = 0;
        }

        if (page >= this.TotalPage) {
            pageOut = this.TotalPage - 1;
        }

        if (pageOut < 0 || pageOut >= this.TotalPage) {
            return false;
        }
        return true;
    }

    private int MoveToPage(int pageIndex, bool isInstantly)
    {
        int page;
        var isSucc = this.NomalizePageIndex(pageIndex, out page);
        if (!isSucc) {
            // An invalid index resets the scroll to page 0 asynchronously.
            StartCoroutine (this.ResetPosition ());
            return 0;   // pageIndexが不正だったらres
        }

        Vector3 pos = this.moveTarget.localPosition;
        pos.x = -this.cachePagesTrans[page].localPosition.x;
        // The move is instant when requested or already within 1 unit of the target. It then
        // notifies immediately; otherwise it tweens and notifies from MoveCompleted.
        if (isInstantly || Math.Abs(pos.x - this.moveTarget.localPosition.x) < 1.0f)
        {
            this.StopTween(this.moveTarget);
            this.moveTarget.localPosition = pos;
            this.NotifyPageChange(page);
        }
        else
        {
            PreMoveToPage(page);
            this.isMoving = true;
            // curPage is assigned as soon as this returns, so MoveCompleted's notification reports
            // the final page.
            Holoville.HOTween.HOTween.To(this.moveTarget, this.TIME_CHANGE_PAGE,
                                    new Holoville.HOTween.TweenParms()
                                        .Prop("localPosition", pos)
                                        .Ease(Holoville.HOTween.EaseType.EaseOutQuint)
                                        .OnComplete(this.MoveCompleted));
        }
        return page;
    }

    public bool isMoving
    {
        get;
        protected set;
    }

    protected virtual void PreMoveToPage(int page)
    {
    }

    void MoveCompleted ()
    {
        this.isMoving = false;
        this.NotifyPageChange();
    }

    protected virtual void UpdatePageIndex(int pageIndex)
    {
        
    }

    private void StopTween(Transform trans)
    {
        // Any tween on the transform is finished at its end value so the direct position change
        // that follows is not overwritten.
        Holoville.HOTween.HOTween.Complete(trans);
    }

    public void OnPress (bool pressed)
    {
        // Input is ignored while disabled or inactive, or before Awake has set moveTarget.
        if (!base.enabled || !NGUITools.GetActive(base.gameObject) || this.moveTarget == null)
        {
            return;
        }

        if (pressed)
        {
            // disable spring
            SpringPosition spring = this.moveTarget.GetComponent <SpringPosition>();
            // The spring is turned off so it does not pull against the drag.
            if (spring != null)
            {
                spring.enabled = false;
            }
            // The start position and real time are recorded to compute the release speed.
            this.mLastLocalPos = this.moveTarget.localPosition;
            this.lastMouseDown = Time.realtimeSinceStartup;
        }

        else if (!this.isMoving)
        {
            // A release is ignored for paging while a tween is still running.
            var newPos = this.moveTarget.localPosition;
            var dt = Time.realtimeSinceStartup - this.lastMouseDown;
            var distance = Mathf.Abs (this.mLastLocalPos.x - newPos.x);
            // For example, 300 units in 0.5 seconds gives 600, which takes the fast path.
            var speed = distance / dt;
            if (speed >= PageManager.MIN_SPEED_FOR_FAST_DRAG_MODE)
            {
                this.FastSlide(speed, newPos);
            }
            else
            {
                this.SlowSlide();
            }
        }



        // onPress fires for both press and release, even when the release caused no move.
        if (this.onPress != null)
        {
            this.onPress(pressed);
        }

    }

    protected virtual void SlowSlide()
    {
        if (this.curPage >= 0 && this.curPage < this.TotalPage)
        {
            var trans = this.cachePagesTrans[this.curPage];
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(trans);
            // The page flips once it is more than half its width off center. For example, width
            // 600 with pagePosX -350 goes to the next page.
            var relidth = bounds.size.x / 2f;
            var pagePosX = trans.localPosition.x + this.moveTarget.localPosition.x;
            if (this._isEnable && Mathf.Abs(pagePosX) > relidth)
            {
                // A negative offset means the page moved left, toward the next page.
                if (pagePosX < 0)
                {
                    this.NextPage();
                }
                else
                {
                    this.PrevPage();
                }
                return;
            }
        }
        this.FixPosition();
    }

    protected virtual void FastSlide(float speed, Vector3 curPosition)
    {
        if (!this._isEnable)
        {
            this.FixPosition();
        }
        else if (curPosition.x < this.mLastLocalPos.x)
        {
            this.NextPage();
        }
        else if (curPosition.x > this.mLastLocalPos.x)
        {
            this.PrevPage();
        }
    }

    public void OnDrag (Vector2 delta)
    {
        if (!this._dragEnable)
        {
            return;
        }
        if (!base.enabled || !NGUITools.GetActive(base.gameObject) || this.moveTarget == null)
        {
            return;
        }

        // With BasedOnDelta, NGUI decides whether to send a click from the drag distance, so a
        // real swipe does not also click a page.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        delta *= uiRootScale;
        var offset = new Vector3(delta.x, delta.y, 0);

        offset.Scale(this._scale);

        // A leftward drag is treated as heading to the next page, and a rightward one to the
        // previous page.
        if (offset.x < 0 && this.PreDrag (SIDE.LEFT, ref offset)
            || offset.x > 0 && this.PreDrag (SIDE.RIGHT, ref offset))
        {
            this.MoveByDrag(offset);
        }

    }


    protected enum SIDE
    {
        LEFT,
        RIGHT
    }

    /// <returns><c>true</c> 移動を許可する <c>false</c> 移動させない</returns>
    /// <param name="direction">Direction.</param>
    private bool PreDrag (SIDE direction, ref Vector3 offset)
    {
        this.OnPreDrag (direction);
        // When a neighbor page exists in the drag direction, the drag is always allowed.
        var nextPageIndex = direction == SIDE.LEFT ? this.curPage + 1 : this.curPage - 1;
        if (nextPageIndex >= 0 && nextPageIndex < this.TotalPage)
        {
            return true;
        }

        if (this.curPage < 0 || this.curPage >= this.TotalPage)
        {
            return false;
        }
        var trans = this.cachePagesTrans[curPage];
        var pagePosX = trans.localPosition.x + this.moveTarget.localPosition.x;
        // At either end, only movement back toward center is allowed, clipped at center. For
        // example, pagePosX -40 with a drag of +60 is cut to +40.
        if (pagePosX != 0 && offset.x * pagePosX < 0)
        {
            if (Mathf.Abs (offset.x) > Mathf.Abs (pagePosX))
            {
                offset.x = - pagePosX;
            }
            return true;
        }
        
        return false;

    }



    protected virtual void OnPreDrag (SIDE side) {
    }

    protected virtual void MoveByDrag(Vector3 offset)
    {
        this.StopTween(this.moveTarget);
        this.moveTarget.localPosition += offset;
    }

    public int TotalPage
    {
        // TotalPage counts recorded parameters rather than page objects, so pages still being
        // built are excluded.
        get { return this.pageParams != null ? this.pageParams.Count : 0; }
    }

    public void SetEnable(bool isEnable)
    {
        // Paging stays disabled with one page or none, including when called before pages finish
        // loading.
        this._isEnable = isEnable && this.TotalPage > 1;
    }

    public int CurrentPage
    {
        get { return curPage; }
    }

    public List<PageContent> Pages
    {
        // The live internal list is returned, not a copy.
        get { return pages; }
    }

    public List<GameObject> pageGameObjects
    {
        get
        {
            return _pageGameObjects;
        }
    }
}

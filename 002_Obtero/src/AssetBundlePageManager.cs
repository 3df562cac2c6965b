/*
 * Slides a row of pages horizontally inside an NGUI table, snapping to one page at a time with
 * HOTween tweens and advancing on a timer. Init takes the table's active children as pages, and
 * each page's AssetBundleBannerContent forwards NGUI press and drag messages up to the manager.
 * While dragging, the table is shifted directly. On release, the next, previous or current page is
 * chosen from the release speed or from how far the page has moved against half its width. The
 * table is then tweened so the chosen page's x offset is cancelled. Auto paging is an Invoke of
 * AutoMovePage, rescheduled whenever a tween completes and cancelled on press or when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio.Scene;
using UnityEngine;

public class AssetBundleBannerContent : MonoBehaviour
{
    AssetBundlePageManager _pageManager;
    public AssetBundlePageManager pageManager
    {
        get
        {
            // The manager is found among the ancestors and cached. While no ancestor has one, the
            // search is repeated on every access, and the forwarded press or drag is dropped.
            if (_pageManager == null)
            {
                _pageManager = NGUITools.FindInParents<AssetBundlePageManager>(transform);
            }
            return _pageManager;
        }
    }

    void OnPress(bool pressed)
    {
        if (pageManager != null)
        {
            pageManager.OnPressPage(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (pageManager != null)
        {
            pageManager.OnDrag(delta);
        }
    }
}

public class AssetBundlePageManager : BaseScript
{
    protected enum SIDE
    {
        LEFT,
        RIGHT,
    }

    public bool disableAutoMoveAfterPress = false;
	const float TIME_CHANGE_PAGE = 0.6f;
    const float MIN_DISTANCE_FOR_DRAG = 0.03f;
    const float MIN_SPEED_FOR_FAST_DRAG = 10f;

    /// <summary>
    /// Auto paging needs a positive delay and at least two pages. DisableAutoMove sets the delay to
    /// zero, so it stays off until pageMoveDelay is set again.
    /// </summary>
    bool canAutoMove { get { return _pageMoveDelay > 0 && TotalPage > 1; } }
    List<Transform> _cachePagesTrans;
    bool _isMoving;
    bool _isAutoMoving = false;
    /// <summary>
    /// Real time at the last press, used on release to turn drag distance into a speed.
    /// </summary>
    float _lastMouseDown = 0f;

    [SerializeField]
    float _pageMoveDelay = 3f;

    protected UITable _contentTable;
    Transform _moveTarget;
	/// <summary>
	/// Table position captured in Awake. Resets keep its y and z and replace only x.
	/// </summary>
	Vector3 _oriPosition;

	/// <summary>
	/// Table position at the moment of press, compared with the position at release.
	/// </summary>
	Vector3 _mLastLocalPos;
	List<GameObject> _pageContentList = new List<GameObject> ();
 	protected int _curPage = 0;
	
	public int TotalPage{ get{ 
			if (_pageContentList == null) return 0;
			return _pageContentList.Count;
		}}
	public float pageMoveDelay
	{
		set{
			_pageMoveDelay = value;
		}
		get {return _pageMoveDelay;}
	}

    public bool IsEnable
    {
        get
        {
            // Every press, drag and page step is ignored while the component or object is
            // inactive, or before Awake has found the table.
            return this.enabled && NGUITools.GetActive(this.gameObject)
                    && _moveTarget != null;
        }
    }
	
    public override void Awake()
    {
        _contentTable = GetComponent<UITable>();
        if (_contentTable == null)
            _contentTable = gameObject.AddComponent<UITable>();

        _moveTarget = _contentTable.transform;
        _oriPosition = _moveTarget.localPosition;
	}

    public override void Init()
    {
        base.Init();

        // Only active children become pages, in sibling order. _pageContentList and
        // _cachePagesTrans hold the same children at the same indices.
        _cachePagesTrans = new List<Transform>(_moveTarget.childCount);
        for (int i = 0; i < _moveTarget.childCount; ++i)
        {
            Transform child = _moveTarget.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                _pageContentList.Add(child.gameObject);
                _cachePagesTrans.Add(child);
            }
        }

        // コンテンツ配置
        StartCoroutine(CoResetPosition());
    }

	public override void Start()
	{
		base.Start();

        // ストーリー・シネマの終了を待ってから自動ページングを開始する
        var mainScene = SceneManager.Instance.GetScene<EventMainScene>();
        if (mainScene != null && mainScene.hasStoryOrCutin)
        {
            mainScene.onPostPlayStory += StartAutoMove;
        }
        else
        {
            StartAutoMove();
        }
	}

    void AutoMovePage()
	{
        int nextPage = _curPage + 1;

		// A tick skipped because a tween is still running is not rescheduled here. MoveCompleted
		// of that tween schedules the next one. After the last page it wraps to page 0, e.g. 3
		// pages: 2 → 0.
		if(gameObject.activeSelf && !_isMoving)
		{
            if (nextPage >= TotalPage)
            {
                nextPage = 0;
            }

            // The flag tells GoToPage that this step is automatic, so disableAutoMoveAfterPress
            // does not switch auto paging off.
            _isAutoMoving = true;
			GoToPage(nextPage);
			_isAutoMoving = false;
		}			
	}

	IEnumerator CoResetPosition(){
        // Finishes any tween and lays the table out again. After the end of the frame it places
        // the table so page 0 sits at x 0, e.g. page 0 at x 120 gives table x −120.
        StopTween(_moveTarget);
        _contentTable.Reposition();
		_curPage = 0;
		// the changing will be effect in next Update gameobject.
		yield return new WaitForEndOfFrame();
		if (_curPage < TotalPage) {
			Vector3 tmpPos = _oriPosition;
			tmpPos.x = - _cachePagesTrans [_curPage].localPosition.x;
			_moveTarget.localPosition = tmpPos;
		}

	}

	public void OnPressPage(bool pressed)
    {
        if (!IsEnable)
            return;

		if (pressed) {
			_mLastLocalPos = _moveTarget.localPosition;
            _lastMouseDown = Time.realtimeSinceStartup;
		} else if (!_isMoving) {
            var localPos = _moveTarget.localPosition;
            var time = Time.realtimeSinceStartup - _lastMouseDown;
            var distance = Mathf.Abs(_mLastLocalPos.x - localPos.x);
            var speed = distance / time;
            if (speed >= MIN_SPEED_FOR_FAST_DRAG)
            {
                FastSlide(localPos);
            }
            else
            {
                SlowSlide();
            }
		}

        // After every press or release, auto paging is either switched off for good, or paused on
        // press and restarted with a fresh delay on release.
        if (disableAutoMoveAfterPress)
        {
            DisableAutoMove();
        }
        else
        {
            SetAutoMoveByPress(pressed);
        }
	}

    public void SetAutoMoveByPress(bool isPress)
    {
        if (isPress)
            StopAutoMove();
        else
            StartAutoMove();
    }

    void SlowSlide()
    {
        // targetPos is the page's x after the drag. If it has moved past half its own width it
        // steps, e.g. width 800 gives threshold 400: at −450 it goes next, at −100 it stays.
        // FixPosition then tweens to whatever _curPage is.
        if (_curPage >= 0 && _curPage < TotalPage)
        {
            var target = _cachePagesTrans[_curPage].transform;
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(target);
            var threshold = bounds.size.x / 2.0f;
            var targetPos = target.localPosition.x + _moveTarget.localPosition.x;
            if (Mathf.Abs(targetPos) > threshold)
            {
                if (targetPos < 0f)
                    NextPage();
                else
                    PrevPage();
            }
        }

        FixPosition();
    }

    void FastSlide(Vector3 curPosition)
    {
        // Only the direction counts. A table moved left shows the next page. An unchanged x does
        // nothing.
        if (curPosition.x < _mLastLocalPos.x)
            NextPage();
        else if (curPosition.x > _mLastLocalPos.x)
            PrevPage();
    }

    public void OnDrag(Vector2 delta)
    {
        if (!IsEnable)
            return;

        // Tells NGUI to decide on click delivery from the touch's movement, so a drag over a
        // banner is not taken as a click.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

        var offset = new Vector3(delta.x, delta.y, 0);

        // 水平方向のドラッグのみサポート
        offset.Scale(new Vector3(1f, 0f, 0f));
        // A leftward delta (negative x) moves toward the next page, so LEFT checks _curPage + 1.
        if ((offset.x < 0 && PreDrag(SIDE.LEFT, ref offset)) || (offset.x > 0 && PreDrag(SIDE.RIGHT, ref offset)))
        {
            MoveByDrag(offset);
        }
    }

    bool PreDrag(SIDE direction, ref Vector3 offset)
    {
        var nextPage = direction == SIDE.LEFT ? _curPage + 1 : _curPage - 1;
        // When the neighbour in the drag direction exists, the drag is free. At either end,
        // movement is allowed only back toward the current page's rest position and is clamped
        // there. Example on the last page displaced to −30: a −20 drag is refused (product
        // positive), and a +50 drag is cut to +30, landing at 0.
        if (nextPage >= 0 && nextPage < TotalPage)
        {
            // ドラッグ先が有効なページ
            return true;
        }
        else if (_curPage >= 0 && _curPage < TotalPage)
        {
            var trans = _cachePagesTrans[_curPage];
            var targetPos = trans.localPosition.x + _moveTarget.localPosition.x;
            if (targetPos != 0.0f && (offset.x * targetPos < 0.0f))
            {
                // すべてのページをドラッグする場合
                if (Mathf.Abs(offset.x) > Mathf.Abs(targetPos))
                {
                    offset.x = -targetPos;
                }
                return true;
            }
            return false;
        }

        return false;
    }
    void MoveByDrag(Vector3 offset)
    {
        // Completing the running tween first makes the drag continue from the tween's end position
        // instead of fighting it.
        StopTween(_moveTarget);
        _moveTarget.localPosition += offset;
    }

	void PrevPage()
	{
        if (!IsEnable)
            return;

        GoToPage(_curPage - 1);
	}
	
	void NextPage()
	{
        if (!IsEnable)
            return;

        GoToPage(_curPage + 1);
	}


    void FixPosition()
    {
        MoveToPage(_curPage);
    }

    protected virtual void GoToPage(int page, bool isInstantly = false)
    {
        // _curPage takes the clamped index returned, not the requested one. Manual navigation
        // switches auto paging off when disableAutoMoveAfterPress is set.
        _curPage = MoveToPage(page, isInstantly);

        if (disableAutoMoveAfterPress && !_isAutoMoving)
        {
            DisableAutoMove();
        }
    }

    int MoveToPage(int pageIndex, bool isInstantly = false)
	{
        int currentPage = 0;
        bool isPageInRange = NormalizePageIndex(pageIndex, out currentPage);

        // The index is out of range only when there are no pages. Then the table is reset and 0
        // returned. Otherwise, e.g. with 3 pages a request for 5 lands on 2 and −1 on 0.
        if (!isPageInRange)
        {
            StartCoroutine(CoResetPosition());
            return 0;
        }
        Vector3 pos = _moveTarget.localPosition;
        pos.x = - _cachePagesTrans[currentPage].localPosition.x;

		StopTween(_moveTarget);
		_isMoving = true;

        if (isInstantly)
        {
            // An instant move is still a very short tween rather than a direct assignment, so
            // MoveCompleted runs in both cases.
            HOTween.To(_moveTarget, Time.deltaTime + 0.05f, new TweenParms()
                .Prop("localPosition", pos)
                .Ease(EaseType.EaseOutQuint)
                .OnComplete(MoveCompleted)
            );
        }
        else
        {
            HOTween.To(_moveTarget, TIME_CHANGE_PAGE, new TweenParms()
                .Prop("localPosition", pos)
                .Ease(EaseType.EaseOutQuint)
                .OnComplete(MoveCompleted)
            );
        }

        return currentPage;
	}
	
	bool NormalizePageIndex(int page, out int pageOut)
	{
		// With TotalPage 0 a negative page becomes 0 and then −1, so the result is false.
		pageOut = page;

		// [0, totalPage - 1]
		if (page < 0)
		{
			pageOut = 0;
		}

		if (page >= TotalPage)
		{
			pageOut = TotalPage - 1;
		}

        return pageOut >= 0 && pageOut < TotalPage;
    }

	
	void MoveCompleted()
	{
		_isMoving = false;
        // Every finished tween restarts the auto-paging timer, which is how automatic paging keeps
        // cycling.
        StartAutoMove();
	}
    public override void Format()
    {
        // Empties the page list and stops the timer before the base teardown.
        _pageContentList.Clear();
        StopAutoMove();

        base.Format();
    }
	
	void StopTween(Transform trans)
	{
        // Jumps any HOTween tween on the transform to its end, so a new move or drag starts from a
        // settled position.
        HOTween.Complete(trans);
	}

    protected void StartAutoMove()
    {
        // Cancelling first leaves at most one pending call. The call is by method name, so
        // renaming AutoMovePage breaks it silently.
        CancelInvoke("AutoMovePage");
        if (canAutoMove)
        {
            Invoke("AutoMovePage", _pageMoveDelay);
        }
    }

    protected void StopAutoMove()
    {
        CancelInvoke("AutoMovePage");
    }

    protected void DisableAutoMove()
    {
        if (_pageMoveDelay > 0)
        {
            StopAutoMove();
            _pageMoveDelay = 0;
        }
    }

    void OnValidate()
    {
        // Changing the delay in the inspector reschedules the timer with the new value.
        StartAutoMove();
    }
}

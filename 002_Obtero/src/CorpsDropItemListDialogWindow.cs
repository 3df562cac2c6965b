/*
 * Shows corps drop item rows in a paged, scrollable dialog list and fetches pages from
 * CorpsService when they are needed. Open shows a loading overlay and adds the scene. InitAsync
 * resets the page cache and the list, and StartScene asks AddHistory for page 1. AddHistory draws
 * a cached page by rebuilding the list or by adding rows above or below. For a page that is not
 * cached it sends DropItemList, and OnSuccess caches the page and calls AddHistory again one frame
 * later. Dragging to either end of the list loads the next or previous page, and the list keeps at
 * most _numMaxPages pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CorpsDropItemListDialogWindow : WindowSceneRoot
{
    /// <summary>
    /// Carries the close callback from Open to InitWithParam as the scene parameter.
    /// </summary>
    private class Param
    {
        public CompleteDelegate onClose;
    }

    /// <summary> クリア通知の代理メソッド </summary>
    public delegate void CompleteDelegate();

    /// <summary> Web通信完了時に呼び出されるコルーチン用デリゲート定義 </summary>
    private delegate System.Collections.IEnumerator coroutine();

    /// <summary> リストのページ数情報 </summary>
    private PagerData _pager;

    /// <summary> ページ単位のリストデータ</summary>
    private Dictionary<int, List<UserCorpsDropItemData>> _pages = new Dictionary<int, List<UserCorpsDropItemData>>();

    /// <summary> リスト管理クラス </summary>
    [SerializeField]
    private FilterableListContainer _listContainer;

    /// <summary> 表示できるアイテムの最大数 </summary>
    [SerializeField, Range(1f, 1000f)]
    private int _numMaxPages = 50;

    /// <summary> NoItemスプライト </summary>
    [SerializeField]
    private UISprite _noItem;

    /// <summary> 現在のページ；上限 </summary>
    private int _currentHeadPageNo = 1;

    /// <summary> 現在のページ；下限 </summary>
    private int _currentTailPageNo = 1;

    /// <summary> 更新時のスクロール位置を保つかどうか </summary>
    private bool _keepScrollPositionOnUpdate;

    /// <summary> 更新時のスクロール位置のリストIndex </summary>
    private int _scrollTargetIndex;

    /// <summary> サービス </summary>
    private CorpsService _svc;

    /// <summary> 閉じるときのコールバック </summary>
    private CompleteDelegate _onCloseAction;

    /// <summary>
    /// This flag is static, so every instance shares it. Open sets it together with the loading
    /// overlay. The first of OnFailure, the empty-page branch of AddHistory or OnSlideComplete to
    /// run hides the overlay and clears the flag.
    /// </summary>
    private static bool _isDisplayLoading = false;
    /// <summary>
    /// Guards base.StartScene so it runs once per opening. StartScene resets the flag and leaves
    /// the base call until the first page request has a result.
    /// </summary>
    private bool _isStartedScene;

    /// <summary>
    /// クリア
    /// </summary>
    public void Clear()
    {
        // Drops only the page cache and the pager. The visible rows and the head and tail page
        // numbers are reset separately by ClearList.
        _pages.Clear();
        _pager = null;
    }

    /// <summary>
    /// 指定ページのデータを取得
    /// </summary>
    public List<UserCorpsDropItemData> GetPageData(int page)
    {
        // Null means the page was never fetched, and AddHistory treats that as a reason to ask the
        // server.
        return _pages.ContainsKey(page) ? _pages[page] : null;
    }

    /// <summary>
    /// 指定ページのデータを記憶
    /// </summary>
    public void StoreResponse(List<UserCorpsDropItemData> itemList, PagerData pager)
    {
        // Storing the same page number again replaces the cached rows.
        _pages[pager.currentPage] = itemList;
        // _pager is set only here, so the firstPage and lastPage that OnDragFinished reads come
        // from the latest response.
        _pager = pager;
    }

    /// <summary>
    /// 指定ページのデータ行数を取得
    /// </summary>
    public int GetPageRows(int page)
    {
        List<UserCorpsDropItemData> datas = GetPageData(page);
        // A page that is not cached counts as zero rows. InsertToHead and AddToTail rely on this
        // when they add up the rows to remove.
        return (datas != null) ? datas.Count : 0;
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close button; and filled: the list's row prefab
        WireTaps("OnTapCloseButton");
        // Loads the row prefab from Resources, so later Add and Insert calls create
        // CorpsDropItemListItem rows.
        _listContainer.SetListItemPrefab(Resources.Load<CorpsDropItemListItem>("CorpsDropItemListItem"));
    }

    /// <summary>
    /// Open window
    /// </summary>
    public static void Open(CompleteDelegate onClose = null)
    {
        var param = new Param();
        param.onClose = onClose;

        // Set before the scene exists, so page handling knows the overlay is up and must hide it.
        _isDisplayLoading = true;
        LoadingManager.Instance.DisplayLoading();
        SceneManager.Instance.AddScene<CorpsDropItemListDialogWindow>(null, param);
    }

    /// <summary>
    /// Initialize the scene with the given parameter
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        var param = sceneParam as Param;
        // Without a Param, the overlay opened by Open is hidden here and no close callback is
        // stored.
        if (param == null)
        {
            Debug.LogError("param is null");
            _isDisplayLoading = false;
            LoadingManager.Instance.HideLoading();
            return;
        }
        _onCloseAction = param.onClose;
    }

    /// <summary>
    /// Initialize the scene (async)
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        _svc = CorpsServiceGenerated.New();
        // Subscribed here and removed in Format.
        _listContainer.onDragFinished += OnDragFinished;
        Clear();
        // ClearList sets head and tail to -1. AddHistory reads that as an empty list and rebuilds
        // it.
        ClearList();
        // The no-item sprite stays hidden until a page turns out to be empty.
        UpdateNoItem(false);
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// Start the scene
    /// </summary>
    public override void StartScene()
    {
        _isStartedScene = false;
        // Requests page 1 and keeps the scroll position. base.StartScene waits until AddHistory or
        // OnFailure finishes the first load.
        AddHistory(1, true, 0);
    }

    /// <summary>
    /// リストの全要素をクリアする。
    /// </summary>
    private void ClearList()
    {
        // Head and tail both at -1 is the empty-list marker that AddHistory checks.
        _currentHeadPageNo = _currentTailPageNo = -1;
        _listContainer.Clear();
    }

    /// <summary>
    /// 通信成功後の処理
    /// </summary>
    private void OnSuccess(List<UserCorpsDropItemData> datas, PagerData pager)
    {
        Debug.Log("On Success API");

        StoreResponse(datas, pager);
        SetupFooter();
        // The page is drawn on a later frame, when AddHistory runs again with the pager's current
        // page. By then that page is cached.
        StartCoroutine(CoUpdateAfterAPI());
    }

    /// <summary>
    /// コルーチン関数：通信成功後にhistoryへ追加する処理
    /// </summary>
    private System.Collections.IEnumerator CoUpdateAfterAPI()
    {
        // なぜかcurrentPageが更新されないので、1フレーム待て
        yield return 0;

        // Uses the scroll settings that the AddHistory call which sent the request saved in
        // fields.
        AddHistory(_pager.currentPage, _keepScrollPositionOnUpdate, _scrollTargetIndex);
    }

    /// <summary>
    /// 通信失敗後の処理
    /// </summary>
    private void OnFailure(Metadata metadata)
    {
        // A failed first load still starts the scene before the error is handled.
        if (!_isStartedScene)
        {
            base.StartScene();
            _isStartedScene = true;
        }

        if (_isDisplayLoading)
        {
            _isDisplayLoading = false;
            LoadingManager.Instance.HideLoading();
        }
        // CorpsLogic.HandleError shows a return dialog for some event errors and passes the rest
        // to the generic handling.
        CorpsLogic.HandleError(metadata);
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Format()
    {
        // Pairs with the subscription in InitAsync.
        _listContainer.onDragFinished -= OnDragFinished;

        base.Format();
    }

    /// <summary>
    /// スクロールが終了したらリスト付け替え式ならば、追加処理を行う。
    /// </summary>
    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        if (_pager == null)
        {
            return;
        }
        // Each drag requests at most one page. A value at or below 0 loads the page before the
        // head if the pager has one; otherwise a value at or above 1 loads the page after the
        // tail. Example: with head 3, tail 5, firstPage 1 and lastPage 9, a drag to 0 asks for
        // page 2 and a drag to 1 asks for page 6.
        if (verticalScrollValue <= 0f && _currentHeadPageNo > _pager.firstPage)
        {
            AddHistory(_currentHeadPageNo - 1, keepScrollPosition: true, scrollTargetIndex: 0);
        }
        else if (verticalScrollValue >= 1f && _currentTailPageNo < _pager.lastPage)
        {
            AddHistory(_currentTailPageNo + 1, keepScrollPosition: true, scrollTargetIndex: 0);
        }
    }

    /// <summary>
    /// 指定されたページをリストに追加する。APIコールが必要なら取得要求を送る。
    /// </summary>
    /// <param name="pageNo">追加するページ番号</param>
    private void AddHistory(int pageNo, bool keepScrollPosition, int scrollTargetIndex)
    {
        List<UserCorpsDropItemData> datas = GetPageData(pageNo);
        // Saved in fields because a page that is not cached is drawn later, from CoUpdateAfterAPI,
        // which reads them back.
        _keepScrollPositionOnUpdate = keepScrollPosition;
        _scrollTargetIndex = scrollTargetIndex;

        CorpsState state = _svc.GetState();

        // A page that is not cached is fetched only when the state has an event id.
        // lastUserCorpsDropItemSeqNumber is sent along with the page number.
        if (datas == null && state.eventId.HasValue)
        {
            _svc.DropItemList(pageNo,
                           state.eventId.Value,
                           state.lastUserCorpsDropItemSeqNumber,
                           OnSuccess,
                           OnFailure);
        }
        else if (datas == null || datas.Count == 0)
        {
            // Reached for a page that was fetched but is empty, or for an uncached page when there
            // is no event id. It shows the no-item sprite, starts the scene and hides the overlay.
            Debug.Log("no data. page no = " + pageNo);
            UpdateNoItem(true);
            if (!_isStartedScene)
            {
                base.StartScene();
                _isStartedScene = true;
            }
            if (_isDisplayLoading)
            {
                _isDisplayLoading = false;
                LoadingManager.Instance.HideLoading();
            }
        }
        else
        {
            // While the overlay is up, OnSlideComplete hides it after the list finishes sliding,
            // instead of hiding it here.
            if (_isDisplayLoading)
            {
                // 最初の一行がスライドしてから演出開始
                _listContainer.onSlideComplete += OnSlideComplete;
            }

            UpdateNoItem(false);

            // Example: the list is empty (-1 and -1) and page 1 arrives, so RefreshList shows only
            // page 1 and sets head and tail to 1. A page equal to the current head matches none of
            // the three branches and leaves the rows as they are.
            if (_currentHeadPageNo == -1 && _currentTailPageNo == -1)
            {
                // データが無い場合は追加
                RefreshList(pageNo, pageNo, datas);
            }
            else if (pageNo < _currentHeadPageNo)
            {
                // 上に追加
                InsertToHead(pageNo, datas);
            }
            else if (_currentHeadPageNo < pageNo)
            {
                // 下に追加
                AddToTail(pageNo, datas);
            }

            // When the position is not kept, the list jumps to the saved row index.
            if (!_keepScrollPositionOnUpdate)
            {
                ScrollToIndex(_scrollTargetIndex);
            }

            if (!_isStartedScene)
            {
                base.StartScene();
                _isStartedScene = true;
            }
        }
    }

    /// <summary>
    /// スライド演出終了処理
    /// </summary>
    private void OnSlideComplete()
    {
        // Unsubscribes first, so the handler runs once for each subscription.
        _listContainer.onSlideComplete -= OnSlideComplete;

        if (_isDisplayLoading)
        {
            _isDisplayLoading = false;
            LoadingManager.Instance.HideLoading();
        }
    }

    /// <summary>
    /// リストの先頭に要素を追加する
    /// </summary>
    /// <param name="datas">追加する要素リスト</param>
    /// <param name="pageNo">追加する要素リストのページ番号</param>
    private void InsertToHead(int pageNo, List<UserCorpsDropItemData> datas)
    {
        // 現在の先頭ページより前でなければ何もしない
        if (_currentHeadPageNo <= pageNo)
        {
            return;
        }


        List<UserCorpsDropItemData> sumList = new List<UserCorpsDropItemData>();
        sumList.AddRange(datas);

        // The new range runs from pageNo to showTail and holds at most _numMaxPages pages. Example
        // with _numMaxPages 3, head 5, tail 8 and pageNo 4: diff1 is 5, so showTail is 6. Pages 7
        // and 8 are removed from the bottom and the rows of page 4 go on top, leaving head 4 and
        // tail 6.
        int diff1 = _currentTailPageNo - pageNo + 1;
        int showTail = -1;
        if (diff1 <= _numMaxPages)
        {
            // 上限数を超えない場合はタイルのページ
            showTail = _currentTailPageNo;
        }
        else
        {
            // 上限数を超える場合は上限数分だけ進む
            showTail = pageNo + _numMaxPages - 1;
        }

        // 要素数から要素リストを生成する
        ListItemBase currentHeadItem = _keepScrollPositionOnUpdate ? _listContainer.GetCurrentScrollHeadItem() : null;
        // Collects the cached pages that lie between pageNo and the current head. When pageNo is
        // one less than the head, as it is from OnDragFinished, this loop does not run.
        for (int i = pageNo + 1; i <= showTail && i < _currentHeadPageNo; ++i)
        {
            List<UserCorpsDropItemData> upDatas = GetPageData(i);
            if (upDatas == null)
            {
                // 取ってきていないデータなら取り直し
                RefreshList(pageNo, pageNo, datas);
                // A missing page rebuilds the list from pageNo alone and returns before any
                // trimming.
                return;
            }

            sumList.AddRange(upDatas);
        }

        // 子要素の削除
        if (showTail < _currentTailPageNo)
        {
            int removeCount = 0;
            // Adds up the cached rows of each page past showTail to learn how many rows to cut.
            for (int i = showTail + 1; i <= _currentTailPageNo; ++i)
            {
                removeCount += GetPageRows(i);
            }

            // Removal starts removeCount rows before CountWithoutSpacer, so it cuts the last rows
            // of the list.
            _listContainer.RemoveRange(
                                        _listContainer.CountWithoutSpacer - removeCount,
                                        removeCount,
                                        repositionAtOnce: true
                                        );
        }

        // 子要素の追加
        for (int i = 0; i < sumList.Count; ++i)
        {
            UserCorpsDropItemData itemData = sumList[i];
            // Each row goes in at index i, so sumList keeps its order at the top, ahead of the
            // existing rows.
            _listContainer.Insert<CorpsDropItemListItem>(
                                        i,
                                        ignoreSpacer: true,
                                        reposition: true,
                                        listItemParam: new CorpsDropItemListItem.Param(itemData)
                                        );
        }

        _currentHeadPageNo = pageNo;
        _currentTailPageNo = showTail;
        _listContainer.Reposition();

        if (_keepScrollPositionOnUpdate)
        {
            // Scrolls back to the row that was on top before the insert, so the view stays on the
            // same rows.
            _listContainer.ScrollToItem(currentHeadItem);
        }
    }

    /// <summary>
    /// リストの末尾に要素を追加する
    /// </summary>
    /// <param name="pageNo">追加する要素リストのページ番号</param>
    /// <param name="datas">追加する要素リスト</param>
    private void AddToTail(int pageNo, List<UserCorpsDropItemData> datas)
    {
        // 現在の末尾ページより後でなければ何もしない
        if (pageNo <= _currentTailPageNo)
        {
            return;
        }


        List<UserCorpsDropItemData> sumList = new List<UserCorpsDropItemData>();
        sumList.AddRange(datas);

        // Works like InsertToHead in the other direction: the range ends at pageNo and holds at
        // most _numMaxPages pages. Example with _numMaxPages 3, head 1, tail 3 and pageNo 4: diff1
        // is 4, so showHead is 2. The rows of page 1 are removed from index 0 and the rows of page
        // 4 are appended, leaving head 2 and tail 4.
        int diff1 = pageNo - _currentHeadPageNo + 1;
        int showHead = -1;
        if (diff1 <= _numMaxPages)
        {
            // 上限数を超えない場合は現在の先頭ページ
            showHead = _currentHeadPageNo;
        }
        else
        {
            // 上限数を超える場合は上限数分だけ進む
            showHead = pageNo - _numMaxPages + 1;
        }

        // 要素数から要素リストを生成してリストを作る
        ListItemBase currentHeadItem = _keepScrollPositionOnUpdate ? _listContainer.GetCurrentScrollHeadItem() : null;
        // Walks back from pageNo toward the tail and puts each cached page at the front of
        // sumList, so pages stay in ascending order. A missing page rebuilds the list from pageNo
        // alone.
        for (int i = pageNo - 1; i >= showHead && i > _currentTailPageNo; --i)
        {
            var datasElem = GetPageData(i);
            if (datasElem == null)
            {
                // 取ってきていないデータなら取り直し
                RefreshList(pageNo, pageNo, datas);
                return;
            }

            sumList.InsertRange(0, datasElem);
        }

        // 子要素の削除
        if (_currentHeadPageNo < showHead)
        {
            int removeCount = 0;
            for (int i = _currentHeadPageNo; i < showHead; ++i)
            {
                removeCount += GetPageRows(i);
            }

            // The rows of the pages before showHead are removed from the start of the list.
            _listContainer.RemoveRange(
                                        0,
                                        removeCount,
                                        repositionAtOnce: true
                                        );
        }

        // 子要素の追加
        for (int i = 0; i < sumList.Count; ++i)
        {
            UserCorpsDropItemData itemData = sumList[i];
            // Appends in sumList order after the rows that remain.
            _listContainer.Add<CorpsDropItemListItem>(
                                       new CorpsDropItemListItem.Param(itemData),
                                       false
                                       );
        }

        _currentHeadPageNo = showHead;
        _currentTailPageNo = pageNo;
        _listContainer.Reposition();

        if (_keepScrollPositionOnUpdate)
        {
            _listContainer.ScrollToItem(currentHeadItem);
        }
    }

    /// <summary>
    /// リストを更新する
    /// </summary>
    /// <param name="head">先頭のページ</param>
    /// <param name="tail">末尾のページ</param>
    /// <param name="datas">表示するリストの要素</param>
    private void RefreshList(int head, int tail, List<UserCorpsDropItemData> datas)
    {
        // Throws away every row and the head and tail marker, then adds datas as the whole list.
        ClearList();

        _currentHeadPageNo = head;
        _currentTailPageNo = tail;

        for (int i = 0; i < datas.Count; i++)
        {
            UserCorpsDropItemData itemData = datas[i];
            _listContainer.Add<CorpsDropItemListItem>(
                                        new CorpsDropItemListItem.Param(itemData),
                                        false
                                        );
        }

        _listContainer.Reposition();

        // The slide-in starts through WaitForFPS, with StartSlide as its callback, rather than
        // right away.
        WaitForFPS(20, 5, 2, StartSlide);
    }

    /// <summary>
    /// リストを左へスライド表示させる
    /// </summary>
    private void StartSlide()
    {
        _listContainer.StartSlide(SlideObject.SlideDirection.Left);
    }

    /// <summary>
    /// リストの指定行までスクロールする
    /// </summary>
    /// <param name="index">スクロール位置リストインデックス</param>
    private void ScrollToIndex(int index)
    {
        // The index counts rows in the list, not pages.
        ListItemBase item = _listContainer.GetItemAt(index);
        _listContainer.ScrollToItem(item);
    }

    /// <summary>
    /// ボタン毎のアクション
    /// </summary>
    private void OnTapCloseButton()
    {
        Close();
    }

    /// <summary>
    /// Tries to close the scene
    /// </summary>
    public override bool TryClose()
    {
        Close();
        // Always reports that the close was handled.
        return true;
    }

    /// <summary>
    /// Closes the scene
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The callback runs once and is then cleared, so a second OnClose does not call it again.
        if (_onCloseAction != null)
        {
            _onCloseAction();
            _onCloseAction = null;
        }
    }

    /// <summary>
    /// Noアイテムスプライト表示更新
    /// </summary>
    private void UpdateNoItem()
    {
        UpdateNoItem(_noItem.gameObject.activeSelf);
    }

    /// <summary>
    /// Noアイテムスプライト表示更新
    /// </summary>
    private void UpdateNoItem(bool isActive)
    {
        _noItem.gameObject.SetActive(isActive);
    }
}

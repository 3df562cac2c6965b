/*
 * Shows a paged list of drop-item records for the current meteor event in a scrolling container.
 * Open raises a static loading flag, and StartScene asks AddItemListHistory for page 1.
 * AddItemListHistory uses a page cache; when the page is missing it calls the boss or normal
 * DropItemList API, and the success path stores the page and re-enters AddItemListHistory one
 * frame later. Dragging to either end of the list requests the neighbouring page, which is added
 * at the top or bottom while at most `_numMaxPages` pages stay shown. The loading indicator is
 * hidden on the no-data path, on API failure or when the first slide-in completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// 「隕石を入手できる機会があった人物」リストウィンドウクラス
/// </summary>
public class MeteorDropItemListDialogWindow : WindowSceneRoot
{
    /// <summary>
    /// クローズ時に通知するデリゲートです。
    /// </summary>
    public delegate void CloseCompleteDelegate();

    /// <summary>
    /// API終了時(成功時のみ)に通知するのデリゲートです。
    /// </summary>
    public delegate void OnSuccessAPIDelegate();

    /// <summary>ウィンドウ用パラメータ</summary>
    public class WindowParam
    {
        /// <summary>クローズ時呼び出され</summary>
        public MeteorDropItemListDialogWindow.CloseCompleteDelegate onClose { get; set; }

        /// <summary>API終了時(成功時のみ)に呼び出され</summary>
        public MeteorDropItemListDialogWindow.OnSuccessAPIDelegate onSuccess { get; set; }
    }

    #region properties

    /// <summary>最大表示ページ数</summary>
    private int _numMaxPages = 50;
    /// <summary>一覧ページデータ</summary>
    private Dictionary<int, List<UserMeteorDropItemData>> _dataListPages = new Dictionary<int, List<UserMeteorDropItemData>>();
    /// <summary>先頭ページ数</summary>
    private int _currentHeadPageNumber = 1;
    /// <summary>終端ページ数</summary>
    private int _currentTailPageNumber = 1;
    /// <summary>一覧コンテナ</summary>
    [SerializeField]
    private ListContainer _itemListContainer;
    /// <summary>シーン開始済みフラグ</summary>
    private bool _isStartedScene;
    /// <summary>更新後のスクロール位置を保持するフラグ</summary>
    private bool _keepScrollPositionOnUpdate;
    /// <summary>保持するスクロール位置のインデックス</summary>
    private int _scrollTargetIndex;
    /// <summary>通信中フラグ</summary>
    private static bool _isLoading = false;
    /// <summary>クローズ時に呼ばれるデリゲート。</summary>
    private MeteorDropItemListDialogWindow.CloseCompleteDelegate _onCloseAction;

    /// <summary>APIリクエスト終了時(成功時のみ)に呼ばれるデリゲート</summary>
    private MeteorDropItemListDialogWindow.OnSuccessAPIDelegate _onSuccessAPIDelegate;

    /// <summary>一覧ページャー</summary>
    private PagerData _pagerData;

    #endregion properties

    /// <summary>
    /// ページデータを初期化する
    /// </summary>
    private void ClearPage()
    {
        // Drops every cached page and the pager, so OnDragFinished ignores drags until a response
        // arrives again.
        this._dataListPages.Clear();
        this._pagerData = null;
    }

    /// <summary>
    /// 一覧を初期化する
    /// </summary>
    private void ClearList()
    {
        // -1 for both page numbers marks the list as empty; AddItemListHistory checks this pair to
        // choose RefreshList over a head or tail insert.
        this._currentHeadPageNumber = this._currentTailPageNumber = -1;
        this._itemListContainer.Clear();
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close button; and filled: the list's row prefab
        WireTaps("OnTapCloseButton");
        _itemListContainer.SetListItemPrefab(Resources.Load<MeteorDropItemListItem>("MeteorDropItemListItem"));
    }

    /// <summary>
    /// ウィンドウを開く
    /// <param name="onCloseDelegate">クローズ時に呼ばれるデリゲート</param>
    /// <param name="onSuccessAPIDelegate">成功時はAPIリクエスト終了後に呼ばれるデリゲート</param>
    /// </summary>
    public static void Open(MeteorDropItemListDialogWindow.CloseCompleteDelegate onCloseDelegate = null, MeteorDropItemListDialogWindow.OnSuccessAPIDelegate onSuccessAPIDelegate = null)
    {
        // Callbacks travel through the scene manager as the scene parameter and come back in
        // InitWithParam.
        MeteorDropItemListDialogWindow.WindowParam windowParam = new MeteorDropItemListDialogWindow.WindowParam();
        windowParam.onClose = onCloseDelegate;
        windowParam.onSuccess = onSuccessAPIDelegate;

        // 通信中フラグON
        _isLoading = true;

        // `_isLoading` is static, so it is set before the scene is added; whichever path later
        // finds it true hides this indicator exactly once and clears it.
        Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
        Beltelio.Singleton<SceneManager>.Instance.AddScene<MeteorDropItemListDialogWindow>(null, windowParam, false);
    }

    /// <summary>
    /// ウィンドウセットアップ処理
    /// <param name="sceneParam">コンポーネントの実行前に渡されるパラメタ</param>
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // 受け取ったパラメータを取り出す
        MeteorDropItemListDialogWindow.WindowParam param = sceneParam as MeteorDropItemListDialogWindow.WindowParam;
        // Without a parameter there are no callbacks to store, so the loading state raised by Open
        // is undone here.
        if (param == null)
        {
            // 通信中フラグOFF
            _isLoading = false;
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
            return;
        }

        // クローズ時のデリゲート設定
        this._onCloseAction = param.onClose;

        // API終了時のデリゲート設定
        this._onSuccessAPIDelegate = param.onSuccess;
    }

    /// <summary>
    /// Scene初期設定
    /// <param name="onComplete">初期化時に完了を通知するデリゲート</param>
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        // Subscribed here and removed in Format, so each init and teardown pair leaves exactly one
        // handler attached.
        this._itemListContainer.onDragFinished += this.OnDragFinished;

        this.ClearPage();
        this.ClearList();
        // The empty-list placeholder stays hidden until a fetch or cache lookup confirms there is
        // no data.
        this._itemListContainer.NoItemRootSetActive(false);

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// Scene開始の実行
    /// </summary>
    public override void StartScene()
    {
        // base.StartScene is deferred. It runs from AddItemListHistory once data or an empty
        // result is known, or from OnFailureItemListAPI; this flag makes sure it runs only once.
        this._isStartedScene = false;

        // APIをリクエストして取得データで一覧を作り直して描画する
        this.AddItemListHistory(1, true, 0);
    }

    /// <summary>
    /// シーン廃棄時の操作
    /// </summary>
    public override void Format()
    {
        // Pairs with the subscription in InitAsync. The success callback is cleared so a response
        // arriving after teardown notifies nobody.
        this._itemListContainer.onDragFinished -= this.OnDragFinished;
        this._onSuccessAPIDelegate = null;

        base.Format();
    }

    /// <summary>
    /// コンテナドラッグ終了時の処理。次ページのデータ取得と表示更新を行う
    /// </summary>
    /// <param name="verticalScrollValue">縦軸スクロール量</param>
    /// <param name="horizontalScrollValue">横軸スクロール量</param>
    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // Before the first response there are no page bounds, so drags do nothing.
        if (this._pagerData == null) return;

        // A value of 0 or less means the view is at the top edge, and 1 or more means the bottom
        // edge. For example, with head page 3 and firstPage 1, a drag at the top requests page 2,
        // and at the bottom with tail 5 and lastPage 5 nothing happens.
        if (verticalScrollValue <= 0 && this._currentHeadPageNumber > this._pagerData.firstPage)
        {
            // 頭出しを調節
            this.AddItemListHistory(this._currentHeadPageNumber - 1, true, 0);
        }
        else if (1 <= verticalScrollValue && this._currentTailPageNumber < this._pagerData.lastPage)
        {
            // 終端を調節
            this.AddItemListHistory(this._currentTailPageNumber + 1, true, 0);
        }
    }

    /// <summary>
    /// 一覧履歴を追加する
    /// </summary>
    /// <param name="pageNumber">必要なページ番号</param>
    /// <param name="keepScrollPosition">表示更新後でもスクロール位置を保持するかどうか</param>
    /// <param name="scrollTargetIndex">保持したいスクロールが行われている位置。このインデックスと見た目の位置が同じになるようにスクロールされる</param>
    private void AddItemListHistory(int pageNumber, bool keepScrollPosition, int scrollTargetIndex)
    {
        // 保持しているデータがあるかを取得する
        List<UserMeteorDropItemData> dataList = this.GetPageData(pageNumber);

        // Saved in fields because on a cache miss this call only starts a request;
        // CoUpdateAfterSuccessAPI reads these values back when it repeats the call.
        this._keepScrollPositionOnUpdate = keepScrollPosition;
        this._scrollTargetIndex = scrollTargetIndex;

        // A missing page is fetched only while an event id exists. Without one, a missing page
        // falls through to the no-data branch.
        MeteorState state = MeteorLogic.GetState();
        // A cached page never reaches the API; on a miss the callback later stores the page, so
        // the repeated call takes the else branch.
        if (dataList == null && state.eventId.HasValue)
        {
            // ResultAPIでdestoryedBricksを送るので、それをResultにセットしている
            MeteorResultData meteorData = MeteorLogic.GetMeteorResultWithDestoryedBricks();
            // Boss mode sends the boss token and remaining life as well; both paths share the same
            // success and failure handlers.
            if (MeteorLogic.IsBossMeteorAppeared())
            {
                MeteorBossServiceGenerated.New().DropItemList(
                    pageNumber,
                    meteorData,
                    state.meteorInfo.boss.token,
                    state.meteorInfo.boss.userBoss.remainLife,
                    state.eventId.Value,
                    this.OnSuccessItemListAPI,
                    this.OnFailureItemListAPI);
            }
            else
            {
                MeteorServiceGenerated.New().DropItemList(
                    pageNumber,
                    meteorData,
                    state.eventId.Value,
                    this.OnSuccessItemListAPI,
                    this.OnFailureItemListAPI);
            }
        }
        else if (dataList == null || dataList.Count == 0)
        {
            // データが無ければNoDataTextを表示する
            this._itemListContainer.NoItemRootSetActive(true);
            
            // 始めて表示するときはここにも入るので、シーン開始を開始する
            if (!this._isStartedScene)
            {
                // Covers the first display when there is no data, so the scene still starts and
                // the placeholder is shown.
                base.StartScene();
                this._isStartedScene = true;
            }

            // 通信中フラグOFF
            if (_isLoading)
            {
                // Only the first flow that finds the flag set hides the indicator, so it is not
                // hidden twice.
                _isLoading = false;
                Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
            }
        }
        else
        {
            // 最初の追加に備え、スライド終了時処理のハンドラを作る
            // スライド終了時にLoading終了処理を行う作りになっているので、LoadingOFFの時だけ初回扱いにする
            if (_isLoading) this._itemListContainer.onSlideComplete += this.OnSlideComplete;

            // The branches below pick where rows go. An empty list is rebuilt, a lower page number
            // goes to the head and a higher one to the tail; a page equal to the current head adds
            // nothing.
            this._itemListContainer.NoItemRootSetActive(false);

            // データがない状態から追加するか、下に追加する場合はそのまま追加する
            if (this._currentHeadPageNumber == -1 && this._currentTailPageNumber == -1)
            {
                // データがないので先頭ページ番号と終端ページ番号を初期化して追加する
                this.RefreshList(pageNumber, pageNumber, dataList);
            }
            else if (pageNumber < this._currentHeadPageNumber)
            {
                // 上に追加
                this.InsertToHead(pageNumber, dataList);
            }
            else if (this._currentHeadPageNumber < pageNumber)
            {
                // 下に追加
                this.AddToTail(pageNumber, dataList);
            }

            // 表示位置を再現しない場合はスクロール
            if (!this._keepScrollPositionOnUpdate) this.ScrollToIndex(scrollTargetIndex);

            // 始めて表示するときはここにも入るので、シーン開始を開始する
            if (!this._isStartedScene)
            {
                // On the first display base.StartScene runs after the rows are built.
                base.StartScene();
                this._isStartedScene = true;
            }
        }
    }

    /// <summary>
    /// 先頭にデータを追加する
    /// </summary>
    /// <param name="pageNumber">先頭に追加するページ番号</param>
    /// <param name="dataList">追加するデータリスト</param>
    private void InsertToHead(int pageNumber, List<UserMeteorDropItemData> dataList)
    {
        // 必要処理ページがこれまで描画していたページより上にならければ降りてくる方向
        if (this._currentHeadPageNumber <= pageNumber) return;

        // 追加予定リスト
        List<UserMeteorDropItemData> insertDataList = new List<UserMeteorDropItemData>();

        // The requested page's rows come first, followed by any cached pages between it and the
        // current head.
        insertDataList.AddRange(dataList);

        // 終端ページナンバーを調べて、とても表示しきれない場合は調節する
        int numPage = this._currentTailPageNumber - pageNumber + 1;
        // Keeps the shown range at most `_numMaxPages` pages. With head 3, tail 52 and new page 2,
        // the span is 52 − 2 + 1 = 51, which is more than 50, so the new tail becomes 2 + 50 − 1 =
        // 51 and page 52's rows are removed.
        int tailPageNumber = -1;
        if (numPage <= this._numMaxPages)
        {
            // 最大表示ページ数以下なら終端ページはそのまま
            tailPageNumber = this._currentTailPageNumber;
        }
        else
        {
            // 今回の追加で最大表示ページ数を超えるので終端ページを調節する
            tailPageNumber = pageNumber + this._numMaxPages - 1;
        }

        // 現在スクロールビューの先頭にあるアイテム
        ListItemBase currentHeadItem = null;
        // The row currently at the top of the view is captured before any rows change, so the view
        // can be scrolled back to it afterwards.
        if (this._keepScrollPositionOnUpdate)
        {
            currentHeadItem = this._itemListContainer.GetCurrentScrollHeadItem();
        }

        // (追加先頭ページ) ～ (リクエスト済みページ描画終端ページ) までデータを保持しているか調べる
        for (int page = pageNumber + 1; (page <= tailPageNumber && page < this._currentHeadPageNumber); page++)
        {
            // 保持しているデータがあるかを取得する
            List<UserMeteorDropItemData> pageDataList = this.GetPageData(page);

            // Any page in the gap without cached data triggers a full rebuild that starts from the
            // requested page.
            if (pageDataList == null)
            {
                // データが無い場合は、最初からやり直す
                this.RefreshList(pageNumber, pageNumber, pageDataList);
                return;
            }
            else
            {
                // データがある場合は追加して、継続するジャンプしない
                insertDataList.AddRange(pageDataList);
                continue;
            }
        }

        // リクエスト済みページ描画終端ページが終端ページナンバーより小さければ余剰データを削除
        if (tailPageNumber < this._currentTailPageNumber)
        {
            // 除外項目数計算
            int removeRows = 0;
            // Rows to drop are counted from the cached page sizes; uncached pages count as 0.
            for (int page = tailPageNumber + 1; page <= this._currentTailPageNumber; page++)
            {
                // The dropped pages are the last rows, so the removal starts at the row count
                // without spacer minus the number of rows removed.
                removeRows += this.GetPageRows(page);
            }

            // 削除処理実行
            this._itemListContainer.RemoveRange(this._itemListContainer.CountWithoutSpacer - removeRows, removeRows);
        }

        // 追加データ挿入
        for (int i = 0; i < insertDataList.Count; i++)
        {
            // データ作成
            UserMeteorDropItemData userMeteorDropItemData = insertDataList[i];

            // Rows are inserted at indices 0, 1, 2 and so on in order, so the new rows appear
            // above the old ones in their original order.
            this._itemListContainer.Insert<MeteorDropItemListItem>(i, true, false, new MeteorDropItemListItem.Param(userMeteorDropItemData));
        }

        // 描画ページを更新
        this._currentHeadPageNumber = pageNumber;
        // The page bounds are updated only after the rows change, because the removal above reads
        // the old tail.
        this._currentTailPageNumber = tailPageNumber;

        // 再配置
        this._itemListContainer.Reposition();

        // アイテムにスクロールを合わせることで、位置を再現する
        if (this._keepScrollPositionOnUpdate)
        {
            // Scrolling back to the captured item keeps the same row on screen even though new
            // rows were added above it.
            this._itemListContainer.ScrollToItem(currentHeadItem);
        }
    }

    /// <summary>
    /// 末尾にデータを追加する
    /// </summary>
    /// <param name="pageNumber">末尾に追加するページ番号</param>
    /// <param name="dataList">追加するデータリスト</param>
    private void AddToTail(int pageNumber, List<UserMeteorDropItemData> dataList)
    {
        // 必要処理ページがこれまで描画していたページより上にならければ降りてくる方向
        if (pageNumber <= this._currentTailPageNumber) return;

        // 追加予定リスト
        List<UserMeteorDropItemData> insertDataList = new List<UserMeteorDropItemData>();

        // Cached pages in the gap are put before the requested page's rows, so page order is kept.
        insertDataList.AddRange(dataList);

        // 先頭ページナンバーを調べて、とても表示しきれない場合は調節する
        int numPage = pageNumber - this._currentHeadPageNumber + 1;
        // The same limit is applied from the other end. With head 1, tail 50 and new page 51, the
        // span is 51, so the new head becomes 51 − 50 + 1 = 2 and page 1's rows are removed from
        // index 0.
        int headPageNumber = -1;
        if (numPage <= this._numMaxPages)
        {
            // 最大表示ページ数以下なら先頭ページはそのまま
            headPageNumber = this._currentHeadPageNumber;
        }
        else
        {
            // 今回の追加で最大表示ページ数を超えるので先頭ページを調節する
            headPageNumber = pageNumber - this._numMaxPages + 1;
        }

        // 現在スクロールビューの先頭にあるアイテム
        ListItemBase currentHeadItem = null;
        // The top visible row is captured before rows are added or removed.
        if (this._keepScrollPositionOnUpdate)
        {
            currentHeadItem = this._itemListContainer.GetCurrentScrollHeadItem();
        }

        // (描画済みページ終端ページ) ～ (リクエスト済みページ先頭ページ) までデータを保持しているか調べる
        for (int page = pageNumber - 1; (page >= headPageNumber && page > this._currentTailPageNumber); page++)
        {
            // 保持しているデータがあるかを取得する
            List<UserMeteorDropItemData> pageDataList = this.GetPageData(page);

            // A gap page without cached data leads to a rebuild that starts from the requested
            // page.
            if (pageDataList == null)
            {
                // データが無い場合は、最初からやり直す
                this.RefreshList(pageNumber, pageNumber, pageDataList);
                return;
            }
            else
            {
                // データがある場合は追加して、継続するジャンプしない
                insertDataList.InsertRange(0, pageDataList);
                continue;
            }
        }

        // 先頭ページが先頭ページナンバーより小さければ余剰データを削除
        if (this._currentHeadPageNumber < headPageNumber)
        {
            // 除外項目数計算
            int removeRows = 0;
            // Counts the rows of the pages that fall off the top, from the old head up to the page
            // before the new head.
            for (int page = this._currentHeadPageNumber; page < headPageNumber; page++)
            {
                removeRows += this.GetPageRows(page);
            }

            // 削除処理実行
            this._itemListContainer.RemoveRange(0, removeRows);
        }

        // ページデータ追加
        for (int i = 0; i < insertDataList.Count; i++)
        {
            // データ作成
            UserMeteorDropItemData userMeteorDropItemData = insertDataList[i];

            // New rows are appended after the existing rows.
            this._itemListContainer.Add<MeteorDropItemListItem>(new MeteorDropItemListItem.Param(userMeteorDropItemData));
        }

        // 描画ページを更新
        this._currentHeadPageNumber = headPageNumber;
        // Both bounds are updated after the removal, which needs the old head value.
        this._currentTailPageNumber = pageNumber;

        // 再配置
        this._itemListContainer.Reposition();

        // アイテムにスクロールを合わせることで、位置を再現する
        if (this._keepScrollPositionOnUpdate)
        {
            // Scrolling to the captured item makes up for rows removed from the top.
            this._itemListContainer.ScrollToItem(currentHeadItem);
        }
    }

    /// <summary>
    /// 取得した一覧データとページャー情報を保持する
    /// </summary>
    /// <param name="dataList">一覧データ</param>
    /// <param name="pager">ページャー情報</param>
    private void StoreResponse(List<UserMeteorDropItemData> dataList, PagerData pager)
    {
        // Pages are keyed by the page number the server returned, and a repeat fetch replaces the
        // cached list. The pager always reflects the newest response and sets the limits used by
        // OnDragFinished.
        this._dataListPages[pager.currentPage] = dataList;
        this._pagerData = pager;
    }

    /// <summary>
    /// 指定したページの一覧データを取得する
    /// </summary>
    /// <param name="page">指定ページ</param>
    /// <returns>一覧データ。取得していない場合はnull</returns>
    private List<UserMeteorDropItemData> GetPageData(int page)
    {
        // Returns null, not an empty list, for pages not cached, because AddItemListHistory treats
        // null as "fetch this page".
        return this._dataListPages.ContainsKey(page) ? this._dataListPages[page] : null;
    }

    /// <summary>
    /// 指定したページの項目数を返す
    /// </summary>
    /// <param name="page">指定ページ</param>
    /// <returns>項目数。データが無ければ0</returns>
    private int GetPageRows(int page)
    {
        // ページの取得
        List<UserMeteorDropItemData> pageDataList = this.GetPageData(page);
        // Returns 0 for pages not cached.
        return pageDataList != null ? pageDataList.Count : 0;
    }

    /// <summary>
    /// MeteorDropItemList.jsonが取得できた時の処理
    /// </summary>
    /// <param name="dataList">取得した隕石引換券残数一覧データ</param>
    /// <param name="pager">取得したページャー情報</param>
    private void OnSuccessItemListAPI(List<UserMeteorDropItemData> dataList, PagerData pager)
    {
        // The caller is notified before the page is stored and before the list is redrawn.
        if (this._onSuccessAPIDelegate != null)
        {
            this._onSuccessAPIDelegate.Invoke();
        }

        this.StoreResponse(dataList, pager);
        // The redraw runs in a coroutine so it happens on a later frame, not inside the API
        // callback.
        StartCoroutine(this.CoUpdateAfterSuccessAPI());
    }

    /// <summary>
    /// Waits one frame, then repeats AddItemListHistory for the page just stored; that page is now
    /// found in the cache.
    /// </summary>
    private IEnumerator CoUpdateAfterSuccessAPI()
    {
        // Yielding 0 in a Unity coroutine resumes on the next frame.
        yield return 0;

        // ページの情報を追加して更新
        this.AddItemListHistory(this._pagerData.currentPage, this._keepScrollPositionOnUpdate, this._scrollTargetIndex);
    }

    /// <summary>
    /// MeteorDropItemList.jsonが取得できなかった時の処理
    /// </summary>
    /// <param name="metadata">メタデータ</param>
    private void OnFailureItemListAPI(Metadata metadata)
    {
        // データが無ければNoDataTextを表示する
        if (!this._isStartedScene)
        {
            // The scene is started even on failure, so it does not stay waiting for a response.
            base.StartScene();
            this._isStartedScene = true;
        }

        // 通信中フラグOFF
        if (_isLoading)
        {
            _isLoading = false;
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
        }

        // Error handling runs last, after the scene has started and the loading indicator is
        // cleared.
        MeteorLogic.HandleError(metadata);
    }

    /// <summary>
    /// 一覧を最初から描画する
    /// </summary>
    /// <param name="head">先頭ページ番号</param>
    /// <param name="tail">終端ページ番号</param>
    /// <param name="dataList">保持しているデータリスト</param>
    private void RefreshList(int head, int tail, List<UserMeteorDropItemData> dataList)
    {
        // Clears the rows and resets both bounds to -1, then sets them to the given range right
        // after.
        this.ClearList();

        // ページ位置情報を更新
        this._currentHeadPageNumber = head;
        this._currentTailPageNumber = tail;

        // 追加
        for (int i = 0; i < dataList.Count; i++)
        {
            UserMeteorDropItemData userMeteorDropItemData = dataList[i];

            // データ作成
            this._itemListContainer.Add<MeteorDropItemListItem>(new MeteorDropItemListItem.Param(userMeteorDropItemData));
        }

        // 再配置
        this._itemListContainer.Reposition();

        // The slide-in is started through WaitForFPS, not right away; finishing that slide fires
        // OnSlideComplete, which can hide the loading indicator.
        this.WaitForFPS(20, 5, 2, this.StartSlide);
    }

    /// <summary>
    /// コンテナのスライドを開始
    /// </summary>
    private void StartSlide()
    {
        this._itemListContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);
    }

    /// <summary>
    /// コンテナのスクロールビューを指定したアイテムの位置にスクロールする
    /// </summary>
    /// <param name="index">指定したアイテムのインデックス</param>
    private void ScrollToIndex(int index)
    {
        // Looks up the item by its container index and scrolls the view to it.
        ListItemBase targetItem = this._itemListContainer.GetItemAt(index);

        this._itemListContainer.ScrollToItem(targetItem);
    }

    /// <summary>
    /// スライドが終了した時の処理
    /// </summary>
    private void OnSlideComplete()
    {
        // Removes itself so it runs only for the slide it was attached for.
        this._itemListContainer.onSlideComplete -= this.OnSlideComplete;

        // 初回データ取得時は一覧表示を通信中フラグで表示を拒否している可能性があるので、
        // スライド完了時に手動でLoading終了処理を実行する
        if (_isLoading)
        {
            _isLoading = false;
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
        }
    }

    /// <summary>
    /// 閉じるボタンが押された場合の処理
    /// </summary>
    private void OnTapCloseButton()
    {
        this.Close();
    }

    /// <summary>
    /// 閉じてもよいタイミングで実行される
    /// </summary>
    /// <returns>閉じる操作を行ったか</returns>
    public override bool TryClose()
    {
        // Always closes and reports that it did.
        this.Close();
        return true;
    }

    /// <summary>ウィンドウが閉じられた時の処理</summary>
    protected override void OnClose()
    {
        // Runs the base close first, then the caller's callback.
        base.OnClose();

        if (this._onCloseAction != null)
        {
            // The callback is cleared after use, so it fires at most once even if OnClose runs
            // again.
            this._onCloseAction();
            this._onCloseAction = null;
        }
    }
}

/*
 * Builds a looping, swipeable set of gacha group pages and keeps one page on screen, together with
 * its draw-limit view, its currency view and a row of page dots. SetUp starts a coroutine that
 * blocks input with a shield and destroys the previous pages. It then clones one page per info,
 * preloads the current page and its two neighbours, shows the page, builds the dots and can play
 * an entry animation. Flicks and the move buttons shift an unbounded page counter, which
 * GetPageByLoop wraps into the list. Each move slides the old page out, then slides the next page
 * in, and then refreshes the neighbour cache. The two tweeners and the two animation-object fields
 * are shared state, and StopTween uses them to finish a slide in progress before a new move or
 * Clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Beltelio;
using Beltelio.Util;

//==============================================================================
//
//==============================================================================
public class GachaGroupPageManager : Beltelio.Scene.BaseScript {
    public delegate void OnCompletedSetUpDelegate();
    public delegate void OnSlideStartDelegate();
    public delegate void OnSlideEndDelegate();

    //==============================================================================
    //
    //==============================================================================
    private const int CACHE_RESOURCE_PAGE_COUNT = 1;        //前後何ページ分キャッシュしておくか
    private const float INDEX_PADDING_WIDTH = 50;           //ページ番号の間隔
    /// <summary>
    /// Prefixes swapped into each dot's sprite animation: the dot at the current wrapped page gets
    /// the ON prefix and every other dot gets the OFF one.
    /// </summary>
    private const string PAGE_INDEX_SPRITE_NAME_ON = "pager_cat_on_";
    private const string PAGE_INDEX_SPRITE_NAME_OFF = "pager_cat_off_"; //ページ番号スプライトの名前

    //==============================================================================
    //
    //==============================================================================
    [SerializeField] private Transform _cachedRoot;
    [SerializeField] private Transform _pageContentsRoot;
    [SerializeField] private GachaGroupPageContent _pageContentPrefab;
    /// <summary>
    /// Template for the page dots, cloned once per page by CreatePageIndex under _pageIndexRoot.
    /// </summary>
    [SerializeField] private UISpriteAnimation  _pageIndexPrefab;
    [SerializeField] private Transform _pageIndexRoot;
    [SerializeField] private GameObject _moveButtonsRoot;
    [SerializeField] private GameObject _drawRemainRoot;
    [SerializeField] private NumberImage _drawRemainNumber;
    [SerializeField] private GameObject _amountRoot;
    [SerializeField] private GachaAmountIcon _amountIcon;
    [SerializeField] private NumberImage _amountNumber;

    /// <summary>
    /// Pages keep the order of the info list passed to SetUp, and the dots in _pageIndexSpriteList
    /// follow the same order, one per page.
    /// </summary>
    private List<GachaGroupPageContent> _pageContentList = new List<GachaGroupPageContent>();
    private List<UISpriteAnimation> _pageIndexSpriteList = new List<UISpriteAnimation>();
    /// <summary>
    /// Logical page counter that moves keep adding to without bound, so it can go negative or past
    /// the last page; read it through GetPageByLoop before indexing a list.
    /// </summary>
    private int _currentPageIndex = 0;
    /// <summary>
    /// The two halves of a slide: the old page's exit tween, then the next page's entry tween,
    /// which is created in OnOldPageMoveCompleted.
    /// </summary>
    private Tweener _oldPageMoveTweener;
    private Tweener _nextPageMoveTweener;

    /// <summary>
    /// +1 for a forward move and -1 for a backward one; the old page leaves toward -960 times this
    /// value and the next page enters from +960 times it.
    /// </summary>
    private int _moveAnimationDirection = 0;
    /// <summary>
    /// Pages caught mid-slide; MoveToPage sets them, and OnOldPageMoveCompleted or StopTween clears
    /// them, hiding the old page and showing the next one.
    /// </summary>
    private GameObject _oldPageAnimationObject;
    private GameObject _nextPageAnimationObject;

    /// <summary>
    /// Caller callbacks stored by SetUp; the first is raised when an animated move begins and the
    /// second when the next page's entry tween completes.
    /// </summary>
    private OnSlideStartDelegate _onSlideStart;
    private OnSlideEndDelegate _onSlideEnd;

    public override void Awake() {
        // The scene file wired the page buttons to these; its page prefab was an asset, not a live page.
        _pageContentPrefab.gameObject.SetActive(false);
        // Each added UIButtonMessage sends its named method to this object, so the buttons reach
        // the private click handlers by name.
        UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(_moveButtonsRoot); m.name = "_nextButton"; m.target = gameObject; m.functionName = "OnNextButtonClick";
        m = NGUITools.AddChild<UIButtonMessage>(_moveButtonsRoot); m.name = "_prevButton"; m.target = gameObject; m.functionName = "OnPrevButtonClick";
        base.Awake();
    }

    //------------------------------------------------------------------
    /// <summary>
    /// 一番上のページのデシィションボタン用のオブジェクトを取得する
    /// ガイド用
    /// </summary>
    /// <returns></returns>
    public GameObject GetFirstPageDecideButtonObject() {
        // Precondition: at least one page exists; this reads list slot 0, not the current page.
        return _pageContentList[0].GetDecideButtonObject();
    }

    //------------------------------------------------------------------
    /// <summary>
    /// 現在のページのガチャの天候属性を取得する
    /// </summary>
    /// <returns></returns>
    public Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute GetCurrentGachaWeatherAttribute() {
        if (_pageContentList.Count == 0) {
            return Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute.None;
        }
        // The counter is wrapped because repeated moves leave it outside the list range.
        GachaGroupPageContent pageContent = _pageContentList[this.GetPageByLoop(_currentPageIndex)];
        if (pageContent == null || pageContent.gachaGroupInfo == null || pageContent.gachaGroupInfo.gachaGroup == null) {
            return Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute.None;
        }
        return pageContent.gachaGroupInfo.gachaGroup.GetGachaWeatherAttribute();
    }

    /// <summary>
    /// 0ページからの差分をページIndexにして返す
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    private int GetPageByLoop(int page) {
        //ゼロ除算回避
        if (_pageContentList.Count == 0) {
            // -1 is returned when there are no pages; callers index the list with the result, so
            // they check the count first.
            return -1;
        }

        //子供の数よりページ数が大きいとエラー起きるので
        page = page % _pageContentList.Count;
        // The C# remainder keeps the sign of the dividend, so negative results are shifted up:
        // with 3 pages, -1 % 3 is -1 and becomes 2, while 4 % 3 gives 1.
        if (page < 0) {
            //インデックスがマイナスになった
            page = _pageContentList.Count + page;
        }
        return page;
    }

    /// <summary>
    /// 中央インデックスから前後1つずつのページインデックスのリストを取得する
    /// </summary>
    /// <param name="centerPageIndex"></param>
    /// <returns></returns>
    private List<int> GetPreparePageIndexList(int centerPageIndex) {
        // Collects the wrapped indices of the pages before, at and after the centre, without
        // duplicates: with 3 pages and centre 0 it gives [2, 0, 1]; with 2 pages it gives [1, 0];
        // with 1 page it gives [0].
        List<int> indexList = new List<int>();
        for (int i = centerPageIndex - 1; i <= centerPageIndex + 1; ++i) {
            int loopIndex = this.GetPageByLoop(i);
            if (!indexList.Contains(loopIndex)) {
                indexList.Add(loopIndex);
            }
        }
        return indexList;
    }

    //------------------------------------------------------------------

    #region "view"

    //リソースロード開始
    public void SetUp(List<GachaGroupInfo> gachaGroupInfoList, int initPage = 0, bool useChangeAnimation = false, OnCompletedSetUpDelegate onCompleted = null, OnSlideStartDelegate onSlideStart = null, OnSlideEndDelegate onSlideEnd = null) {
        // The slide callbacks are stored before the coroutine starts; SetUp returns at once, and
        // completion is reported only through onCompleted.
        _onSlideStart = onSlideStart;
        _onSlideEnd = onSlideEnd;
        StartCoroutine(CoSetUp(gachaGroupInfoList, initPage, useChangeAnimation, onCompleted));
    }

    //リソースロードから表示までを統合したもの
    private IEnumerator CoSetUp(List<GachaGroupInfo> gachaGroupInfoList, int initPage = 0, bool useChangeAnimation = false, OnCompletedSetUpDelegate onCompleted = null) {
        
        //セットアップが終わるまでは操作不可にする
        Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        //まず全部破棄しておく
        this.Clear();

        //セットアップ中は非表示にしておく
        _pageContentsRoot.gameObject.SetActive(false);

        //破棄が反映されるまで待つ
        yield return new WaitForEndOfFrame();

        // Every page is created and set up but left inactive; only the current page is shown
        // further down.
        foreach (GachaGroupInfo gachaGroupInfo in gachaGroupInfoList) {
            
            GachaGroupPageContent pageContent = ObjectUtil.CloneGameObject<GachaGroupPageContent>(_pageContentPrefab, _pageContentsRoot);
            pageContent.pageManager = this;
            pageContent.SetUp(gachaGroupInfo);
            pageContent.gameObject.SetActive(false);
            _pageContentList.Add(pageContent);
        }
        _pageContentsRoot.gameObject.SetActive(true);
        // Clamps the requested start page into range: with 4 pages, 7 becomes 3 and -2 becomes 0.
        _currentPageIndex = Mathf.Clamp(initPage, 0, _pageContentList.Count - 1);

        if (0 < _pageContentList.Count) {
            //前後のページの情報を先にロードしておく
            int waitCount = 0;
            // Only the current page and its neighbours are prepared before anything is shown; each
            // CoPrepare runs as its own coroutine and decrements waitCount from its callback.
            List<int> targetIndexList = GetPreparePageIndexList(_currentPageIndex);
            for (int i = 0; i < targetIndexList.Count; ++i) {
                ++waitCount;
                StartCoroutine(_pageContentList[targetIndexList[i]].CoPrepare(_cachedRoot, delegate () {
                    --waitCount;
                }));
            }

            // Polls once per frame until every started preparation has reported back.
            while (0 < waitCount) {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();

            //値
            _amountRoot.SetActive(true);

            //ページを表示状態にする
            GachaGroupPageContent pageContent = _pageContentList[_currentPageIndex];
            pageContent.gameObject.SetActive(true);
            SetCurrentPageView(pageContent);

            //ページ番号
            CreatePageIndex(gachaGroupInfoList.Count);
            UpdatePageIndex();

            //ページの移動ボタン
            _moveButtonsRoot.SetActive((1 < _pageContentList.Count));

            if (useChangeAnimation) {
                yield return CoChangeAnimation();
            }
        }
        // The shield is lifted and onCompleted is raised even when the list was empty and nothing
        // was shown.
        Singleton<ShieldManager>.Instance.HideClearShield(null);
        if (onCompleted != null) {
            onCompleted();
        }
    }

    /// <summary>
    /// Entry animation: each dot starts 960 units to the right and slides back with a growing
    /// delay, while the page area rises from 400 units below; the coroutine ends when every tween
    /// has completed.
    /// </summary>
    private IEnumerator CoChangeAnimation() {
        int slideCount = 0;
        int listItemCount = _pageIndexSpriteList.Count;
        float slideDistance = 960;
        float slideDuration = 0.5f;
        float slideDelayDiff = 0.125f;
        float slideDelay = 0;
        for (int i = 0; i < listItemCount; ++i) {
            Transform target = _pageIndexSpriteList[i].transform;
            Vector3 endLocalPosition = target.localPosition;
            // The start position keeps only the shifted x; y and z become 0, which matches the
            // positions CreatePageIndex sets.
            target.localPosition = new Vector3(target.localPosition.x + slideDistance, 0);
            ++slideCount;
            HOTween.To(target, slideDuration, new TweenParms()
                       .Prop("localPosition", endLocalPosition)
                       .Ease(EaseType.EaseInOutExpo)
                       .Delay(slideDelay)
                       .OnComplete(delegate() {
                --slideCount;
            }));
            // slideCount has already been incremented at this point, so the gaps shrink: the first
            // dot starts at 0, the second at 0.125/2 = 0.0625, the third at 0.0625 + 0.125/3 ≈
            // 0.104 and the fourth at about 0.135.
            slideDelay += (slideDelayDiff / (slideCount + 1));
        }

        _pageContentsRoot.localPosition = new Vector3(0, -400);
        ++slideCount;
        HOTween.To(_pageContentsRoot, 0.2f, new TweenParms()
                   .Prop("localPosition", Vector3.zero)
                   .Ease(EaseType.EaseOutExpo)
                   .OnComplete(delegate() {
            --slideCount;
        }));
        // The page-area tween shares the counter with the dot tweens, so this loop waits for it as
        // well.
        while (0 < slideCount) {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Refreshes the shared header from the given page's info: the remaining-draw view appears only
    /// for groups with a draw limit, while the currency icon and owned amount are always updated.
    /// </summary>
    private void SetCurrentPageView(GachaGroupPageContent pageContent) {
        GachaGroupInfo gachaGroupInfo = pageContent.gachaGroupInfo;
        Obtero.Models.Data.GachaGroupData gachaGroup = gachaGroupInfo.gachaGroup;

        if (gachaGroup.HasDrawLimit()) {
            _drawRemainNumber.SetNumber(gachaGroupInfo.GetRemainDrawCount());
            _drawRemainRoot.SetActive(true);
        } else {
            _drawRemainRoot.SetActive(false);
        }

        //値
        _amountIcon.Load(gachaGroup);
        _amountNumber.SetNumber(gachaGroup.GetHaveDrawPoint());
    }

    //ガチャの情報を全部破棄する
    public void Clear() {
        // Running slides are finished first so that no tween or pending page reference outlives
        // the pages destroyed below.
        StopTween();
        _currentPageIndex = 0;

        for (int i = 0; i < _pageContentList.Count; ++i) {
            GachaGroupPageContent content = _pageContentList[i];
            content.OnPreDestroy();
            // Destroy takes effect at the end of the frame, which is why CoSetUp waits a frame
            // before it clones new pages.
            GameObject.Destroy(content.gameObject);
        }
        _pageContentList.Clear();

        for (int i = 0; i < _pageIndexSpriteList.Count; ++i) {
            GameObject.Destroy(_pageIndexSpriteList[i].gameObject);
        }
        _pageIndexSpriteList.Clear();

        _moveButtonsRoot.SetActive(false);
        _drawRemainRoot.SetActive(false);
        _amountRoot.SetActive(false);
    }

    //現在の前後ページ以外をクリアする
    private void RefreshPageResource() {
        // Called once the old page has left: pages in the current neighbourhood are prepared again
        // without a callback, and every other page drops its prepared resources.
        List<int> targetIndexList = GetPreparePageIndexList(_currentPageIndex);
        for (int i = 0; i < _pageContentList.Count; ++i) {
            if (targetIndexList.Contains(i)) {
                StartCoroutine(_pageContentList[i].CoPrepare(_cachedRoot, null));
            } else {
                _pageContentList[i].ResetPrepare();
            }
        }
    }

    private void MoveToPage(int diff, bool isInstantly = false) {
        // With 0 or 1 page nothing moves, so the counter, the dots and the header stay unchanged.
        if (_pageContentList.Count <= 1) {
            //表示させているページが1ページ以下では移動できない
            return;
        }

        // A slide still running is finished at once, so rapid flicks land on their final pages
        // instead of overlapping animations.
        StopTween();
        GachaGroupPageContent oldPageContent = _pageContentList[GetPageByLoop(_currentPageIndex)];
        // The unwrapped counter is moved and the wrapped value is used only for lookup; for
        // example, 3 pages at counter 2 plus 1 gives counter 3 and page 0.
        _currentPageIndex += diff;
        int nextPageIndex = GetPageByLoop(_currentPageIndex);
        GachaGroupPageContent nextPageContent = _pageContentList[nextPageIndex];

        // The dots and the header switch to the next page before any animation starts.
        UpdatePageIndex();
        SetCurrentPageView(nextPageContent);

        if (isInstantly) {
            oldPageContent.gameObject.SetActive(false);
            nextPageContent.gameObject.transform.localPosition = Vector3.zero;
            nextPageContent.gameObject.SetActive(true);
        } else {
            // Only the animated path raises the slide-start callback.
            OnSlideStart();
            //移動アニメーションでスムーズに移動するオブジェクト
            _moveAnimationDirection = (0 < diff) ? 1 : -1;
            
            _oldPageAnimationObject = oldPageContent.gameObject;
            _oldPageAnimationObject.SetActive(true);
            Transform oldPageTransform = _oldPageAnimationObject.transform;
            oldPageTransform.localPosition = Vector3.zero;
            // First half of the slide: the old page leaves in 0.1 s with linear easing, and the
            // next page stays inactive until this tween completes.
            _oldPageMoveTweener = HOTween.To(oldPageTransform, 0.1f, new TweenParms()
                                  .Prop("localPosition", new Vector3(_moveAnimationDirection * -960, 0))
                                  .Ease(EaseType.Linear)
                                  .OnComplete(OnOldPageMoveCompleted));

            // Held until OnOldPageMoveCompleted, which places this page off screen on the side it
            // enters from and slides it in.
            _nextPageAnimationObject = nextPageContent.gameObject;
        }
    }

    private void PrevPage() {
        MoveToPage(-1);
    }

    private void NextPage() {
        MoveToPage(+1);
    }

    private void StopTween() {
        // Kill stops the tween so that its OnComplete does not run later; the fields are cleared
        // either way.
        if (_oldPageMoveTweener != null && !_oldPageMoveTweener.isComplete) {
            _oldPageMoveTweener.Kill();
        }
        _oldPageMoveTweener = null;

        if (_nextPageMoveTweener != null && !_nextPageMoveTweener.isComplete) {
            _nextPageMoveTweener.Kill();
        }
        _nextPageMoveTweener = null;

        if (_oldPageAnimationObject != null) {
            _oldPageAnimationObject.SetActive(false);
            _oldPageAnimationObject = null;
        }
        // A next page still waiting for its entry tween is simply shown where it is.
        if (_nextPageAnimationObject != null) {
            _nextPageAnimationObject.SetActive(true);
            _nextPageAnimationObject = null;
        }
    }

    /// <summary>
    /// Second half of the slide: hides the old page, places the next one 960 units out and eases it
    /// to the centre in 0.5 s, raising the slide-end callback when it finishes, then refreshes the
    /// neighbour cache; on a forward move the old page ends at x = -960 and the next one starts at
    /// x = 960.
    /// </summary>
    private void OnOldPageMoveCompleted() {
        if (_oldPageAnimationObject != null) {
            _oldPageAnimationObject.SetActive(false);
            _oldPageAnimationObject = null;
        }
        if (_nextPageAnimationObject != null) {
            _nextPageAnimationObject.SetActive(true);

            Transform nextPageTransform = _nextPageAnimationObject.transform;
            nextPageTransform.localPosition = new Vector3(_moveAnimationDirection * 960, 0);
            _nextPageMoveTweener = HOTween.To(nextPageTransform, 0.5f, new TweenParms()
                                              .Prop("localPosition", Vector3.zero)
                                              .Ease(EaseType.EaseOutQuint)
                                              .OnComplete(OnSlideEnd));
            _nextPageAnimationObject = null;
        }

        RefreshPageResource();
    }

    private void OnSlideStart() {
        if (_onSlideStart != null) {
            _onSlideStart();
        }
    }

    private void OnSlideEnd() {
        if (_onSlideEnd != null) {
            _onSlideEnd();
        }
    }
    #endregion

    #region callback

    private void OnEndFlick(Vector3 delta) {
        // A positive x drag goes to the previous page; a zero or negative drag goes to the next
        // one.
        if (delta.x > 0) {
            PrevPage();
        }
        else {
            NextPage();
        }
    }
    private void OnNextButtonClick() {
        NextPage();
    }

    private void OnPrevButtonClick() {
        PrevPage();
    }

    #endregion

    #region "page index"
    /// <summary>
    /// ページのインデックスの番号を作る必要な箇所で呼び出す
    /// </summary>
    private void CreatePageIndex(int pageIndexCount) {
        //数字を作成する
        float posX = -(pageIndexCount - 1) * INDEX_PADDING_WIDTH / 2;
        // Dots are spaced 50 units apart and centred on the root: with 4 pages, posX starts at -(3
        // × 50) / 2 = -75, giving -75, -25, 25 and 75.
        for (int pageIndex = 0; pageIndex < pageIndexCount; ++pageIndex) {
            UISpriteAnimation pageIndexSprite = ObjectUtil.CloneGameObject<UISpriteAnimation>(_pageIndexPrefab, _pageIndexRoot);
            _pageIndexSpriteList.Add(pageIndexSprite);
            pageIndexSprite = _pageIndexSpriteList[pageIndex];
            pageIndexSprite.transform.localPosition = new Vector3(posX, 0);
            posX += INDEX_PADDING_WIDTH;
        }
    }

    /// <summary>
    /// ページ番号のアニメーションを現在のインデックスにあわせて動かす
    /// </summary>
    private void UpdatePageIndex() {
        // The wrapped index picks the highlighted dot, and Reset is called after each prefix
        // change so the animation restarts with the new sprite set.
        int pageIndex = GetPageByLoop(this._currentPageIndex);
        
        for (int i = 0; i < _pageIndexSpriteList.Count; ++i) {
            UISpriteAnimation pageIndexSprite = _pageIndexSpriteList[i];
            pageIndexSprite.namePrefix = (i == pageIndex) ? PAGE_INDEX_SPRITE_NAME_ON : PAGE_INDEX_SPRITE_NAME_OFF;
            pageIndexSprite.Reset();
        }
    }

    #endregion
}

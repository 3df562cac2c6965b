/*
 * Shows a player's per-season records in a list, under a batting tab and a pitching tab. A scene
 * parameter gives the player and, through Param, the starting tab. InitAsync selects that tab and
 * requests the scores from the profile service. On success the response is cached and the list is
 * built in a coroutine, and only then is base initialisation completed. A failure reports the
 * error and completes initialisation anyway. Each tab change rebuilds the list from the cached
 * data without asking the server again. The list slides in a direction set by comparing the old
 * tab with the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class PersonalScoreHistoryScene : SceneRoot {

    /// <summary>ビューの見た目</summary>
    public enum PersonalScoreType {
        /// <summary>
        /// The enum values double as tab indices, with Batter at 0 and Pitcher at 1. Both the tab
        /// setup and CoUpDateList cast between them.
        /// </summary>
        Batter,
        Pitcher,
    }

    public class Param {
        /// <summary>
        /// A caller that gives only the player id starts on the batting tab.
        /// </summary>
        public Param(long playerId, PersonalScoreType personalScoreType = PersonalScoreType.Batter) {
            this.playerId = playerId;
            this.personalScoreType = personalScoreType;
        }
        public long playerId { get; set; }
        public PersonalScoreType personalScoreType { get; set; }
    }

    #region フィールド
    [SerializeField] private ListContainer _listContainer;
    [SerializeField] private TabController _tabContoroller;

    [SerializeField] private GameObject _noPitchingData;

    private long _playerId;
    /// <summary>
    /// CoUpDateList compares this with the newly selected tab to pick the slide direction, then
    /// overwrites it.
    /// </summary>
    private PersonalScoreType _currentTabType;

    /// <summary>
    /// Initialisation finishes in a server callback or a coroutine, so the callback is kept until
    /// then.
    /// </summary>
    private Action _onComplete;

    /// <summary>
    /// This is the cached server response. Tab switches rebuild the list from it.
    /// </summary>
    private PlayerSeasonScoreData _playerSeasonScore;

    #endregion


    #region Override BaseScript

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file filled the list's item prefab and held the batting and pitching tabs wired to OnTabChange.
        _listContainer.SetListItemPrefab(Resources.Load<PersonalScoreListItem>("PersonalScoreListItem"));
        // Label tabs are added until there are two, named from the enum. With 0 existing tabs this
        // adds "_tabBatter" and "_tabPitcher"; with 2 it adds none.
        for (int i = _tabContoroller.tabsCount; i < 2; i++) _tabContoroller.AddLabelTabs("_tab" + (PersonalScoreType)i);
        _tabContoroller.SetReceiver(gameObject, "OnTabChange");
        base.Awake();
    }

    public override string GetHeader() {
        return Localization.instance.Get("header_personal_score_history");
    }

    public override HeaderType GetHeaderType() {
        return HeaderType.Title;
    }

    protected override NaviType GetNaviType() {
        return NaviType.NaviWithBack;
    }

    public override NaviTab GetNaviTab() {
        // マイページタブにしておくと無難
        return NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack() {
        Singleton<SceneManager>.Instance.BackScene();
    }

    public override void Init() {
        base.Init();

        // Batter is the default tab, and a Param given to InitWithParam replaces it.
        _currentTabType = PersonalScoreType.Batter;
    }

    public override void InitWithParam(object sceneParam) {
        base.InitWithParam(sceneParam);

        // A bare long sets only the player id and keeps the current tab. A Param sets both. Any
        // other value changes nothing.
        if (sceneParam is long) {
            _playerId = (long)sceneParam;
        } else if (sceneParam is Param) {
            Param param = (Param)sceneParam;
            _playerId = param.playerId;
            _currentTabType = param.personalScoreType;
        }
    }

    public override void InitAsync(Action onComplete) {
        _onComplete = onComplete;

        // タブ初期化
        _tabContoroller.ChangeTabView((int)_currentTabType, true);

        // サーバーから情報を取得する
        ProfileServiceGenerated.New().Score(_playerId, OnSuccessGetPlayerScore, OnFailureGetPlayerScore);
    }

    #endregion

    public override void Format() {
        // Dropping the cached scores and the callback keeps a reused scene from showing old data
        // or completing twice.
        _playerSeasonScore = null;
        _onComplete = null;
        base.Format();
    }

    #region イベント系
    private void OnSuccessGetPlayerScore(PlayerSeasonScoreData playerSeasonScore) {
        _playerSeasonScore = playerSeasonScore;
        SetUpPlayerScoreList();
    }

    private void OnFailureGetPlayerScore(Metadata metadata) {
        Singleton<SystemMessageManager>.Instance.HandleError(metadata);

        // エラーが発生しても画面の初期化は完了させておく
        base.InitAsync(_onComplete);
    }
    #endregion

    #region ビュー系

    /// <summary>成績リスト初期化</summary>
    private void SetUpPlayerScoreList() {
        StartCoroutine(CoSetUpPlayerScoreList());
    }

    private IEnumerator CoSetUpPlayerScoreList() {
        // Base initialisation waits until the first list is built, so the scene completes with its
        // rows filled.
        yield return StartCoroutine(CoUpDateList());

        // 初期化処理完了
        base.InitAsync(_onComplete);
    }

    /// <summary>タブ切り替え処理</summary>
    private void OnTabChange(int index) {
        // The index is not used, because CoUpDateList reads the current tab from the controller
        // itself.
        StartCoroutine(CoUpDateList());
    }

    /// <summary>ドラッグ処理完了時に呼ばれるハンドラ</summary>
    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue) {
        // スライドスクロールのスライド完了時に呼びたい時に登録する
    }

    private IEnumerator CoUpDateList() {
        // This waits one frame before the current tab is read.
        yield return 0;

        List<ListItemParam> itemList = new List<ListItemParam>();
        PersonalScoreType newSelectedType = (PersonalScoreType)_tabContoroller.CurrentTab;

        switch (newSelectedType) {
            case PersonalScoreType.Batter:
                // On the batting tab the no-pitching notice is always hidden. Missing batting data
                // just gives an empty list.
                _noPitchingData.SetActive(false);
                if (null != _playerSeasonScore && null != _playerSeasonScore.battingScores) {
                    foreach (SeasonBattingScoreDetailData battingScore in _playerSeasonScore.battingScores) {
                        var t = new PersonalScoreListItem.PersonalScoreListItemParam(battingScore);
                        itemList.Add(t);
                    }
                }

                break;
            case PersonalScoreType.Pitcher:
                // The notice appears only when the response or its pitching list is null. A
                // non-null empty list gives an empty list with no notice.
                if (null != _playerSeasonScore && null != _playerSeasonScore.pitchingScores) {
                    _noPitchingData.SetActive(false);
                    foreach (SeasonPitchingScoreDetailData pf in _playerSeasonScore.pitchingScores) {
                        var t = new PersonalScoreListItem.PersonalScoreListItemParam(pf);
                        itemList.Add(t);
                    }
                }
                else {
                    _noPitchingData.SetActive(true);
                }

                break;
        }

        // Moving to the same or a higher tab slides Right, and a lower tab slides Left. For
        // example, Batter (0) to Pitcher (1) slides Right, and Pitcher back to Batter slides Left.
        SlideObject.slideDirection = (_currentTabType <= newSelectedType) ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;
        _listContainer.Set<PersonalScoreListItem>(itemList, true);
        _listContainer.StartSlide(10, false);

        // The tab is recorded after the slide starts, so the next switch compares against this
        // one.
        _currentTabType = newSelectedType;
    }

 
    #endregion
}

/*
 * Builds and plays a results screen for a team battle mini game, showing in turn a title, points
 * earned, personal and team battle point totals, the next reward and the rank change. Setup clones
 * each display widget from its prefab under this object, places it, and fills it from the practice
 * state fetched through PracticeServiceGenerated. CoShow then plays the widgets one step at a time
 * and records the current step in _progression, so Skip can finish just the widget that is
 * running. ShowComplete stops the sequence, forces every widget to its end state and calls the
 * stored completion callback.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Util;
using Obtero.Service;

public class MiniGameTeamBattleResult : MiniGameResultBase
{
    /// <summary>
    /// Steps of the show sequence. CoShow sets each value just before playing that step's widget,
    /// and Skip reads it to choose which widget to finish.
    /// </summary>
    private enum Progression
    {
        /// <summary> 

        /// タイトル表示

        /// </summary> 

        Title,

        /// <summary> 

        /// ゲーム内ポイント加算

        /// </summary> 

        GetPoint,

        GetBattlePoint,

        /// <summary> 

        /// 個人の総バトルポイント加算

        /// </summary> 

        TotalPersonalPoint,

        /// <summary> 

        /// チームの総バトルポイント加算

        /// </summary> 

        TotalTeamBattlePoint,

        /// <summary> 

        /// 次の報酬まで表示

        /// </summary> 

        NextItem,

        /// <summary> 

        /// 順位表示

        /// </summary> 

        Rank
    }

    /// <summary>
    /// Prefabs assigned in the Inspector; Setup clones each one into the matching private field
    /// below.
    /// </summary>
    [SerializeField]
    private MiniGameResultTitle _titlePrefab;

    [SerializeField]
    private MiniGameResultGetPoint _getPointPrefab;

    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalPersonalBattlePointPrefab;

    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalTeamBattlePointPrefab;

    [SerializeField]
    private MiniGameResultGetBattlePoint _getBattlePointPrefab;

    [SerializeField]
    private MiniGameResultRank _rankPrefab;

    [SerializeField]
    private MiniGameResultItem _nextItemPrefab;

    [SerializeField]
    private GameObject _linePrefab;

    /// <summary>
    /// Live clones of the prefabs, kept across Setup calls.
    /// </summary>
    private MiniGameResultTitle _title;
    private MiniGameResultGetPoint _getPoint;
    private MiniGameResultTotalBattlePoint _totalPersonalBattlePoint;
    private MiniGameResultTotalBattlePoint _totalTeamBattlePoint;
    private MiniGameResultGetBattlePoint _getBattlePoint;
    private MiniGameResultRank _rank;
    private MiniGameResultItem _nextItem;
    private GameObject _line;

    private Progression _progression = Progression.Title;
    private Obtero.Models.State.PracticeState _state;

    public override void Setup()
    {
        base.Setup();

        // Each widget is cloned only while its field is null, so calling Setup again repositions
        // and refills the existing clones instead of creating new ones.
        if (null == _title)
        {
            _title = ObjectUtil.CloneGameObject<MiniGameResultTitle>(_titlePrefab, transform);
        }

        if (null == _getPoint)
        {
            _getPoint = ObjectUtil.CloneGameObject<MiniGameResultGetPoint>(_getPointPrefab, transform);
        }

        if (null == _totalPersonalBattlePoint)
        {
            _totalPersonalBattlePoint = ObjectUtil.CloneGameObject<MiniGameResultTotalBattlePoint>(
                _totalPersonalBattlePointPrefab, transform);
        }
        if (null == _totalTeamBattlePoint)
        {
            _totalTeamBattlePoint = ObjectUtil.CloneGameObject<MiniGameResultTotalBattlePoint>(
                _totalTeamBattlePointPrefab, transform);
        }

        if (null == _getBattlePoint)
        {
            _getBattlePoint = ObjectUtil.CloneGameObject<MiniGameResultGetBattlePoint>(_getBattlePointPrefab, transform);
        }

        if (null == _rank)
        {
            _rank = ObjectUtil.CloneGameObject<MiniGameResultRank>(_rankPrefab, transform);
        }

        if (null == _nextItem)
        {
            _nextItem = ObjectUtil.CloneGameObject<MiniGameResultItem>(_nextItemPrefab, transform);
        }

        if (null == _line)
        {
            _line = ObjectUtil.CloneGameObject(_linePrefab, transform);
        }

        //各プレハブの座標調整
        _title.transform.localPosition = new Vector3(0, 190, 0);

        // Points earned and battle points gained sit near the top. The two totals are below them
        // at y 6 and -34, then the next reward at -105, the line at -169 and the rank at -220.
        _getPoint.transform.localPosition = new Vector3(-67f, 98f, 0);
        _getBattlePoint.transform.localPosition = new Vector3(3f, 42, 0);

        _totalPersonalBattlePoint.transform.localPosition = new Vector3(23, 6, 0);
        _totalTeamBattlePoint.transform.localPosition = new Vector3(23, -34, 0);

        _rank.transform.localPosition = new Vector3(0, -220, 0);

        _nextItem.transform.localPosition = new Vector3(-60, -105, 0);

        _line.transform.localPosition = new Vector3(0, -169, 0);

        //表示用データ用意

        //ゲームデータ取得

        _state = PracticeServiceGenerated.New().GetState();

        // If the mini game part of the state is missing, the widgets stay created and placed but
        // get no data, and the error is only logged.
        if (null == _state.miniGame)
        {
            Debug.LogError("state.minigame is null");
            return;
        }

        // The earned points widget gets 0 and actionPoint. Each total widget gets its starting
        // value paired with its new total: initUserPoint with totalUserPoint, and initTeamPoint
        // with totalTeamPoint.
        _getPoint.Setup(0, _state.miniGame.actionPoint);
        _totalPersonalBattlePoint.Setup(_state.miniGame.initUserPoint, _state.miniGame.totalUserPoint);
        _totalTeamBattlePoint.Setup(_state.teamBattle.initTeamPoint, _state.teamBattle.totalTeamPoint);
        _getBattlePoint.Setup(_state.miniGame.gotUserPoint);
        // centerPosition is assigned before the reward widget's Setup, so the value is already in
        // place when Setup runs.
        _nextItem.centerPosition = centerPosition;
        _nextItem.Setup(_state.miniGame.GetNextIncentive(), _state.miniGame.GetIncentiveList());
        // The ranks before and after are cast to int, and the last argument is passed as false.
        _rank.Setup((int)_state.miniGame.rankingBefore.rank, (int)_state.miniGame.rankingAfter.rank, false);
    }

    /// <summary>
    /// Each step sets _progression, plays its widget and checks isPlaying once per frame until the
    /// widget ends. It then pauses for 0.1 to 0.3 seconds before the next step.
    /// </summary>
    protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;

        // Duration passed to the four point widgets.
        float showTime = 0.3f;

        _progression = Progression.Title;
        _title.Play();
        while (_title.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // Points earned and battle points gained play together, and the step waits until both have
        // finished.
        _progression = Progression.GetPoint;
        _getPoint.Play(showTime);
        _getBattlePoint.Play(showTime);
        while (_getPoint.isPlaying || _getBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.3f);

        _progression = Progression.TotalPersonalPoint;
        _totalPersonalBattlePoint.Play(showTime);
        while (_totalPersonalBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);
        
        _progression = Progression.TotalTeamBattlePoint;
        _totalTeamBattlePoint.Play(showTime);
        while (_totalTeamBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.3f);

        _progression = Progression.NextItem;
        _nextItem.Play();
        while (_nextItem.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        _progression = Progression.Rank;
        _rank.Play();
        while (_rank.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);

        // Reaching the end calls ShowComplete, which also fires the completion callback.
        ShowComplete();
    }

    /// <summary>
    /// Finishes only the widget of the current step, and only while it is playing. CoShow's
    /// per-frame check then sees the widget end and moves on to the next step.
    /// </summary>
    public override void Skip()
    {
        if (_progression == Progression.Title &&
            _title.isPlaying)
        {
            _title.PlayComplete();
        }
        else if (_progression == Progression.GetPoint &&
            _getPoint.isPlaying &&
            _getBattlePoint.isPlaying)
        {
            // Both widgets are finished together. This branch is taken only while both are still
            // playing.
            _getPoint.PlayComplete(0);
            _getBattlePoint.PlayComplete(0L);
        }
        else if (_progression == Progression.TotalPersonalPoint &&
            _totalPersonalBattlePoint.isPlaying)
        {
            _totalPersonalBattlePoint.PlayComplete(0);
        }
        else if (_progression == Progression.TotalTeamBattlePoint &&
            _totalTeamBattlePoint.isPlaying)
        {
            _totalTeamBattlePoint.PlayComplete(0);
        }
        else if (_progression == Progression.NextItem &&
            _nextItem.isPlaying)
        {
            _nextItem.Skip();
        }
        else if (_progression == Progression.Rank &&
            _rank.isPlaying)
        {
            _rank.PlayComplete();
        }
    }

    /// <summary>
    /// Can also be called directly to jump to the end. It stops the running sequence, forces every
    /// widget to its final state in display order, and then invokes the stored callback.
    /// </summary>
    public override void ShowComplete()
    {
        base.ShowComplete();
        Debug.LogWarning("ShowComplete");
        
        // Stopping coroutines first keeps CoShow from playing further widgets after they have been
        // forced to their end.
        StopAllCoroutines();
        _title.PlayComplete();
        _getPoint.PlayComplete(0);
        _getBattlePoint.PlayComplete(0L);
        _totalPersonalBattlePoint.PlayComplete(0);
        _totalTeamBattlePoint.PlayComplete(0);
        _nextItem.PlayComplete();
        _rank.PlayComplete();

        // The callback is optional; nothing is invoked when none was stored.
        if (null != _onComplete)
        {
            _onComplete();
        }
    }
}

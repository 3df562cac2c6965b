/*
 * Shows the result screen for a home-run derby practice game. Setup clones each widget from its
 * prefab only the first time, places them at fixed positions, and primes them from the practice
 * state with homerun counts, battle points, the next derby point reward and the ranking. CoShow
 * then plays them in pairs and single steps, waiting on each isPlaying flag, and ends by calling
 * the completion callback. ShowComplete stops all coroutines, snaps every widget to its end state
 * and calls the callback if CoShow has not.
 */
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System.Collections;
using UnityEngine;

public class MiniGameHomerunResult : MiniGameResultBase
{
    /// <summary>
    /// Runtime instances cloned from the prefab fields below in Setup and reused on later Setup
    /// calls.
    /// </summary>
    private MiniGameResultTitle _title;
    private MiniGameResultTotalBattlePoint _totalBattlePoint;
    private MiniGameResultTotalBattlePoint _sumHomerunCount;
    private MiniGameResultDerbyGetPoint _getBattlePoint;
    private MiniGameResultDerbyGetPoint _currentHomerunCount;
    private MiniGameResultRank _rank;
    private MiniGameResultDerbyItem _nextItem;
    private GameObject _line1;
    private GameObject _line2;

    [SerializeField]
    MiniGameResultTitle _titlePrefab;
    [SerializeField]
    MiniGameResultDerbyGetPoint _currentHomerunPrefabCount;
    [SerializeField]
    MiniGameResultTotalBattlePoint _sumHomerunCountPrefab;
    [SerializeField]
    MiniGameResultDerbyGetPoint _getBattlePointPrefab;
    [SerializeField]
    MiniGameResultTotalBattlePoint _totalBattlePointPrefab;
    [SerializeField]
    MiniGameResultRank _rankPrefab;
    [SerializeField]
    MiniGameResultDerbyItem _nextItemPrefab;
    [SerializeField]
    GameObject _linePrefab;

    private PracticeState _state;

    public override void Setup()
    {
        base.Setup();
        // Each widget is cloned only while its field is null, so repeated Setup calls reuse the
        // same instances.
        if (_title == null)
        {
            _title = ObjectUtil.CloneGameObject(_titlePrefab, transform);
        }
        if (_currentHomerunCount == null)
        {
            _currentHomerunCount = ObjectUtil.CloneGameObject(_currentHomerunPrefabCount, transform);
        }

        if (_sumHomerunCount == null)
        {
            _sumHomerunCount = ObjectUtil.CloneGameObject(_sumHomerunCountPrefab, transform);
        }

        if (_getBattlePoint == null)
        {
            _getBattlePoint = ObjectUtil.CloneGameObject(_getBattlePointPrefab, transform);
        }
        if (_totalBattlePoint == null)
        {
            _totalBattlePoint = ObjectUtil.CloneGameObject(_totalBattlePointPrefab, transform);
        }

        if (_rank == null)
        {
            _rank = ObjectUtil.CloneGameObject(_rankPrefab, transform);
        }

        if (_nextItem == null)
        {
            _nextItem = ObjectUtil.CloneGameObject(_nextItemPrefab, transform);
        }

        if (_line1 == null)
        {
            _line1 = ObjectUtil.CloneGameObject(_linePrefab, transform);
        }

        if (_line2 == null)
        {
            _line2 = ObjectUtil.CloneGameObject(_linePrefab, transform);
        }


        // Fixed layout from top to bottom: title, homerun counts, points, a line, the next reward,
        // a second line, then the ranking.
        _title.transform.localPosition = new Vector3(0f, 185f, 0);
        _currentHomerunCount.transform.localPosition = new Vector3(-30f, 92f, 0);
        _sumHomerunCount.transform.localPosition = new Vector3(-30f, 50f, 0);
        _getBattlePoint.transform.localPosition = new Vector3(-30f, 0f, 0);
        _totalBattlePoint.transform.localPosition = new Vector3(-30f, -43f, 0);
        _rank.transform.localPosition = new Vector3(0f, -230f, 0);
        _line1.transform.localPosition = new Vector3(0, -75f, 0);
        _nextItem.transform.localPosition = new Vector3(-60f, -125f, 0);
        _line2.transform.localPosition = new Vector3(0, -180f, 0);

        _state = PracticeServiceGenerated.New().GetState();

        // The counters run from the before values to the after values; the current homerun count
        // is their difference, so 12 before and 15 after shows 3.
        _totalBattlePoint.Setup(_state.miniGame.initUserPoint, _state.miniGame.totalUserPoint);
        _getBattlePoint.Setup(_state.miniGame.gotUserPoint);

        _sumHomerunCount.Setup(_state.derbyInfo.homerunSumCountBefore, _state.derbyInfo.homerunSumCount);
        _currentHomerunCount.SetTitle(Localization.instance.Get("minigame_result_homerun_title"),Localization.instance.Get("minigame_result_homerun_unit") );
        _currentHomerunCount.Setup(_state.derbyInfo.homerunSumCount - _state.derbyInfo.homerunSumCountBefore);



        // The item widget gets the next reward, the full derby point reward list and the base
        // class center position.
        _nextItem.centerPosition = centerPosition;
        _nextItem.SetUp(_state.derbyInfo.GetNextDerbyPointIncentive(), _state.derbyInfo.GetDerbyPointIncentiveList());



        //ホームラン王の順位表示色に変更
        Color upRank = new Color(255f / 255f, 66f / 255f, 0f / 255f, 255f / 255f);
        Color holdRank = new Color(0f / 255f, 65f / 255f, 155f / 255f, 255f / 255f);//ポイントと同じ水色系

        // Title and colors are the same with or without ranking data; only Setup versus
        // SetupNoRank differs.
        if (_state.miniGame.rankingBefore != null && _state.miniGame.rankingAfter != null)
        {
            string title = Localization.instance.Get("minigame_result_derby_ranking_bp");
            _rank.SetTitle(title, holdRank);
            _rank.SetCurrentRankColor(upRank);
            _rank.Setup((int)_state.miniGame.rankingBefore.rank, (int)_state.miniGame.rankingAfter.rank,false);
        }
        else
        {
            string title = Localization.instance.Get("minigame_result_derby_ranking_bp");
            _rank.SetTitle(title, holdRank);
            _rank.SetCurrentRankColor(upRank);
            _rank.SetupNoRank();
        }

    }

    protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;

        float showTime = 0.3f;
        _title.Play();
        while (_title.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // The two homerun counters start together but only the sum's isPlaying is waited on; the
        // point pair below works the same way.
        _currentHomerunCount.Play(showTime);
        _sumHomerunCount.Play(showTime);


        while (_sumHomerunCount.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);


        _getBattlePoint.Play(showTime);
        _totalBattlePoint.Play(showTime);

        while (_totalBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);

        _nextItem.Play();

        while (_nextItem.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        _rank.Play();
        while (_rank.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);

        // Cleared after use so ShowComplete cannot call it a second time.
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }


    /// <summary>
    /// StopAllCoroutines halts CoShow on this component before every widget is snapped to its end
    /// state.
    /// </summary>
    public override void ShowComplete()
    {

        base.ShowComplete();
        StopAllCoroutines();
        _title.PlayComplete();
        _nextItem.PlayComplete();
        _rank.PlayComplete();

        _currentHomerunCount.PlayComplete(0);
        _sumHomerunCount.PlayComplete(0);
        _getBattlePoint.PlayComplete(0);
        _totalBattlePoint.PlayComplete(0);
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }

    }
    /// <summary>
    /// Clears the callback and state before the base reset; the cloned widgets stay for reuse by
    /// the next Setup.
    /// </summary>
    public override void Format()
    {
        _onComplete = null;
        _state = null;
        base.Format();

    }


}

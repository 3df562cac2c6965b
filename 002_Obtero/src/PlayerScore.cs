/*
 * Holds the number widgets for both a batting and a pitching score. Callers choose which group to
 * show through the two group properties, then fill it with the matching setter. Neither setter
 * toggles the groups itself, as PersonalScoreListItem shows.
 */
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>プレイヤー成績ビュー</summary>
public class PlayerScore : BaseScript {

    #region フィールド
    [SerializeField] private GameObject _battingScoreGroup;
    [SerializeField] private NumberImage _appearance;
    [SerializeField] private NumberImage _ribby;
    [SerializeField] private NumberImage _homeRun;
    [SerializeField] private NumberImage _battingAverage;
    [SerializeField] private NumberImage _strikeOutAtBatter;
    [SerializeField] private NumberImage _hit;            // 安打
    [SerializeField] private NumberImage _doubleHit;      // 二塁打
    [SerializeField] private NumberImage _tripleHit;      // 三塁打

    [SerializeField] private GameObject _pitchingScoreGroup;
    [SerializeField] private NumberImage _win;            //勝利数
    [SerializeField] private NumberImage _lose;           //敗北数
    [SerializeField] private NumberImage _earnedRunAverage;    //防御率
    [SerializeField] private NumberImage _inning;             //投球回
    [SerializeField] private NumberImage _earnedRun;          //失点
    [SerializeField] private NumberImage _strikeOutAtPitcher;    //奪三振
    [SerializeField] private NumberImage _games;              //登板試合数
    [SerializeField] private NumberImage _walk;               //与四球数
    #endregion

    #region プロパティ
    /// <summary>
    /// These properties let the caller show one group and hide the other, since one view serves
    /// both kinds of score.
    /// </summary>
    public GameObject battingScoreGroup {
        get { return _battingScoreGroup; }
    }

    public GameObject pitchingScoreGroup {
        get { return _pitchingScoreGroup; }
    }
    #endregion

    #region パブリックメソッド
    /// <summary>
    /// This fills only the pitching widgets. The caller makes the pitching group visible.
    /// </summary>
    public void SetPitchingScore(SeasonPitchingScoreDetailData pitchingScore) {
        _win.SetNumber(pitchingScore.win);
        _lose.SetNumber(pitchingScore.lose);
        // The earned run average goes through SetNumberFormat, unlike the plain counts around it.
        _earnedRunAverage.SetNumberFormat(pitchingScore.earnedRunAverage);
        _inning.SetNumber(pitchingScore.inning);
        _earnedRun.SetNumber(pitchingScore.earnedRun);
        _strikeOutAtPitcher.SetNumber(pitchingScore.strikeout);
        _games.SetNumber(pitchingScore.game);
        _walk.SetNumber(pitchingScore.walk);
    }

    /// <summary>
    /// This fills only the batting widgets, and the caller decides which group is visible.
    /// </summary>
    public void SetBattingScore(SeasonBattingScoreDetailData battingScore) {
        _appearance.SetNumber(battingScore.appearance);
        _ribby.SetNumber(battingScore.ribby);
        _homeRun.SetNumber(battingScore.homerun);
        // As with the earned run average, the batting average goes through SetNumberFormat rather
        // than SetNumber.
        _battingAverage.SetNumberFormat(battingScore.battingAverage);
        _strikeOutAtBatter.SetNumber(battingScore.strikeout);
        _hit.SetNumber(battingScore.hitTotal);
        _doubleHit.SetNumber(battingScore.hitDouble);
        _tripleHit.SetNumber(battingScore.hitTriple);
    }
    #endregion
}

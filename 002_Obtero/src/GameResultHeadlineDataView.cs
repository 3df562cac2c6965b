/*
 * Builds the result summary of the winning and losing pitchers plus each side's home-run hitters.
 * SetUp first scans every scorebook entry of every inning up to the current one. It sorts home-run
 * batters into a batting-first list and a fielding-first list. It then writes the pitcher labels,
 * the two short team names and one home-run label per side. A null detail or detail.data returns
 * before any label is touched.
 */
using System.Collections.Generic;
using System;
using Obtero;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class GameResultHeadlineDataView : MonoBehaviour
{
    /// <summary>
    /// This is the most home-run hitters named per side; any further hitters collapse into a
    /// trailing marker.
    /// </summary>
    private static readonly int _showHomerunBatterCount = 2;

    [SerializeField]
    private UILabel _winnerPitcher;

    [SerializeField]
    private UILabel _winnerPitcherUnit;

    [SerializeField]
    private UILabel _loserPitcher;

    [SerializeField]
    private UILabel _loserPitcherUnit;

    [SerializeField]
    private SpacingLabel _battingFirstTeamName;

    [SerializeField]
    private SpacingLabel _fieldFirstTeamName;

    [SerializeField]
    private UILabel _battingFirstHomerunBatter;

    [SerializeField]
    private UILabel _fieldFirstHomerunBatter;

    public void SetUp(GameState.GameDetailData detail)
    {
        // Holds home-run hitters for the batting-first side; the fielding-first side uses the next
        // list.
        List<GamePlayerData> list = new List<GamePlayerData>();
        List<GamePlayerData> fieldFirstHomerunBatters = new List<GamePlayerData>();
        if (detail == null || detail.data == null)
        {
            return;
        }
        // Innings count from 1 up to and including currentInning.
        for (int i = 1; i <= detail.data.currentInning; i++)
        {
            Array values = Enum.GetValues(typeof(GameInningType));
            foreach (GameInningType item in values)
            {
                if (item != GameInningType.None)
                {
                    List<ScorebookData> scorebookDataList = detail.GetScorebookDataList(item, i);
                    if (scorebookDataList == null)
                    {
                        // A missing fielding-first scorebook ends the scan of that inning's
                        // remaining types. Other missing entries are only logged and skipped.
                        if (item == GameInningType.FieldFirst)
                        {
                            break;
                        }
                        Debug.Log("無法取得得分紀錄表");
                        continue;
                    }
                    ScorebookData scorebookData = null;
                    for (int j = 0; j < scorebookDataList.Count; j++)
                    {
                        scorebookData = scorebookDataList[j];
                        GamePlayerData gamePlayerData = detail.GetGamePlayerData(scorebookData.batterPlayerId);
                        // Both plain home runs and home runs with a fine play count. A batter
                        // already in the side's list is not added again, so two homers by one
                        // player yield one name.
                        if (scorebookData.GetScoreBookResult() == ScoreBookResult.Homerun || scorebookData.GetScoreBookResult() == ScoreBookResult.Homerun_with_fine_play)
                        {
                            List<GamePlayerData> sideHomerunBatters = ((item == GameInningType.BattingFirst) ? list : fieldFirstHomerunBatters);
                            if (!sideHomerunBatters.Contains(gamePlayerData))
                            {
                                sideHomerunBatters.Add(gamePlayerData);
                            }
                        }
                    }
                }
            }
        }
        // Without a pitcher record, both names show a fixed placeholder and their unit labels are
        // hidden.
        if (detail.pitcherRecord != null)
        {
            _winnerPitcher.text = detail.GetGamePlayerData(detail.pitcherRecord.winPitcherId).name;
            _winnerPitcherUnit.gameObject.SetActive(value: true);
            _loserPitcher.text = detail.GetGamePlayerData(detail.pitcherRecord.losePitcherId).name;
            _loserPitcherUnit.gameObject.SetActive(value: true);
        }
        else
        {
            _winnerPitcher.text = "無";
            _winnerPitcherUnit.gameObject.SetActive(value: false);
            _loserPitcher.text = "無";
            _loserPitcherUnit.gameObject.SetActive(value: false);
        }
        _battingFirstTeamName.text = detail.GetTeamShortName(GameInningType.BattingFirst);
        _fieldFirstTeamName.text = detail.GetTeamShortName(GameInningType.FieldFirst);
        Array inningTypes = Enum.GetValues(typeof(GameInningType));
        foreach (GameInningType inningType in inningTypes)
        {
            if (inningType != GameInningType.None)
            {
                List<GamePlayerData> homerunBatters = ((inningType == GameInningType.BattingFirst) ? list : fieldFirstHomerunBatters);
                UILabel uILabel = ((inningType == GameInningType.BattingFirst) ? _battingFirstHomerunBatter : _fieldFirstHomerunBatter);
                string text = string.Empty;
                int k;
                // The loop always runs _showHomerunBatterCount times and leaves k at 2. So the
                // marker below appears only when more than two hitters exist. For hitters A, B and
                // C the label reads "A、B 他"; for A alone it reads "A".
                for (k = 0; k < _showHomerunBatterCount; k++)
                {
                    if (k < homerunBatters.Count)
                    {
                        if (text.Length > 0)
                        {
                            text += "、";
                        }
                        text += homerunBatters[k].name;
                    }
                }
                if (k < homerunBatters.Count)
                {
                    text += " 他";
                }
                uILabel.text = text;
            }
        }
    }
}

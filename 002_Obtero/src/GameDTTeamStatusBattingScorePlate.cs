/*
 * Fills a row of serialized at-bat boxes from a scorebook list, starting at a caller-given index.
 * It returns the index after the last box so that a following plate can continue the sequence.
 * Boxes beyond the end of the data still get an at-bat number, with an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Obtero.Models;
using Obtero.Models.Data;
using static Obtero.Const;

public class GameDTTeamStatusBattingScorePlate : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    List<_boxScore> _scores;
    #endregion

    #region Serializable
    [Serializable]
    private class _boxScore
    {
        [SerializeField]
        ShirinkWidthLabel _countLabel;

        [SerializeField]
        UILabel _resultLabel;

        public void SetScore(int index, string result)
        {
            _countLabel.text = string.Format("{0}打席目", index);
            _resultLabel.text = result;
        }

        public void Clear()
        {
            _countLabel.text = string.Empty;
            _resultLabel.text = string.Empty;
        }
    }
    #endregion

    #region MonoBehaviour
    #endregion

    #region interface
    public int SetScoreList(List<ScorebookData> scorebookDatas, int startIndex)
    {
        var nextIndex = startIndex;
        for (var i = 0; i < _scores.Count; i++)
        {
            if (nextIndex < scorebookDatas.Count)
            {
                var scorebookData = scorebookDatas[nextIndex];
                _scores[i].SetScore(nextIndex + 1, scorebookData.resultText);
            }
            else
            {
                _scores[i].SetScore(nextIndex + 1, string.Empty);
            }
            nextIndex++;
        }
        // Example: three boxes, startIndex 4 and five entries give box one at-bat 5 with entry 4's
        // text, boxes two and three at-bats 6 and 7 with empty results, and a return value of 7.
        return nextIndex;
    }
    #endregion
}

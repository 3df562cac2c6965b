/*
 * Drives a two-row line score, one row per team, indexed by GameInningType.Index. Each row has
 * nine inning cells plus run, hit and error totals. AddScore, AddHitCount and AddErrorCount add a
 * non-negative amount, the Override methods replace values, and OverrideScore rebuilds the run
 * total from the inning cells. SetupPlayedData rebuilds the run line from a GameDetailData up to a
 * given inning and may mark the last bottom half with an X. SetupPlayedDataHitAndErrorCount fills
 * in the hit and error totals. SetActive highlights one team and inning, the shield object blocks
 * clicks, and a tap on any inning cell reaches onClickScore through a named OnClickBf or OnClickFf
 * handler.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;

using System;

using UnityEngine;

using System.Collections.Generic;

public class Scoreboard : MonoBehaviour
{
    #region constants readonly

    /// <summary>
    /// These colours are read once, when the class is first used. Reset and
    /// _scoreboardTeam.SetActive use them to tint the row background.
    /// </summary>
    public static readonly Color activeColor = ColorSelector.GetColorByName("bg_game_scoreboard_active");
    public static readonly Color deactiveColor = ColorSelector.GetColorByName("bg_game_scoreboard_deactive");
    #endregion

    #region types

    public delegate void OnClickScore(GameInningType type, int inning);
    #endregion

    [Serializable]
    public class _scoreboardTeam
    {
        #region variables

        [SerializeField]
        UISprite _background;
        [SerializeField]
        SpacingLabel _name;
        [SerializeField]
        List<ScoreboardTextPart> _scores;
        [SerializeField]
        ScoreboardTextPart _scoreTotal;
        [SerializeField]
        ScoreboardTextPart _hitTotal;
        [SerializeField]
        ScoreboardTextPart _errorTotal;
        #endregion

        #region properties

        public SpacingLabel name => _name;
        public List<ScoreboardTextPart> scores => _scores;
        public ScoreboardTextPart scoreTotal => _scoreTotal;
        public ScoreboardTextPart hitTotal => _hitTotal;
        public ScoreboardTextPart errorTotal => _errorTotal;
        #endregion

        #region public functions

        /// <summary>A row as the scene file filled it: the name, a cell for each of the nine innings and the totals.</summary>
        public _scoreboardTeam(Transform parent)
        {
            _name = NGUITools.AddChild<SpacingLabel>(parent.gameObject);
            _scores = new List<ScoreboardTextPart>();
            // Nine inning cells per row, which matches the 18 handlers Awake wires and the
            // OnClickBf1 to OnClickFf9 methods.
            for (int i = 0; i < 9; i++) _scores.Add(Part(parent));
            _scoreTotal = Part(parent); _hitTotal = Part(parent); _errorTotal = Part(parent);
        }

        static ScoreboardTextPart Part(Transform parent)
        {
            // Loads the ScoreboardTextPart prefab from a Resources folder on every call and clones
            // it under parent.
            return Instantiate(Resources.Load<ScoreboardTextPart>("ScoreboardTextPart"), parent);
        }

        public void Reset()
        {
            // The background sprite is optional; a row without one gets no tint.
            if(_background != null) {
                _background.color = deactiveColor;
            }
            _name.text = string.Empty;
            foreach(var score in scores)
            {
                score.Reset();
            }
            scoreTotal.Reset();
            hitTotal.Reset();
            errorTotal.Reset();
        }

        /// <summary>
        /// Tints only the background; Scoreboard.SetActive highlights the inning cells separately.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if(_background != null) {
                _background.color = isActive ? activeColor : deactiveColor;
            }
        }
        #endregion
    }

    #region variables

    [SerializeField]
    List<_scoreboardTeam> _teamScores;
    [SerializeField]
    GameObject _shield;

    OnClickScore _onClickScore;
    #endregion

    #region properties

    public List<_scoreboardTeam> teamScores => _teamScores;
    public OnClickScore onClickScore
    {
        get
        {
            return _onClickScore;
        }
        set
        {
            _onClickScore = value;
        }
    }
    /// <summary>
    /// Clicks are only allowed while the shield object is hidden. The getter returns the opposite
    /// of the shield's state, matching what the setter takes.
    /// </summary>
    public bool clickable
    {
        get
        {
            return !_shield.activeSelf;
        }
        set
        {
            _shield.SetActive(!value);
        }
    }
    #endregion

    #region public functions

    /// <summary>
    /// Rows are added only if missing: with both present the first loop does nothing, and with none
    /// it adds two. In the second loop, index i maps to row i / 9 and cell i % 9. For example, i =
    /// 12 is row 1, cell 3, with handler OnClickFf4. UIButtonMessage then calls that method by name
    /// on this object.
    /// </summary>
    void Awake()
    {
        // A row for each team, batting first then fielding first, as the scene file filled the board.
        for (int i = _teamScores.Count; i < 2; i++) _teamScores.Add(new _scoreboardTeam(transform));
        // as the scene file wired: each inning's cell taps its handler (named after it)
        for (int i = 0; i < 18; i++) { UIButtonMessage m = _teamScores[i / 9].scores[i % 9].gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = i < 9 ? "OnClickBf" + (i + 1) : "OnClickFf" + (i - 8); m.name = m.functionName; }
    }

    public void Reset()
    {
        // The totals are written as 0 after the row's own Reset, so the Add methods have a number
        // to add to.
        foreach (var _scoreboardTeam in _teamScores)
        {
            _scoreboardTeam.Reset();

            _scoreboardTeam.scoreTotal.value = 0;
            _scoreboardTeam.hitTotal.value = 0;
            _scoreboardTeam.errorTotal.value = 0;
        }
    }

    public int GetTotalScore(GameInningType type)
    {
        // The type must map to an existing row (index 0 or 1).
        return teamScores[type.Index()].scoreTotal.value;
    }

    public void SetName(GameInningType type, string name)
    {
        var idx = type.Index();
        if (idx < 0 || idx >= _teamScores.Count)
            return;     // GameInningType.NONE

        _teamScores[idx].name.text = name;
    }

    public void AddScore(GameInningType type, int inning, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];
        // Innings are 1-based: inning 1 is cell 0 and inning 9 is cell 8.
        var scoreIdx = inning - 1;
        if(scoreIdx < 0)
            return;     // Inning.None 
    
        // Negative values are ignored, so the cell and the total only grow. For example, cell 2
        // and total 5 with a value of 3 become 5 and 8.
        if(value >= 0 ) {
            teamScore.scores[scoreIdx].value += value;
            teamScore.scoreTotal.value += value;
        }
    }

    public void OverrideScore(GameInningType type, int inning, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];
        var scoreIdx = inning - 1;
        if (scoreIdx < 0)
            return;     // Inning.None 

        // A negative value leaves the cell alone, but the total below is still recomputed.
        if (value >= 0)
        {
            teamScore.scores[scoreIdx].value = value;
        }

        // The total is summed from the inning cells, skipping zero and negative values. For
        // example, cells 1, 0 and 3 give a total of 4.
        int total = 0;
        foreach (var s_value in teamScore.scores)
        {
            if (s_value.value > 0)
            {
                total += s_value.value;
            }
        }
        teamScore.scoreTotal.value = total;
    }

    public void AddScoreX(GameInningType type, int inning)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];
        var scoreIdx = inning - 1;
        if (scoreIdx < 0)
            return;     // Inning.None 

        // The value is assigned back to itself after the format change, so the value setter runs
        // again with the "{0}X" format.
        teamScore.scores[scoreIdx].stringFormat = "{0}X";
        teamScore.scores[scoreIdx].value = teamScore.scores[scoreIdx].value;
    }

    public void SetScoreX(GameInningType type, int inning)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];
        var scoreIdx = inning - 1;
        if (scoreIdx < 0)
            return;     // Inning.None 
    
        // Unlike AddScoreX, this format has no {0} placeholder, so the number is not part of the
        // format string.
        teamScore.scores[scoreIdx].stringFormat = "X";
        teamScore.scores[scoreIdx].value = teamScore.scores[scoreIdx].value;
    }


    public void AddErrorCount(GameInningType type, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];

        // Negative values are ignored here, as in the other count methods.
        if(value >= 0) {
            teamScore.errorTotal.value += value;
        }
    }

    public void OverrideErrorCount(GameInningType type, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];

        if (value >= 0) {
            teamScore.errorTotal.value = value;
        }
    }

    public void AddHitCount(GameInningType type, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];

        if(value >= 0) {
            teamScore.hitTotal.value += value;
        }
    }

    public void OverrideHitCount(GameInningType type, int value)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];

        if (value >= 0) {
            teamScore.hitTotal.value = value;
        }
    }

    public void SetActive(GameInningType type, int inning)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var inningIndex = inning - 1;
        if (inningIndex < 0)
            return;     // Inning.None
        // Exactly one row is tinted, and only the chosen inning cell of that row is highlighted;
        // every other cell is switched off. For example, type index 1 with inning 3 lights row 1,
        // cell 2.
        for(var i = 0; i < _teamScores.Count; i++){
            var teamScore = _teamScores[i];
            teamScore.SetActive(teamScoreIdx == i);
            for(var j = 0; j < teamScore.scores.Count; j++){
                teamScore.scores[j].SetActive(i == teamScoreIdx && j == inningIndex);
            }
        }
    }

    public void ResetActive()
    {
        for(var i = 0; i < _teamScores.Count; i++){
            var teamScore = _teamScores[i];
            teamScore.SetActive(false);
            for(var j = 0; j < teamScore.scores.Count; j++){
                teamScore.scores[j].SetActive(false);
            }
        }
    }

    public void SetupPlayedData(GameState.GameDetailData detail, int endInning)
    {
        // Innings run from 1 to endInning inclusive. Each is rewritten with OverrideScore, so
        // repeated calls produce the same board.
        for (int i = 1; i <= endInning; i++)
        {
            int topScore = detail.GetInningScore(GameInningType.BattingFirst, i);
            int bottomScore = detail.GetInningScore(GameInningType.FieldFirst, i);

            // 高校野球の決勝以外の試合では、スキップ対象のフェーズのイニングは0点で埋める
            if (detail.data.IsKoshienGame() && !detail.data.IsKoshienFinalGame() && GameState.GetPhase(i) <= KoshienData.skipPhase)
            {
                topScore = 0;
                bottomScore = 0;
            }

            OverrideScore(GameInningType.BattingFirst, i, topScore);
            OverrideScore(GameInningType.FieldFirst, i, bottomScore);

            // 高校野球だと零封の試合でど真ん中にXが付く問題がある。
            if (detail.data.IsKoshienGame() && !detail.data.IsKoshienFinalGame() && GameState.GetPhase(i) <= KoshienData.skipPhase)
            {
                // Skipping here also means an endInning that falls in such a phase never gets an
                // X.
                continue;
            }


            // Only the bottom half of the last inning can get an X. With no scorebook list, the
            // cell becomes a bare X. If the list's last entry has fewer than 3 outs, the cell
            // keeps its runs followed by X. An empty list, or 3 outs, leaves the number alone.
            if (i == endInning)
            {
                var list = detail.GetScorebookDataList(GameInningType.FieldFirst, i);
                if(list == null){
                  SetScoreX(GameInningType.FieldFirst, i);
                }else if (list.Count > 0) {
                    var data = list[list.Count - 1];
                    if (data.outCount < 3)
                    {
                        AddScoreX(GameInningType.FieldFirst, i);
                    }
                }
            }

        }

    }

    public void SetupPlayedDataHitAndErrorCount(GameState.GameDetailData detail, int currentInning)
    {
        // Errors are crossed over: a team's error total comes from the opposite inning type's
        // error data, while its hits come from its own.
        OverrideHitCount(GameInningType.BattingFirst, detail.GetInningHitTotal(GameInningType.BattingFirst, currentInning));
        OverrideErrorCount(GameInningType.BattingFirst, detail.GetInningErrorTotal(GameInningType.FieldFirst, currentInning));
        OverrideHitCount(GameInningType.FieldFirst, detail.GetInningHitTotal(GameInningType.FieldFirst, currentInning));
        OverrideErrorCount(GameInningType.FieldFirst, detail.GetInningErrorTotal(GameInningType.BattingFirst, currentInning));
    }
    #endregion
    
    #region private functions

    /// <summary>
    /// Does nothing when no handler has been assigned.
    /// </summary>
    void OnClickScoreboard(GameInningType type, int inning) {
        if(onClickScore!=null) {
            onClickScore(type, inning);
        }
    }
    #endregion

    #region onclick calls

    /// <summary>
    /// Each handler is reached by name from the UIButtonMessage components that Awake adds, so
    /// renaming one breaks that cell's tap.
    /// </summary>
    void OnClickBf1()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 1);
    }

    void OnClickBf2()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 2);
    }

    void OnClickBf3()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 3);
    }

    void OnClickBf4()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 4);
    }

    void OnClickBf5()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 5);
    }

    void OnClickBf6()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 6);
    }

    void OnClickBf7()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 7);
    }

    void OnClickBf8()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 8);
    }

    void OnClickBf9()
    {
        OnClickScoreboard(GameInningType.BattingFirst, 9);
    }

    void OnClickFf1()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 1);
    }

    void OnClickFf2()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 2);
    }

    void OnClickFf3()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 3);
    }

    void OnClickFf4()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 4);
    }

    void OnClickFf5()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 5);
    }

    void OnClickFf6()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 6);
    }

    void OnClickFf7()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 7);
    }

    void OnClickFf8()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 8);
    }

    void OnClickFf9()
    {
        OnClickScoreboard(GameInningType.FieldFirst, 9);
    }

    /// <summary>
    /// Uses the same type check and 1-based inning check as the other cell setters before calling
    /// the cell's SetHyphen.
    /// </summary>
    public void SetScoreHyphen(GameInningType type, int inning)
    {
        var teamScoreIdx = type.Index();
        if (teamScoreIdx < 0)
            return;     // GameInningType.NONE

        var teamScore = _teamScores[teamScoreIdx];
        var scoreIdx = inning - 1;
        if (scoreIdx < 0)
            return;     // Inning.None 

        teamScore.scores[scoreIdx].SetHyphen();
    }
    #endregion
}

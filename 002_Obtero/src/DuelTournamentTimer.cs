/*
 * Drives a tournament timer widget that shows the NPC team and its level, plus one of these: the
 * next game's countdown, its start time, a ranking note, a finished game's result, or a finish
 * label. Setup and OnStateUpdated store the previous and next games and pick which one to show,
 * checking a read record loaded from DuelGameRecord. Tapping the widget either plays the finished
 * previous game and marks its phase read, or opens the game list scene.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DuelTournamentTimer : MonoBehaviour {
    [SerializeField]
    private GameObject _commonRoot;
    [SerializeField]
    private GameObject _resultRoot;
    [SerializeField]
    private UILabel _npcName;
    [SerializeField]
    private UILabel _levelNumber;
    [SerializeField]
    private GameObject _remainingTimeSprite;
    [SerializeField]
    private UILabel _remainingTimeUnit;
    [SerializeField]
    private UILabel _timeLabel;
    [SerializeField]
    private UILabel _gameIndexLabel;
    [SerializeField]
    private GameObject _finishLabel;
    [SerializeField]
    private UILabel _resultNpcLevel;
    [SerializeField]
    private UILabel _resultGameIndexLabel;
    [SerializeField]
    private UILabel _resultNpcNameLabel;

    private DuelGameMinimumData _previousDuelGame;
    private DuelGameMinimumData _nextDuelGame;

    public const string DuelGameRecordFileName = "DuelGameRecord";
    /// <summary>
    /// Reloaded on every UpdateGameInfo; HasRead decides whether a force-play result still needs
    /// showing.
    /// </summary>
    private ReadData _gameRecord;

    void Awake() {
        // as the scene file wired: the timer's button
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTournamentTimerButtonClick";
    }

    public void Setup(DuelGameMinimumData previousGame, DuelGameMinimumData nextDuelGame, string npcTeamName) {
        _previousDuelGame = previousGame;
        _nextDuelGame = nextDuelGame;
        _npcName.text = npcTeamName;
        _resultNpcNameLabel.text = npcTeamName;
        UpdateGameInfo();
    }

    private void UpdateGameInfo() {
        _gameRecord = ReadData.Load(DuelGameRecordFileName);
        // Checked in order: an unfinished previous game, a force-play previous game whose phase is
        // not yet read, a first game set for today, any second game, and otherwise the finished
        // view.
        if (_previousDuelGame != null && !_previousDuelGame.IsCompleted()) {
            UpdateGameUI(_previousDuelGame);
        } else if (_previousDuelGame != null && _previousDuelGame.IsForcePlay() && !_gameRecord.HasRead(_previousDuelGame.phaseData.phase)) {
            UpdateGameUI(_previousDuelGame);
        } else if (_nextDuelGame != null && _nextDuelGame.gameNumber == 1 && _nextDuelGame.playAt.Day == Beltelio.Util.DateTimeUtil.Now.Day) {
            UpdateGameUI(_nextDuelGame);
        } else if (_nextDuelGame != null && _nextDuelGame.gameNumber == 2) {
            UpdateGameUI(_nextDuelGame);
        } else {
            MatchFinished();
        }
    }

    public void OnStateUpdated(DuelGameMinimumData previousDuelGame, DuelGameMinimumData nextDuelGame) {
        _previousDuelGame = previousDuelGame;
        _nextDuelGame = nextDuelGame;
        UpdateGameInfo();
    }

    /// <summary>
    /// Shows minutes while the minutes component is above zero, else seconds: 3 min 20 s shows 3 分,
    /// 45 s shows 45 秒, and zero or past times show 0 秒.
    /// </summary>
    public void UpdateRemainingTime() {
        var remainingTime = _nextDuelGame.playAt - Beltelio.Util.DateTimeUtil.Now;
        var time = string.Empty;
        if (remainingTime.Minutes > 0) {
            time = remainingTime.Minutes.ToString();
            _remainingTimeUnit.text = "分";
        } else if (remainingTime.Seconds > 0) {
            time = remainingTime.Seconds.ToString();
            _remainingTimeUnit.text = "秒";
        } else {
            time = "0";
            _remainingTimeUnit.text = "秒";
        }

        _timeLabel.text = time;
    }

    /// <summary>
    /// True only while UpdateGameUI has turned on the countdown sprite.
    /// </summary>
    public bool IsCountDown() {
        return _remainingTimeSprite.activeSelf;
    }

    private void MatchFinished() {
        // The level comes from the next game when it has one, otherwise from the previous one;
        // with neither, the label keeps its old text.
        if (_nextDuelGame != null && _nextDuelGame.npcTeamLevel.HasValue) {
            _levelNumber.text = _nextDuelGame.npcTeamLevel.Value.ToString();
        } else if (_previousDuelGame != null && _previousDuelGame.npcTeamLevel.HasValue) {
            _levelNumber.text = _previousDuelGame.npcTeamLevel.Value.ToString();
        }
        _commonRoot.SetActive(true);
        _resultRoot.SetActive(false);
        _timeLabel.gameObject.SetActive(false);
        _remainingTimeSprite.SetActive(false);
        _gameIndexLabel.gameObject.SetActive(false);
        _finishLabel.SetActive(true);
    }

    private void OnTournamentTimerButtonClick() {
        var state = DuelLogic.GetState();
        // With the result panel up, the tap records the previous game's phase so UpdateGameInfo
        // stops choosing it, stores the NPC levels before and after, and plays that game.
        if (_resultRoot.activeSelf) {
            _gameRecord.Read(_previousDuelGame.duelPhase); //開いたゲームのindexを記録
            state.gameState = EventStageState.GameState.GamePlay;
            state.npcTeamLevelBefore = state.previousGameData.npcTeamLevel;
            state.npcTeamLevelAfter = state.nextGameData != null ? state.nextGameData.npcTeamLevel : null;
            DuelLogic.PlayGame(_previousDuelGame);
        } else {
            // Preselects index 0 in the game list, or 1 when the next game falls on another day of
            // the month.
            state.gamelistLastSelectIndex = 0;
            if (state.nextGameData != null) {
                if (state.nextGameData.playAt.Day != Beltelio.Util.DateTimeUtil.Now.Day) {
                    state.gamelistLastSelectIndex = 1;
                }
            }
            Beltelio.Singleton<SceneManager>.Instance.ChangeScene<DuelGameListScene>(null, true);
        } 
    }

    private void UpdateGameUI(DuelGameMinimumData gameData) {
        // Resets to the common view before choosing one of four displays.
        _commonRoot.SetActive(true);
        _resultRoot.SetActive(false);
        _timeLabel.gameObject.SetActive(true);
        _gameIndexLabel.gameObject.SetActive(true);
        _finishLabel.gameObject.SetActive(false);
        _remainingTimeSprite.SetActive(false);

        // Without a level the label keeps its previous text.
        if (gameData.npcTeamLevel.HasValue) {
            _levelNumber.text = gameData.npcTeamLevel.Value.ToString();
        }
        _gameIndexLabel.text = string.Format(Localization.instance.Get("duel_game_tournament_timer_game_index"), gameData.gameNumber);

        if (gameData.IsStartCountDown()) {
            _remainingTimeSprite.SetActive(true);
            UpdateRemainingTime();
        } else if (gameData.IsBeforeStart()) {
            // Start time as zero-padded hours and minutes, so 9:05 shows 09:05.
            _timeLabel.text = String.Format("{0:D2}:{1:D2}", gameData.playAt.Hour, gameData.playAt.Minute);
        } else if (!gameData.IsCompleted()) {
            // Started but not completed: a localized ranking text shows instead of a time.
            _timeLabel.text = Localization.instance.Get("duel_game_tournament_timer_game_ranking");
        } else {
            // Completed: swaps to the result panel, whose active state
            // OnTournamentTimerButtonClick checks to decide whether to play the game.
            _commonRoot.SetActive(false);
            _resultRoot.SetActive(true);
            _resultGameIndexLabel.text = gameData.gameNumber.ToString();
            if (gameData.npcTeamLevel.HasValue) {
                _resultNpcLevel.text = gameData.npcTeamLevel.Value.ToString();
            }
        }
    }
}

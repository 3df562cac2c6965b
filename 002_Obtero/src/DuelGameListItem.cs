/*
 * Fills one row of a duel game list from an NPC team, a game record and optional point data, and
 * starts that game when the row is tapped. Setup picks sub-views by the game's phase: before start
 * shows the scheduled time, an unfinished game shows the progress root, and a completed game shows
 * either a win/lose/draw result with scores or a suspension reason. OnTapPlayGame uses the game
 * data stored by Setup, so Setup must have run with non-null data before a tap.
 */
using UnityEngine;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;

/// <summary>
/// 対戦ゲームリストのアイテム
/// </summary>
public class DuelGameListItem : MonoBehaviour
{
    [SerializeField]
    int _index;

    [SerializeField]
    SlideObject _slide;

    [SerializeField]
    UISprite _gameIndexBackground;

    [SerializeField]
    NumberImage _gameIndex;

    [SerializeField]
    ShirinkWidthLabel _enemyName;

    [SerializeField]
    NumberImage _enemyLebel;

    [SerializeField]
    UISprite _enemyLevelUndefined;

    [SerializeField]
    UISprite _teamStatusBackground;

    [SerializeField]
    UISprite _teamStatusIcon;

    [SerializeField]
    NumberImage _pitchingScore;

    [SerializeField]
    UISprite _pitchingScoreUndefined;

    [SerializeField]
    NumberImage _battingScore;

    [SerializeField]
    UISprite _battingScoreUndefined;

    [SerializeField]
    GameObject _featureGameRoot;

    [SerializeField]
    NumberImage _gamePlayAt;

    [SerializeField]
    GameObject _progressGameRoot;

    [SerializeField]
    GameObject _pastGameRoot;

    [SerializeField]
    GameObject _resultRoot;

    [SerializeField]
    UISprite _resultBackground;

    [SerializeField]
    UISprite _resultIconSprite;

    [SerializeField]
    NumberImage _myTeamScore;

    [SerializeField]
    NumberImage _enemyTeamScore;

    [SerializeField]
    GameObject _suspendRoot;

    [SerializeField]
    ShirinkWidthLabel _suspendReasonLabel;

    [SerializeField]
    GameObject _nextRoot;

    private DuelGameLargeData _gameData;

    public DuelGameListItem() : base() { }

    // The scene file set each row's index.
    public int index { get { return _index; } set { _index = value; } }

    public SlideObject slide { get { return _slide; } }

    void Awake()
    {
        // as the prefab wired: the row's tap
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapPlayGame";
    }

    public void Setup(DuelGameNpcTeamData npcTeam, DuelGameLargeData gameData, TeamEventDuelPointData pointData, bool isNextGame)
    {
        // A null gameData leaves the row unchanged and keeps any earlier _gameData.
        if (gameData == null)
        {
            return;
        }

        this._gameData = gameData;

        // The row number shown comes from the index property, not from gameData.
        _gameIndex.SetNumber(index);

        // gameIndexBg is the team status background, so the red (next game) or green color goes to
        // both the index background and the status background.
        UISprite gameIndexBg = _teamStatusBackground;
        Color color = isNextGame ? ColorSelector.GetColorByName("bg_duel_game_list_bg_red") : ColorSelector.GetColorByName("bg_duel_game_list_bg_green");
        _gameIndexBackground.color = color;
        gameIndexBg.color = color;
        _nextRoot.gameObject.SetActive(isNextGame);

        _enemyName.text = npcTeam.name;
        // A missing npcTeamLevel shows the undefined-level sprite on every row.
        if (!gameData.npcTeamLevel.HasValue)
        {
            _enemyLebel.gameObject.SetActive(false);
            _enemyLevelUndefined.gameObject.SetActive(true);
        }
        else
        {
            _enemyLebel.gameObject.SetActive(true);
            _enemyLevelUndefined.gameObject.SetActive(false);
            _enemyLebel.SetNumber(gameData.npcTeamLevel.Value);
        }

        // Scores are hidden when there is no point data, or when the game has not started and is
        // not the next game. The next game therefore shows its points even before it starts.
        if ((pointData == null) || (!isNextGame && gameData.IsBeforeStart()))
        {
            _battingScoreUndefined.gameObject.SetActive(true);
            _pitchingScoreUndefined.gameObject.SetActive(true);
            _battingScore.gameObject.SetActive(false);
            _pitchingScore.gameObject.SetActive(false);
        }
        else
        {
            _battingScoreUndefined.gameObject.SetActive(false);
            _pitchingScoreUndefined.gameObject.SetActive(false);
            _battingScore.gameObject.SetActive(true);
            _pitchingScore.gameObject.SetActive(true);
            _battingScore.SetNumber(pointData.battingPoint);
            _pitchingScore.SetNumber(pointData.pitchingPoint);
        }

        // The order of checks matters: IsBeforeStart is tested first, then not-completed, and
        // whatever is left is treated as finished.
        if (gameData.IsBeforeStart())
        {
            _teamStatusIcon.spriteName = "icon_team_status_1";
            _featureGameRoot.gameObject.SetActive(true);
            _progressGameRoot.gameObject.SetActive(false);
            _pastGameRoot.gameObject.SetActive(false);
            // The start time is shown zero-padded as HH:MM, so 9:05 becomes "09:05".
            _gamePlayAt.SetNumberFormat(string.Format("{0:D2}:{1:D2}", gameData.playAt.Hour, gameData.playAt.Minute));
        }
        else if (!gameData.IsCompleted())
        {
            _featureGameRoot.gameObject.SetActive(false);
            _progressGameRoot.gameObject.SetActive(true);
            _pastGameRoot.gameObject.SetActive(false);
            _teamStatusIcon.spriteName = "icon_team_status_2";
        }
        else
        {
            _featureGameRoot.gameObject.SetActive(false);
            _progressGameRoot.gameObject.SetActive(false);
            _pastGameRoot.gameObject.SetActive(true);

            _teamStatusIcon.spriteName = "icon_team_status_2";

            // A suspended game shows a reason in place of a result.
            if (gameData.status != DuelGameMinimumData.Status.Suspend)
            {
                _resultRoot.SetActive(true);
                _suspendRoot.SetActive(false);
                _resultBackground.gameObject.SetActive(true);
                _resultIconSprite.gameObject.SetActive(true);
                // A status outside the listed cases keeps whatever color and icon the result
                // sprites already had.
                switch (gameData.runDifferenceStatus)
                {
                    case DuelGameNormalData.RunDifferenceStatus.Win:
                    case DuelGameNormalData.RunDifferenceStatus.CloseWin:
                        _resultBackground.color = ColorSelector.GetColorByName("img_game_list_game_result_win");
                        _resultIconSprite.spriteName = "game_result_icon_win";
                        break;
                    case DuelGameNormalData.RunDifferenceStatus.Lose:
                    case DuelGameNormalData.RunDifferenceStatus.CloseLose:
                        _resultBackground.color = ColorSelector.GetColorByName("img_game_list_game_result_lose");
                        _resultIconSprite.spriteName = "game_result_icon_lose";
                        break;
                    case DuelGameNormalData.RunDifferenceStatus.Draw:
                        _resultBackground.color = ColorSelector.GetColorByName("img_game_list_game_result_draw");
                        _resultIconSprite.spriteName = "game_result_icon_draw";
                        break;
                }

                _resultIconSprite.MakePixelPerfect();
                // A missing run value is shown as 0, and the same holds for npcRun.
                _myTeamScore.SetNumber(gameData.run.HasValue ? gameData.run.Value : 0);
                _enemyTeamScore.SetNumber(gameData.npcRun.HasValue ? gameData.npcRun.Value : 0);
            }
            else
            {
                _resultRoot.SetActive(false);
                _suspendRoot.SetActive(true);
                // Any positive batting or pitching point selects the member reason. No point data,
                // or both points at zero, selects the score reason.
                if (pointData != null && (pointData.battingPoint > 0 || pointData.pitchingPoint > 0))
                {
                    _suspendReasonLabel.text = Localization.instance.Get("duel_game_suspend_reason_member");
                }
                else
                {
                    _suspendReasonLabel.text = Localization.instance.Get("duel_game_suspend_reason_score");
                }
            }  
        }

        // Runs in every phase so the status icon takes the size of its newly set sprite.
        _teamStatusIcon.MakePixelPerfect();
    }

    public void OnTapPlayGame()
    {
        // Nothing happens unless the stored game is showable.
        if (_gameData.IsShowable())
        {
            var readData = ReadData.Load("DuelGameRecord");
            // Applies only to a force-play game whose phase is not yet marked read, and only when
            // the previous main scene was DuelScene. In that case it marks duelPhase read, puts
            // the duel state into gameplay with the before and after NPC levels, and drops the
            // last scene history entry.
            if (_gameData.IsForcePlay() && readData.HasRead(_gameData.phaseData.phase) == false && Beltelio.Singleton<SceneManager>.Instance.previousMainScene == typeof(DuelScene))
            {
                var state = DuelLogic.GetState();
                readData.Read(_gameData.duelPhase);
                state.gameState = EventStageState.GameState.GamePlay;
                state.npcTeamLevelBefore = _gameData.npcTeamLevel;
                state.npcTeamLevelAfter = _gameData.afterNpcTeamLevel;
                Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
            }

            // Reached for every showable game, whether forced or not.
            DuelLogic.PlayGame(_gameData);
        }
    }
}

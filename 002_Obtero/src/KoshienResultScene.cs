/*
 * Shows the final standings of one koshien season and league: the title number, winner, runner-up,
 * best-four and best-eight teams, plus buttons to the newspaper, game board, history, block list
 * and game progress. InitWithParam picks the season from an int season id or a serialized string;
 * without either, InitAsync takes it from the shared game state. InitAsync fetches the tournament,
 * writes it into both this scene's KoshienData and the shared state, and fills the UI. StartScene
 * then sets the board button and weather from the selected game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio.Util;

public class KoshienResultScene : SceneRoot 
{
    [SerializeField] NumberImage _titleNumber;
    [SerializeField] Button      _boardButton;
    [SerializeField] Button      _paperButton;
    [SerializeField] TeamButton  _victoryButton;
    [SerializeField] TeamButton  _finish2ndButton;
    [SerializeField] List<TeamButton> _best4Button;
    [SerializeField] List<TeamButton> _best8Button;
    [SerializeField] GameWeather _gameWeather;

    /// <summary>
    /// Null until InitWithParam or InitAsync fills it.
    /// </summary>
    KoshienData _koshienData = null;

    // display timeline button
    bool isShowTimeline = true;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file held four best-four and eight best-eight team buttons, and wired the paper, game board, history, block list and game progress buttons.
        _best4Button = new List<TeamButton>();
        _best8Button = new List<TeamButton>();
        // One pass builds eight best-eight buttons and, for i from 0 to 3, four best-four buttons,
        // each named with its index, e.g. _best4Button2.
        for (int i = 0; i < 8; i++) {
            if (i < 4) {
                _best4Button.Add(AddTeamButton("_best4Button" + i));
            }
            _best8Button.Add(AddTeamButton("_best8Button" + i));
        }
        _paperButton.onClicked = OnTapResultPaperButton;
        _boardButton.onClicked = OnTapGameBoardButton;
        WireTaps("OnTapHistoryButton", "OnTapBlockListButton", "OnTapGameProgressButton");
    }

    TeamButton AddTeamButton(string name) {
        // Each button is a child of this scene, made from the TeamButton resource prefab.
        GameObject button = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("TeamButton"));
        button.name = name;
        return button.GetComponent<TeamButton>();
    }

    protected override CommonScene.NaviType GetNaviType() {
        return CommonScene.NaviType.NaviWithBack;
    }
    public override void OnGlobalNaviBack() {
        if (!SceneManager.instance.BackScene()) {
            SceneManager.instance.ChangeScene<TownScene>(null);
        }
    }
    public override void InitWithParam(object sceneParam) {
        // Reset on each call, so the timeline button stays possible only when the param is neither
        // an int nor a string.
        this.isShowTimeline = true;

        // An int param is taken as a season id, with league 1 assumed.
        if (sceneParam is int) {
            int seasonId = (int)sceneParam;
            this._koshienData = new KoshienData();
            this._koshienData.seasonId = seasonId;
            this._koshienData.leagueId = 1;
            this._koshienData.section = 0; // Don't care

            this.isShowTimeline = false;
        } else if (sceneParam is string) {
            string serializedData = (string)sceneParam;
            this._koshienData = new KoshienData();
            this._koshienData.InitWithString(serializedData);

            this.isShowTimeline = false;
        }

        base.InitWithParam(sceneParam);
    }
    public override void InitAsync(Action onComplete) {
        var gameState_ = GameServiceGenerated.New().GetState();
        var koshienData = gameState_.koshienData;

        // Without a param from InitWithParam, the season shown is a new KoshienData built from the
        // shared state's koshien data.
        if (this._koshienData == null) {
            this._koshienData = new KoshienData(koshienData);
        }
        KoshienServiceGenerated.New().KoshienTournament(
            this._koshienData.seasonId,
            this._koshienData.leagueId,
            (KoshienTournamentResponse content) => {
                koshienData.seasonId = this._koshienData.seasonId;
                koshienData.leagueId = this._koshienData.leagueId;
                koshienData.SetContent(content);

                this._koshienData.SetContent(content);
                var topTeam = this._koshienData.GetTopTeam();
                var finish2ndTeam = this._koshienData.GetFinishSecondTeam();
                // Without both a winner and a runner-up, init completes, loading is cancelled and
                // the town scene opens instead of the result.
                if (topTeam == null || finish2ndTeam == null) {
                    base.InitAsync(onComplete);
                    SceneManager.instance.CancelLoading( () => {
                        SceneManager.instance.ChangeScene<TownScene>(null);
                    });
                    return;
                }

                this.UpdateUI();
                base.InitAsync(onComplete);
            },
            (Metadata meta) => {
                // On error the message goes to the system handler and init completes without
                // UpdateUI.
                SystemMessageManager.instance.HandleError(meta);
                base.InitAsync(onComplete);
            });
    }
    void UpdateUI() {
        Debug.Log("UpdateUI");

        // 通算回
        this.SetSeasonNumber(MasterDataManager.GetSeasonNumber(_koshienData.seasonId));

        // For the current season the newspaper button follows hasNewspaper, for earlier season ids
        // it is on and for later ones off; with season null, a current season id falls through to
        // the last branch and is off.
        if (_koshienData.season != null && _koshienData.season.id == MasterDataManager.currentSeason.id) {
            this._paperButton.IsEnabled = _koshienData.hasNewspaper;
        } else if (_koshienData.seasonId < MasterDataManager.currentSeason.id) {
            this._paperButton.IsEnabled = true;
        } else {
            this._paperButton.IsEnabled = false;
        }

        var topTeam = this._koshienData.GetTopTeam();
        var finish2ndTeam = this._koshienData.GetFinishSecondTeam();

        if (topTeam != null) {
            this._victoryButton.SetTeam(topTeam);
        }
        if (finish2ndTeam != null) {
            this._finish2ndButton.SetTeam(finish2ndTeam);
        }

        var best4Teams = this._koshienData.GetBest4Teams();
        // The button lists hold 4 and 8 entries, so these loops rely on at most that many teams.
        for (var i = 0; i < best4Teams.Count; i++) {
            this._best4Button[i].SetTeam(best4Teams[i]);
        }

        var best8Teams = this._koshienData.GetBest8Teams();
        for (var i = 0; i < best8Teams.Count; i++) {
            this._best8Button[i].SetTeam(best8Teams[i]);
        }
    }
    void SetSeasonNumber(int seasonNumber) {
        // Numbers of 100 or more drop padding to 0, and 100 to 199 also move the title to x = -1;
        // below 100 padding is 8. E.g. 150 gets padding 0 at x -1, while 250 gets padding 0 with x
        // unchanged.
        if (100 <= seasonNumber) {
            this._titleNumber.padding = 0;
            if (seasonNumber < 200) {
                this._titleNumber.transform.localPosition = new Vector3(-1, this._titleNumber.transform.localPosition.y, this._titleNumber.transform.localPosition.z);
            }
        } else {
            this._titleNumber.padding = 8;
        }
        this._titleNumber.SetNumber(seasonNumber);
    }

    public override void StartScene()
    {
        base.StartScene();

        var gameState = GameServiceGenerated.New().GetState();
        var gameDetail = gameState.selectedGame;
        // The board button shows only for the player's own game when the timeline is allowed, and
        // stays enabled until 5:00 on the day after playAt, e.g. a game played at 18:00 on the
        // 10th enables it until 5:00 on the 11th.
        if (isShowTimeline && gameDetail != null && gameDetail.IsMyGame()) {
            var playAt = gameDetail.data.playAt;
            var yesterdayFiveAm = new DateTime(playAt.Year, playAt.Month, playAt.Day, 5, 0, 0);
            yesterdayFiveAm = yesterdayFiveAm.AddDays(1);
            Debug.Log(yesterdayFiveAm.ToString());

            this._boardButton.IsEnabled = (DateTimeUtil.Now < yesterdayFiveAm);
            this._boardButton.gameObject.SetActive(true);
        } else {
            this._boardButton.IsEnabled = false;
            this._boardButton.gameObject.SetActive(false);
        }
        // Weather shows only with a selected game and the revive weather function enabled.
        if (gameDetail == null || !ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather)) {
            this._gameWeather.gameObject.SetActive(false);
        } else {
            this._gameWeather.Setup(gameDetail.data);
        }
    }

    public void OnTapGameBoardButton() {
        var gameState = GameServiceGenerated.New().GetState();
        // With no selected game the in-session game is selected; if there is still none, the tap
        // does nothing.
        if (gameState.selectedGame == null) {
            var gameData = gameState.GetInSessionGameCheckTime();
            gameState.SelectGame(gameData);
        }

        var gameDetail = gameState.selectedGame;
        if (gameDetail == null) {
            return;
        }

        SceneManager.instance.ChangeScene<GameTimelineScene>(null, true);
    }

    public void OnTapResultPaperButton() {
        SceneManager.instance.ChangeScene<KoshienResultPaperScene>(this._koshienData);
    }

    public void OnTapHistoryButton() {
        var gameState = GameServiceGenerated.New().GetState();
        gameState.koshienHistoryData.seasonId = this._koshienData.seasonId;
        gameState.koshienHistoryData.leagueId = this._koshienData.leagueId;
        SceneManager.instance.ChangeScene<KoshienHistoryScene>(null);
    }

    public void OnTapBlockListButton() {
        SceneManager.instance.ChangeScene<KoshienBlockListScene>(this._koshienData);
    }

    void OnTapGameProgressButton() {
        var gameState = GameServiceGenerated.New().GetState();
        if (gameState.selectedGame == null) {
            var gameData = gameState.GetInSessionGameCheckTime();
            gameState.SelectGame(gameData);
        }
        var gameDetail = gameState.selectedGame;
        if (gameDetail == null) {
            return;
        }

        // Game detail is fetched first; only on success does the progress scene open, with this
        // scene recorded as its start scene, and the error callback does nothing.
        GameServiceGenerated.New().Detail(gameDetail.data.id, 0, () => {
            gameDetail.playStartScene = typeof(KoshienResultScene);

            SceneManager.instance.ChangeScene<GameResultProgressScene>(null);
        }, (Metadata meta) => {
        });
    }
}

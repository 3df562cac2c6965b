/*
 * Shows one game in the tournament tree with both scores and, while the game is not playable, its
 * start time, and opens a replay of the game when tapped. SetUp keeps the param, or a default
 * whose start time comes from this slot's line index. It paints the scores and then hands colors
 * and clickability to TournamentItem. A tap builds a GameData from the stored koshien game,
 * selects it in the shared game state and opens the game scene, with KoshienBlockScene passed as
 * the scene type.
 */
using UnityEngine;
using System;
using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;

public class GameTournamentItem : TournamentItem
{
    public class Param : TournamentItemParam
    {
        public KoshienGameLargeData koshienData;

        public Param(
            KoshienGameLargeData koshienData,
            Color v1Color,
            Color v2Color,
            Color hColor,
            int leftScore,
            int rightScore,
            bool isButtonVisible,
            DateTime? startAt
        ) : base(v1Color, v2Color, hColor, isButtonVisible, isButtonVisible)
        {
            this.koshienData = koshienData;
            this.leftScore = leftScore;
            this.rightScore = rightScore;
            this.startAt = startAt;
        }

        public int leftScore { get; set; }
        public int rightScore { get; set; }
        public DateTime? startAt { get; set; }
        public int topId { get; set; }
        public string topName { get; set; }
    }
    
    [SerializeField] protected UILabel _leftScore;
    [SerializeField] protected UILabel _rightScore;
    [SerializeField] private GameObject _startAtRoot;
    [SerializeField] private NumberImage _startAtHour;
    [SerializeField] private NumberImage _startAtMinute;

    protected Param _param;

    public override void SetUp(TournamentItem.TournamentItemParam param) {
        _param = param as Param;
        if (_param == null) {
            // Fallback for a missing param: no game data, all lose colors, a 0-0 score and a
            // hidden button, with the start time looked up through GetGameStartTimeIndex.
            _param = new Param(null, ColorSelector.GetColorByName("img_koshien_tournament_line_lose"), ColorSelector.GetColorByName("img_koshien_tournament_line_lose"), ColorSelector.GetColorByName("img_koshien_tournament_line_lose"), 0, 0, false, MasterDataManager.GetKoshienGameTimeOfDate(this.GetGameStartTimeIndex()));
        }

        _leftScore.text = _param.leftScore.ToString();
        _rightScore.text = _param.rightScore.ToString();

        // Only a strict lead turns a score red; a tie such as 3-3 leaves both black.
        _leftScore.color = _param.leftScore > _param.rightScore ? Color.red : Color.black;
        _rightScore.color = _param.rightScore > _param.leftScore ? Color.red : Color.black;

        // The start time shows only while the button is hidden, so a playable game shows its
        // button instead of a time.
        if (_param.startAt.HasValue && !_param.isButtonVisible) {
            _startAtRoot.gameObject.SetActive(true);
            _startAtHour.SetNumber(_param.startAt.Value.Hour);
            _startAtMinute.SetNumber(_param.startAt.Value.Minute);
        } else {
            _startAtRoot.gameObject.SetActive(false);
        }

        base.SetUp(_param);
    }

    protected override void OnClickTournamentItem()
    {
        base.OnClickTournamentItem();

        // Taps do nothing more unless the param carries a koshien game with a positive gameId.
        if (_param != null && _param.koshienData != null && _param.koshienData.gameId > 0) {
            var gameState = GameServiceGenerated.New().GetState();
            var koshienData = gameState.koshienData;

            if (koshienData.season == null) {
                koshienData.season = MasterDataManager.currentSeason;
            }

            GameData gameData = new GameData();
            gameData.id = _param.koshienData.gameId;
            gameData.seasonId = koshienData.seasonId;
            gameData.leagueId = koshienData.leagueId;
            gameData.koshienGame = _param.koshienData;
            // With fewer than two team ids the game is selected without team and otherTeam;
            // otherwise teamIds[0] becomes team and teamIds[1] otherTeam.
            if (_param.koshienData.teamIds.Count >= 2) {
                gameData.team = new TeamLargeData();
                gameData.otherTeam = new TeamLargeData();
                gameData.team.id = _param.koshienData.teamIds[0];
                gameData.otherTeam.id = _param.koshienData.teamIds[1];
            }
            gameState.SelectGame(gameData);

            // Set on selectedGame after SelectGame so they apply to the game just selected; play
            // starts at inning 1 for the final game and at inning 4 otherwise.
            gameState.selectedGame.identityGameInningType = GameInningType.BattingFirst;
            gameState.selectedGame.playStartInning = _param.koshienData.IsFinalGame(gameData.seasonId, gameData.leagueId) ? 1 : 4;

            CommonScene scene = SceneManager.instance.GetScene<CommonScene>();
            if (scene != null) {
                scene.PlayGameScene(gameData, null, typeof(KoshienBlockScene), false, false, false);
            }
        }
    }
}

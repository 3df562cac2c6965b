/*
 * Replays a game summary from three JSON text assets. Play checks that all three assets are set,
 * parses them, and confirms that the teams response's game appears in the game list; any failure
 * or exception is shown in an error dialog. Two pull-down windows then ask which team and player
 * to watch as, and that identity is written into MyUserData. Finally the parsed data is loaded
 * into GameService state, the matching game is selected and GameMainScene opens on its summary
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Service;
using Obtero.Models.State;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using static Obtero.Const;
using UnityEngine;
using Obtero.Models.Data;

public class GameSummaryPlayer : SceneRoot {

    [SerializeField] TextAsset _jsonAssetListResponse;
    [SerializeField] TextAsset _jsonAssetTeamsResponse;
    [SerializeField] TextAsset _jsonAssetInningsResponse;

    void Play() {
        try {
            // 未設定
            if(this._jsonAssetListResponse  == null) { this.OpenError("_jsonAssetListResponse尚未設定");    return; }
            if(this._jsonAssetTeamsResponse == null) { this.OpenError("_jsonAssetTeamsResponse尚未設定");   return; }
            if(this._jsonAssetInningsResponse == null) { this.OpenError("_jsonAssetInningsResponse尚未設定"); return; }

            // A parse error, or a missing game or games field, throws into the catch below and is
            // shown as a dialog.
            var gameList    = JsonConvert.DeserializeObject<GameListResponse>(this._jsonAssetListResponse.text);
            var gameTeams   = JsonConvert.DeserializeObject<GameTeamsResponse>(this._jsonAssetTeamsResponse.text);
            var gameInnings   = JsonConvert.DeserializeObject<GameInningsResponse>(this._jsonAssetInningsResponse.text);

            bool isFound = false;
            var assetMatchId = gameTeams.game.id;
            foreach(var gameData in gameList.games) {
                if(gameData.id == assetMatchId) {
                    isFound = true;
                }
            }

            // ファイルに記載した試合リストに記載されていない「試合チームリストデータ」だった
            if(!isFound) {
                this.OpenError("GameTeamsResponse的比賽未包含GameListResponse");
                return;
            }

            this.Play(gameList, gameTeams, gameInnings);
        } catch(Exception e) {
            this.OpenError(e.Message);
            return;
        }
    }

    void OpenError(string message) {
        SystemMessageManager.Instance.OpenDialog(
            "錯誤",
            message,
            SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
            SystemMessageManager.DialogButtonType.None, null, SeId.Button
        );
    }

    void Play(GameListResponse gameList, GameTeamsResponse gameTeams, GameInningsResponse gameInnings) {
        // Everything in this callback runs only after the team and player choice completes, so the
        // user data is set before the game scene opens.
        this.UpdateUserData(gameTeams.gameTeams, ()=>{
            // ファイルに記載した試合を取得し、
            var service = GameService.New();
            var state = service.GetState();
            GameState.GameDetailData gameDetailData = null;
            service.SetList(gameList);
            var assetMatchId = gameTeams.game.id;

            // 試合リストを検索して
            foreach(var gameData in state.games) {
                // 一致するものを選択する
                if(assetMatchId == gameData.id) {
                    gameDetailData = state.SelectGame(gameData);
                    // The play range runs from the first inning to the game's current inning; for
                    // example, currentInning 6 gives innings 1 to 6.
                    gameDetailData.playStartInning  = 1;
                    gameDetailData.playEndInning    = gameData.currentInning;
                    break;
                }
            }
            service.SetTeams(gameTeams);
            service.SetInnings(0, gameInnings);

            // クライアント側で身元がわからなかった=観戦モード
            if(gameDetailData.identityGameInningType == GameInningType.None) {
                gameDetailData.identityGameInningType = GameInningType.BattingFirst;    // とりあえず先攻扱い
            }
            state.mainSceneView = GameMainScene.SceneView.Summary;

            SceneManager.Instance.ChangeScene<GameMainScene>(true);
        });
    }

    void UpdateUserData(List<GameTeamData> gameTeamDataList, Action complete) {
        this.SelectTeam(gameTeamDataList,(GameTeamData gameTeam)=>{
            if(gameTeam != null) {
                this.SelectPlayer(gameTeam.gamePlayers, (GamePlayerData gamePlayer)=>{
                    this.UpdateUserData(gameTeam, gamePlayer);
                    complete();
                });
            } else {
                // Choosing the first option, or any index outside the team range, zeroes the user,
                // player and team ids and skips the player choice.
                MyUserData.Instance.id          = 0;
                MyUserData.Instance.playerId    = 0;
                MyUserData.Instance.teamId      = 0;
                complete();
            }
        });
    }

    void UpdateUserData(GameTeamData gameTeam, GamePlayerData gamePlayer) {
        var player = new PlayerLargeData();
        player.Merge(gamePlayer.player);
        // The chosen player replaces MyUserData's player list, and its user id, its player id and
        // its team's id become the current identity.
        MyUserData.Instance.players = new List<PlayerLargeData>() { player };
        MyUserData.Instance.id          = player.userId;
        MyUserData.Instance.playerId    = player.id;
        MyUserData.Instance.teamId      = gameTeam.team.id;
    }

    void SelectTeam(List<GameTeamData> gameTeamDataList, Action<GameTeamData> onSelected) {
        List<string> itemList = new List<string>();
        // Entry 0 is the no-team option, so team k is at index k + 1; with two teams, index 2
        // picks gameTeamDataList[1].
        itemList.Add("以無關的使用者身份觀看比賽");
        foreach(var gameTeam in gameTeamDataList) {
            itemList.Add(gameTeam.team.fullName + "的社員身份觀看比賽");
        }
        this.OpenPullDownListWindow(itemList, (int index)=>{
            if(0 < index && index <= gameTeamDataList.Count) {
                onSelected(gameTeamDataList[index-1]);
            } else {
                onSelected(null);
            }
        });
    }

    void SelectPlayer(List<GamePlayerData> gamePlayerList, Action<GamePlayerData> onSelected) {
        List<string> itemList = new List<string>();
        foreach(var gamePlayer in gamePlayerList) {
            // Each entry shows the player's name followed by the user id in parentheses, and the
            // chosen index maps straight into gamePlayerList.
            itemList.Add(gamePlayer.player.name + "(" + gamePlayer.user.id + ")");
        }

        this.OpenPullDownListWindow(itemList, (int index)=>{
            onSelected(gamePlayerList[index]);
        });
    }

    void OpenPullDownListWindow(List<string> items, PullDownListWindow.OnSelected onSelected) {
        // selectIndex stays -1 unless an item is chosen before the window closes. In that case
        // onSelected is never called, so a dismissed list ends the flow without changing scene.
        int selectIndex = -1;
        PullDownListWindow.Open(items, (int index)=>{
            selectIndex = index;
        }, ()=>{
            this.StartCoroutine(this.CoWaitRemovePullDownListWindow(()=>{
                if(0 <= selectIndex) {
                    onSelected(selectIndex);
                }
            }));
        });
    }

    /// <summary>
    /// Keeps the clear shield up across two end-of-frame waits, then hides it and runs complete, so
    /// the next step starts only after those frames have passed.
    /// </summary>
    IEnumerator CoWaitRemovePullDownListWindow(Action complete) {
        ShieldManager.Instance.DisplayClearShield(null);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ShieldManager.Instance.HideClearShield(null);
        complete();
    }
}

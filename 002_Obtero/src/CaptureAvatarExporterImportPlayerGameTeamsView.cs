/*
 * Loads a saved game-teams JSON response, lets the user pick one of its two teams, and turns that
 * team's players into capture entries that each pair a player with a pose and a PNG save path.
 * BeforeChangeView lists the .txt files and hands the chosen one to ImportJson, which validates it
 * and sets the selected team and the output folder. Tap handlers then choose a pause set, a pickup
 * hero and equipment. OnTapDecide runs the builder that matches the pause set and passes its list
 * to SetCurrentCapturePlayerDataList. Every tap handler returns early until a team has been
 * selected.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

public class CaptureAvatarExporterImportPlayerGameTeamsView : CaptureAvatarExporterViewBase
{
    /// <summary>
    /// Chooses which builder OnTapDecide runs and, through GetPauseSetName, the output subfolder;
    /// any value other than Default also shows the pickup hero button.
    /// </summary>
    private enum PauseSet
    {
        Default,
        NewspaperPhoto,
        AlignmentPhoto,
        TossPersonPhoto,
    }

    /// <summary>
    /// Pose names for the pickup hero's extra capture; they serve both as the key for
    /// ImportCapturePauseData and as the pause name stored in the entry.
    /// </summary>
    private const string NEWSPAPER_PHOTO_PICKUP_HERO_BATTING_PAUSE_NAME =
        "甲子園報紙精選英雄（野）";
    private const string NEWSPAPER_PHOTO_PICKUP_HERO_PITCHING_PAUSE_NAME =
        "甲子園報紙精選英雄（投）";
    /// <summary>
    /// Rank bands for the newspaper sort, spaced 20 apart so that a pitcher's phase or a starter's
    /// position below 20 stays inside its own band; 19 is the in-band fallback when that value is
    /// missing.
    /// </summary>
    private const  int NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_PITCHER = 0;
    private const  int NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_START_MEM = 20;
    private const  int NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_BENCH = 40;
    private const  int NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_UNKNOWN = 60;

    /// <summary>
    /// Pose names for the toss photo: the passive one goes to slot 0, and the left and right ones
    /// split the remaining catchers.
    /// </summary>
    private const string TOSS_PERSON_PHOTO_PASSIVE_PAUSE_NAME = "被上抛";
    private const string TOSS_PERSON_PHOTO_ACTIVE_LEFT_PAUSE_NAME = "被上抛（向左）";
    private const string TOSS_PERSON_PHOTO_ACTIVE_RIGHT_PAUSE_NAME = "被上抛（向右）";
    
    /// <summary>
    /// Shared by the alignment and toss builders for the slots right after the front of the line.
    /// </summary>
    private const string ITEM_RECEIVE_PAUSE_NAME = "單手拿道具";

    [SerializeField]
    private UILabel _selectTeamNameLabel;

    [SerializeField]
    private UILabel _selectPauseSetNameLabel;

    [SerializeField]
    private GameObject _selectPickupHeroButton;

    /// <summary>
    /// Relative folder "&lt;json file name&gt;/&lt;team full name&gt;/" set once a team is chosen;
    /// OnTapDecide appends the pause set name to it.
    /// </summary>
    private string _outputDirectoryPath;
    private GameTeamData _currentSelectGameTeam;
    private PauseSet _currentPauseSet;
    /// <summary>
    /// Holds a reference taken from _currentSelectGameTeam.gamePlayers, so the newspaper builder
    /// can match it by reference; SetUp clears it.
    /// </summary>
    private GamePlayerData _currentPickupHero;

    private delegate void CompletedImportJson(GameTeamData gameTeamData);
    /// <summary>
    /// Signature shared by the four CreateCapturePlayerData* builders so OnTapDecide can choose one
    /// and call it with the output path.
    /// </summary>
    private delegate List<CapturePlayerData> CreateCapturePlayerData(string outputDirectoryPath);
    private delegate void OnSelectedGamePlayer(GamePlayerData gamePlayerData);

    public override bool CanShowMenu() { return true; }
    public override string GetMenuName() { return "準備玩家\n（由比賽資訊中讀取）"; }

    /// <summary>
    /// Reports true to the callback only after the user has picked both a file and one of its
    /// teams; an empty folder, a cancel or a failed import all report false.
    /// </summary>
    public override void BeforeChangeView(CallbackBeforeChangeView callBack)
    {
        List<string> jsonPathList = new List<string>();
        List<string> fileNameList = new List<string>();
        
        // GetAppRootPath is concatenated directly, so it must already end with a separator.
        var directoryPath = GetAppRootPath() + "GameTeamsResponse";
        var files = Directory.GetFiles(directoryPath);
        foreach (var filePath in files)
        {
            // The comparison is exact and case-sensitive, so a file ending in ".TXT" is skipped.
            if (Path.GetExtension(filePath) != ".txt")
            {
                continue;
            }
            
            // Both lists grow together so the index the pull-down returns for a file name also
            // picks its full path.
            jsonPathList.Add(filePath);
            fileNameList.Add(Path.GetFileNameWithoutExtension(filePath));
        }
        
        if (fileNameList.Count == 0)
        {
            OpenErrorDialog("在以下資料夾中找不到檔案。\n請將要使用的檔案放入資料夾中。\n" + directoryPath);
            callBack(false);
        }
        else
        {
            OpenPullDownListWindow(
                fileNameList,
                (int index) =>
                {
                    string jsonPath = jsonPathList[index];
                    ImportJson(
                        jsonPath,
                        (GameTeamData gameTeamData) =>
                        {
                            if (gameTeamData == null)
                            {
                                callBack(false);
                            }
                            else
                            {
                                _currentSelectGameTeam = gameTeamData;
                                _selectTeamNameLabel.text = gameTeamData.team.fullName;
                                // For example, a file "final.txt" and a team named "Alpha" give
                                // "final/Alpha/".
                                _outputDirectoryPath = string.Format(
                                    "{0}/{1}/",
                                    Path.GetFileNameWithoutExtension(jsonPath),
                                    gameTeamData.team.fullName);
                                callBack(true);
                            }
                        });
                },
                () =>
                {
                    callBack(false);
                });

        }
    }

    /// <summary>
    /// Calls callBack exactly once: with null on every failure path, or later from the team
    /// pull-down with the chosen team or with null on cancel.
    /// </summary>
    private void ImportJson(string filePath, CompletedImportJson callBack)
    {
        if (!File.Exists(filePath))
        {
            OpenErrorDialog("檔案不存在");
            callBack(null);
            return;
        }

        // Stays false unless the team pull-down opens, so the final check still reports null after
        // a parse error, a wrong team count or failed master data checks.
        bool isOpenPullDown = false;
        string jsonText = File.ReadAllText(filePath);
        try
        {
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<GameTeamsResponse>(jsonText);
            // Only a response holding exactly two teams is accepted, because the picker below
            // labels them as the winner and the loser.
            if (response != null && response.gameTeams.Count == 2)
            {
                List<int> errorIdsPlayer = new List<int>();
                List<int> errorIdsSkill = new List<int>();
                var gameTeams = response.gameTeams;
                foreach (var gameTeam in gameTeams)
                {
                    foreach (var gamePlayer in gameTeam.gamePlayers)
                    {
                        // Collects the unknown player and skill ids for every player on both teams
                        // before the single check that follows.
                        CheckMasterDataPlayer(gamePlayer.player, errorIdsPlayer, errorIdsSkill);
                    }
                }
            
                if (CheckErrorIdsPlayer(errorIdsPlayer, errorIdsSkill))
                {
                    // Sorts by run, highest first, so index 0 gets the Win label; for example,
                    // runs 3 and 5 put the 5-run team first.
                    gameTeams.Sort((GameTeamData a, GameTeamData b) => { return b.run - a.run; });
                    
                    List<string> teamNameList = new List<string>()
                    {
                        gameTeams[0].team.fullName + "使用（Win）",
                        gameTeams[1].team.fullName + "使用（Lose）",
                    };

                    OpenPullDownListWindow(
                        teamNameList,
                        (int index) =>
                        {
                            callBack(gameTeams[index]);
                        },
                        () =>
                        {
                            callBack(null);
                        });
                    isOpenPullDown = true;
                }
            }
            else
            {
                OpenErrorDialog("資料不正確");
            }
        }
        catch (System.Exception e)
        {
            OpenErrorDialog("Json的路徑失敗\n" + e.Message);
        }

        if (!isOpenPullDown)
        {
            callBack(null);
        }
    }

    /// <summary>
    /// Clears the pickup hero and falls back to the Default pause set, which also hides the hero
    /// button.
    /// </summary>
    public override void SetUp()
    {
        _currentPickupHero = null;
        SelectPauseSet(PauseSet.Default);
    }

    public override void Release()
    {
    }
    
    private void OnTapSelectPauseSet()
    {
        if (_currentSelectGameTeam == null)
        {
            return;
        }

        List<PauseSet> pauseSetList = new List<PauseSet>();
        List<string> pauseSetNameList = new List<string>();
        // Enum.GetValues returns the values in ascending numeric order, so the list shows Default,
        // NewspaperPhoto, AlignmentPhoto and TossPersonPhoto, and the parallel list maps the
        // picked index back to its value.
        foreach (PauseSet pauseSet in System.Enum.GetValues(typeof(PauseSet)))
        {
            pauseSetList.Add(pauseSet);
            pauseSetNameList.Add(GetPauseSetName(pauseSet));
        }
        OpenPullDownListWindow(
                pauseSetNameList,
                (int index) =>
                {
                    SelectPauseSet(pauseSetList[index]);
                });
    }

    private void SelectPauseSet(PauseSet pauseSet)
    {
        _currentPauseSet = pauseSet;
        _selectPauseSetNameLabel.text = GetPauseSetName(pauseSet);
        // The hero button only matters for the newspaper, alignment and toss builders, so it stays
        // hidden for Default.
        _selectPickupHeroButton.SetActive(pauseSet != PauseSet.Default);
    }

    private string GetPauseSetName(PauseSet pauseSet)
    {
        switch (pauseSet)
        {
            case PauseSet.NewspaperPhoto:
                return "甲子園新聞";
            case PauseSet.AlignmentPhoto:
                return "整列";
            case PauseSet.TossPersonPhoto:
                return "上抛";
            case PauseSet.Default:
            default:
                return "預設值";
        }
    }

    /// <summary>
    /// The index is shown one-based and padded to two digits, so index 0 becomes "01" and index 11
    /// becomes "12", followed by the player's userId and name.
    /// </summary>
    private string GetSavePath<T>(int index, T playerData, string outputDirectoryPath) where T: PlayerMinimumData
    {
        return string.Format(
            "{0}/{1:00}_{2}_{3}.png",
            outputDirectoryPath,
            index + 1,
            playerData.userId,
            playerData.name);
    }

    
    /// <summary>
    /// Keeps the team's own order and gives every player the standing pose, imported once and
    /// shared by all entries.
    /// </summary>
    private List<CapturePlayerData> CreateCapturePlayerDataDefault(string outputDirectoryPath)
    {
        List<CapturePlayerData> capturePlayerDataList = new List<CapturePlayerData>();

        var gamePlayerDatas = _currentSelectGameTeam.gamePlayers;
        var capturePauseData = ImportCapturePauseData(DEFAULT_PAUSE_NAME_STAND);
        for (int i = 0; i < _currentSelectGameTeam.gamePlayers.Count; i++)
        {
            var gamePlayerData = gamePlayerDatas[i];
            var playerData = gamePlayerData.player;
            var capturePlayerData = CapturePlayerData.Create<GamePlayerDetailData>(
                playerData,
                GetSavePath(i, playerData, outputDirectoryPath),
                DEFAULT_PAUSE_NAME_STAND,
                capturePauseData);
            capturePlayerDataList.Add(capturePlayerData);
        }

        return capturePlayerDataList;
    }

    private List<CapturePlayerData> CreateCapturePlayerDataNewspaperPhoto(string outputDirectoryPath)
    {
        List<CapturePlayerData> capturePlayerDataList = new List<CapturePlayerData>();

        // Sorts a copy, so the team's own gamePlayers order, which the default builder and the
        // player picker rely on, is left unchanged.
        var gamePlayerDatas = new List<GamePlayerData>(_currentSelectGameTeam.gamePlayers);
        var capturePauseData = ImportCapturePauseData(DEFAULT_PAUSE_NAME_STAND);

        gamePlayerDatas.Sort(NewspaperPhotoSortGamePlayer);
        
        for (int i = 0; i < gamePlayerDatas.Count; i++)
        {
            var playerData = gamePlayerDatas[i].player;
            string savePath = GetSavePath(i, playerData, outputDirectoryPath);
            var capturePlayerData = CapturePlayerData.Create<GamePlayerDetailData>(
                playerData,
                savePath,
                DEFAULT_PAUSE_NAME_STAND,
                capturePauseData);
            capturePlayerDataList.Add(capturePlayerData);

            // This is a reference comparison, so it matches only when the hero was picked from the
            // team currently selected; the hero then gets a second entry right after their
            // standard one.
            if (_currentPickupHero == gamePlayerDatas[i])
            {
                const string heroSuffix = "_hero";
                // Four characters back from the end is the start of ".png", so
                // ".../03_42_Name.png" becomes ".../03_42_Name_hero.png" and keeps the same index
                // number.
                int extensionFirstColonIndex = savePath.Length - 4;
                savePath = savePath.Insert(extensionFirstColonIndex, heroSuffix);
                
                string pauseName;
                // A participatedPosition of 1 is treated as the pitcher here, as in the sort rank,
                // and selects the pitching hero pose; any other position uses the batting pose.
                if (_currentPickupHero.participatedPosition.HasValue &&
                    _currentPickupHero.participatedPosition.Value == 1) // 投手
                {
                    pauseName = NEWSPAPER_PHOTO_PICKUP_HERO_PITCHING_PAUSE_NAME;
                }
                else
                {
                    pauseName = NEWSPAPER_PHOTO_PICKUP_HERO_BATTING_PAUSE_NAME;
                }
                var pickupHeroPauseData = GetNewspaperPhotoPickupHeroPauseData(pauseName);
                capturePlayerData = CapturePlayerData.Create<GamePlayerDetailData>(
                    _currentPickupHero.player,
                    savePath,
                    pauseName,
                    pickupHeroPauseData);
                capturePlayerDataList.Add(capturePlayerData);
            }
        }

        return capturePlayerDataList;
    }
    
    /// <summary>
    /// 精選英雄用
    /// </summary>
    private CapturePauseData GetNewspaperPhotoPickupHeroPauseData(string pauseName)
    {
        // Falls back to a built-in pose when none is stored under this name, and passes it to
        // ExportCapturePauseData under the same name so the next import can find it.
        var capturePauseData = ImportCapturePauseData(pauseName);
        if (capturePauseData == null)
        {
            var anim = pauseName == NEWSPAPER_PHOTO_PICKUP_HERO_BATTING_PAUSE_NAME
                ? PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose
                : PlayerAvatarAnimation.AnimationName.PitchingSummary;

            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontRight;
            capturePauseData.animationName = anim.ToString();
            capturePauseData.stopTime = 0f;
            ExportCapturePauseData(pauseName, capturePauseData);
        }

        return capturePauseData;
    }

    /// <summary>
    /// 投手、先発野手、替補依照順序排序
    /// </summary>
    private int NewspaperPhotoSortGamePlayer(GamePlayerData a, GamePlayerData b)
    {
        int numA = GetNewspaperPhotoSortRankGamePlayer(a);
        int numB = GetNewspaperPhotoSortRankGamePlayer(b);
        // List.Sort is not stable, so players with equal ranks, such as every bench player at 40,
        // can come out in any order among themselves.
        return numA.CompareTo(numB);
    }

    /// <summary>
    /// 取得進行中投手、先發、替補的順序（其他為固定順序）
    /// </summary>
    private int GetNewspaperPhotoSortRankGamePlayer(GamePlayerData gamePlayer)
    {
        // The pitcher test runs first, so a starting pitcher (phase 0, position 1) ranks 0 + 0 = 0
        // rather than in the starter band; a pitcher in phase 3 ranks 3.
        if (gamePlayer.participatedPosition.HasValue &&
            gamePlayer.participatedPosition.Value == 1) // 投手
        {
            return NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_PITCHER
                   + (gamePlayer.participatedPhase ?? 19);
        }
        else if (gamePlayer.participatedPhase.HasValue &&
                 gamePlayer.participatedPhase.Value == 0) // 先發
        {
            // Starters are ordered by position within their band; for example, position 2 gives
            // 22, and a missing position gives 39.
            return NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_START_MEM
                   + (gamePlayer.participatedPosition ?? 19);
        }
        else if (gamePlayer.participatedPhase.HasValue &&
                 gamePlayer.participatedPhase.Value != 0) // 替補
        {
            return NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_BENCH;
        }
        else
        {
            return NEWSPAPER_PHOTO_SORT_ORDER_OFFSET_UNKNOWN;
        }
    }

    /// <summary>
    /// After the leader and hero are moved to the front, the first two slots get the item-receive
    /// pose and everyone else stands.
    /// </summary>
    private List<CapturePlayerData> CreateCapturePlayerDataAlignmentPhoto(string outputDirectoryPath)
    {
        List<CapturePlayerData> capturePlayerDataList = new List<CapturePlayerData>();

        List<GamePlayerData> gamePlayerDatas = new List<GamePlayerData>(_currentSelectGameTeam.gamePlayers);
        var pauseOfAlignment = ImportCapturePauseData(DEFAULT_PAUSE_NAME_STAND);
        var pauseOfItemReceive = GetItemReceivePauseData();

        TeamLargeData teamLargeData = _currentSelectGameTeam.team;

        SortGamePlayerLeaderAndPickupHero(teamLargeData, gamePlayerDatas);

        for (int i = 0; i < gamePlayerDatas.Count; i++)
        {
            var playerData = gamePlayerDatas[i].player;
            string pasueName;
            CapturePauseData capturePauseData;
            // The first two slots are the leader and the hero only when both are found; otherwise
            // other players fill them and still get the item pose.
            if (i < 2)
            {
                pasueName = ITEM_RECEIVE_PAUSE_NAME;
                capturePauseData = pauseOfItemReceive;
            }
            else
            {
                pasueName = DEFAULT_PAUSE_NAME_STAND;
                capturePauseData = pauseOfAlignment;
            }
            var capturePlayerData = CapturePlayerData.Create<GamePlayerDetailData>(
                playerData,
                GetSavePath(i, playerData, outputDirectoryPath),
                pasueName,
                capturePauseData);
            capturePlayerDataList.Add(capturePlayerData);
        }

        return capturePlayerDataList;
    }

    /// <summary>
    /// Same load-or-create pattern as the hero pose: the stored pose wins, and otherwise an
    /// ItemEquip pose stopped at 10 is built and exported.
    /// </summary>
    private CapturePauseData GetTossPersonPhotoPassivePauseData()
    {
        var capturePauseData = ImportCapturePauseData(TOSS_PERSON_PHOTO_PASSIVE_PAUSE_NAME);
        if (capturePauseData == null)
        {
            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontLeft;
            capturePauseData.animationName = PlayerAvatarAnimation.AnimationName.ItemEquip.ToString();
            capturePauseData.stopTime = 10f;
            ExportCapturePauseData(TOSS_PERSON_PHOTO_PASSIVE_PAUSE_NAME, capturePauseData);
        }

        return capturePauseData;
    }

    private CapturePauseData GetTossPersonPhotoActiveLeftPauseData()
    {
        var capturePauseData = ImportCapturePauseData(TOSS_PERSON_PHOTO_ACTIVE_LEFT_PAUSE_NAME);
        if (capturePauseData == null)
        {
            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontLeft;
            capturePauseData.animationName = PlayerAvatarAnimation.AnimationName.Joy.ToString();
            capturePauseData.stopTime = 6f;
            ExportCapturePauseData(TOSS_PERSON_PHOTO_ACTIVE_LEFT_PAUSE_NAME, capturePauseData);
        }

        return capturePauseData;
    }

    private CapturePauseData GetTossPersonPhotoActiveRightPauseData()
    {
        var capturePauseData = ImportCapturePauseData(TOSS_PERSON_PHOTO_ACTIVE_RIGHT_PAUSE_NAME);
        if (capturePauseData == null)
        {
            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontRight;
            capturePauseData.animationName = PlayerAvatarAnimation.AnimationName.Joy.ToString();
            capturePauseData.stopTime = 6f;
            ExportCapturePauseData(TOSS_PERSON_PHOTO_ACTIVE_RIGHT_PAUSE_NAME, capturePauseData);
        }

        return capturePauseData;
    }

    /// <summary>
    /// Puts the front player in the passive toss pose, the next two in the item pose, and splits
    /// the rest into left-facing and right-facing catchers.
    /// </summary>
    private List<CapturePlayerData> CreateCapturePlayerDataTossPersonPhoto(string outputDirectoryPath)
    {
        List<CapturePlayerData> capturePlayerDataList = new List<CapturePlayerData>();
        
        List<GamePlayerData> gamePlayerDatas = new List<GamePlayerData>(_currentSelectGameTeam.gamePlayers);
        
        var pauseForLeftSide = GetItemReceivePauseData();
        var pauseForLeftHandCatcher = GetTossPersonPhotoActiveLeftPauseData();
        var pauseForRightHandCatcher = GetTossPersonPhotoActiveRightPauseData();

        TeamLargeData teamLargeData = _currentSelectGameTeam.team;

        SortGamePlayerLeaderAndPickupHero(teamLargeData, gamePlayerDatas);

        // For 18 players this gives (15 / 2) + 3 = 10, so indices 3 to 9 face left and 10 to 17
        // face right; with 3 players or fewer it is 3, and no catcher slots exist.
        int indexOfRightHandCatcherStart = (gamePlayerDatas.Count - 3) / 2 + 3;
        for (int i = 0; i < gamePlayerDatas.Count; i++)
        {
            var playerData = gamePlayerDatas[i].player;
            string pasueName;
            CapturePauseData capturePauseData;
            if (i == 0)
            {
                pasueName = TOSS_PERSON_PHOTO_PASSIVE_PAUSE_NAME;
                // Only slot 0 needs this pose, so it is fetched inside the loop instead of up
                // front like the others.
                capturePauseData = GetTossPersonPhotoPassivePauseData();
            }
            else if (i < 3)
            {
                pasueName = ITEM_RECEIVE_PAUSE_NAME;
                capturePauseData = pauseForLeftSide;
            }
            else if (i < indexOfRightHandCatcherStart)
            {
                pasueName = TOSS_PERSON_PHOTO_ACTIVE_LEFT_PAUSE_NAME;
                capturePauseData = pauseForLeftHandCatcher;
            }
            else
            {
                pasueName = TOSS_PERSON_PHOTO_ACTIVE_RIGHT_PAUSE_NAME;
                capturePauseData = pauseForRightHandCatcher;
            }
            var capturePlayerData = CapturePlayerData.Create<GamePlayerDetailData>(
                playerData,
                GetSavePath(i, playerData, outputDirectoryPath),
                pasueName,
                capturePauseData);
            capturePlayerDataList.Add(capturePlayerData);
        }

        return capturePlayerDataList;
    }

    private CapturePauseData GetItemReceivePauseData()
    {
        var capturePauseData = ImportCapturePauseData(ITEM_RECEIVE_PAUSE_NAME);
        if (capturePauseData == null)
        {
            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontLeft;
            capturePauseData.animationName = PlayerAvatarAnimation.AnimationName.ItemReceive.ToString();
            capturePauseData.stopTime = 1f;
            ExportCapturePauseData(ITEM_RECEIVE_PAUSE_NAME, capturePauseData);
        }

        return capturePauseData;
    }
    
    /// <summary>
    /// 監督跟精選英雄排到最前位置
    /// </summary>
    private void SortGamePlayerLeaderAndPickupHero(TeamLargeData team, List<GamePlayerData> gamePlayers)
    {
        // 精選英雄
        if (_currentPickupHero != null)
        {
            const int indexOfHero = 0;
            long targetUserId = _currentPickupHero.player.userId;
            // Matches by userId rather than by reference, so the hero is found in the list copies
            // the builders pass in.
            int index = gamePlayers.FindIndex(gamePlayer => gamePlayer.player.userId == targetUserId);
            // A FindIndex result of -1 (not found) or 0 (already first) fails this test, so the
            // list is left unchanged.
            if (indexOfHero < index)
            {
                var heroData = gamePlayers[index];
                gamePlayers.RemoveAt(index);
                gamePlayers.Insert(indexOfHero, heroData);
            }
        }        
        
        // 監督
        const int indexOfLeader = 0;
        if (team.adminUserId.HasValue)
        {
            long targetUserId = team.adminUserId.Value;
            int index = gamePlayers.FindIndex(gamePlayer => gamePlayer.player.userId == targetUserId);
            if (indexOfLeader < index)
            {
                var leaderData = gamePlayers[index];
                gamePlayers.RemoveAt(index);
                gamePlayers.Insert(indexOfLeader, leaderData);
            }
        }
    }
    
    /// <summary>
    /// Each label shows the player's name and the user's id; the chosen index maps back into the
    /// same gamePlayers list.
    /// </summary>
    private void SelectGamePlayer(GameTeamData gameTeamData, OnSelectedGamePlayer onSelected)
    {
        List<string> playerList = new List<string>();
        for (int i = 0; i < gameTeamData.gamePlayers.Count; i++)
        {
            var gamePlayerData = gameTeamData.gamePlayers[i];
            string playerLabel = string.Format(
                "{0} (uid:{1})",
                gamePlayerData.player.name,
                gamePlayerData.user.id);
            playerList.Add(playerLabel);
        }

        OpenPullDownListWindow(
                playerList,
                (int index) =>
                {
                    onSelected(gameTeamData.gamePlayers[index]);
                });
    }

    private void OnTapEquip()
    {
        if (_currentSelectGameTeam == null)
        {
            return;
        }        
        // Runs as a chain of pickers: player, then item type, then an id prefilled with that
        // player's current equipment, and finally the update for that one player.
        SelectGamePlayer(
            _currentSelectGameTeam,
            (GamePlayerData gamePlayerData) =>
            {
                SelectEquipItemType(
                    (ItemBase.ItemType itemType) =>
                    {
                        var player = gamePlayerData.player;
                        InputEquipItemId(
                            itemType,
                            GetPlayerEquipItemId(player, itemType),
                            (int? itemId) =>
                            {
                                UpdatePlayerEquipItemId(player, itemType, itemId);
                            });
                    });
            });
    }

    private void OnTapEquipAll()
    {
        if (_currentSelectGameTeam == null)
        {
            return;
        }        
        SelectEquipItemType(
            (ItemBase.ItemType itemType) =>
            {
                // No current value is prefilled, because the entered id is applied to every player
                // on the selected team.
                InputEquipItemId(
                    itemType,
                    null,
                    (int? itemId) =>
                    {
                        foreach (var gamePlayer in _currentSelectGameTeam.gamePlayers)
                        {
                            UpdatePlayerEquipItemId(gamePlayer.player, itemType, itemId);
                        }
                    });
            });
    }

    private void OnTapSelectPickupHero()
    {
        if (_currentSelectGameTeam == null)
        {
            return;
        }        

        SelectGamePlayer(
            _currentSelectGameTeam,
            (GamePlayerData gamePlayerData) =>
            {
                // Only stores the choice; it takes effect the next time OnTapDecide runs a builder
                // that uses the hero.
                _currentPickupHero = gamePlayerData;
            });
    }

    private void OnTapDecide()
    {
        if (_currentSelectGameTeam == null)
        {
            return;
        }

        CreateCapturePlayerData createCapturePlayerData;
        // Anything not matched, including Default, falls back to the plain standing builder.
        switch (_currentPauseSet)
        {
            case PauseSet.NewspaperPhoto:
                createCapturePlayerData = CreateCapturePlayerDataNewspaperPhoto;
                break;
            case PauseSet.AlignmentPhoto:
                createCapturePlayerData = CreateCapturePlayerDataAlignmentPhoto;
                break;
            case PauseSet.TossPersonPhoto:
                createCapturePlayerData = CreateCapturePlayerDataTossPersonPhoto;
                break;
            case PauseSet.Default:
            default:
                createCapturePlayerData = CreateCapturePlayerDataDefault;
                break;
        }
        
        // 解析されたjsonの保存ディレクトリ名 + pauseSet名
        string outputDirectoryPath = _outputDirectoryPath + GetPauseSetName(_currentPauseSet) + "/";
        // For example, "final/Alpha/" plus the alignment set name gives "final/Alpha/<set name>/",
        // which GetSavePath then prefixes to each file name.
        var capturePlayerDataList = createCapturePlayerData(outputDirectoryPath);

        // Hands the new list to SetCurrentCapturePlayerDataList before the dialog tells the user
        // where to review it.
        SetCurrentCapturePlayerDataList(capturePlayerDataList);
        
        Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
            "資訊的確認", 
            "請至「姿勢確認、分配」中確認。", 
            SystemMessageManager.DialogButtonType.Ok,
            null,
            SeId.Button);
    }
}

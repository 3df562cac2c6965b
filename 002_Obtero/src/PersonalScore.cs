/*
 * Shows a player's current-season panel: the season score table, the season and block label with a
 * league icon, and a row of ranking items. SetData picks the pitching or the batting season score
 * by position and fills the table. It takes the season and block ids from that score for
 * SetSeason, then hands the player to SetRankingData. Awake builds the ranking rows from a prefab,
 * sized to the fielder's ranking-type list. Init hooks each row's tap to OnTapPlayerRanking and
 * Format unhooks it. SetRankingData stores the player id that the tap handler later uses to open
 * the ranking scene.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using UnityEngine;

/// <summary>選手個人成績</summary>
public class PersonalScore : BaseScript {

    [SerializeField] private UILabel _blockArea = null;
    [SerializeField] private UISprite _leagueIcon = null;
    [SerializeField] private GameObject _leagueEmptyIcon = null;
    [SerializeField] private PlayerSeasonScoreTable _seasonScore = null;
    [SerializeField] private UISprite _rankingTitle = null;
    [SerializeField] private PersonalScoreRankingItem[] _rankingItems = null;

    private long _playerId = 0;

    public override void Awake() {
        // The scene file held a ranking item for each of the longest position's ranking types (a fielder's four).
        _rankingItems = new PersonalScoreRankingItem[FieldingPositionType.Fielder.GetPlayerRankingTypeList().Length];
        for (int i = 0; i < _rankingItems.Length; i++) {
            // Each row is a child of this object, made from the "PersonalScoreRankingItem"
            // resource. It is renamed with its index so the rows can be told apart in the
            // hierarchy.
            _rankingItems[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("PersonalScoreRankingItem")).GetComponent<PersonalScoreRankingItem>();
            _rankingItems[i].name = "_rankingItem" + i;
        }
        base.Awake();
    }

    public override void Init() {
        base.Init();
        foreach (var row in _rankingItems) {
            // Every row calls back into this screen. Format sets the same field back to null.
            row.onTapItem = OnTapPlayerRanking;
        }
    }

    public override void Format() {
        foreach (var row in _rankingItems) {
            // Clearing the callbacks leaves the rows with no reference to this screen after it is
            // formatted.
            row.onTapItem = null;
        }
        base.Format();
    }

    /// <summary>選手個人成績データ取得後の反映処理</summary>
    public virtual void SetData(ProfilePlayerDetailResponse response) {
        ProfilePlayerDetailPlayerData player = response.player;

        // 今期成績
        int seasonId = 0;
        // Both ids stay 0 when the chosen score is null. SetSeason then treats the season as not
        // started.
        int blockId = 0;
        if (player.fieldingPositionType == FieldingPositionType.Pitcher) {
            // 投手
            SeasonPitchingScoreLargeData pitchingScore = player.seasonPitchingScore;
            // This is called even when the score is null; only the ids below depend on the null
            // check.
            _seasonScore.SetPitchingScore(pitchingScore);
            if (pitchingScore != null) {
                seasonId = pitchingScore.seasonId;
                blockId = pitchingScore.blockId;
            }
        } else {
            // 野手
            SeasonBattingScoreLargeData battingScore = player.seasonBattingScore;
            _seasonScore.SetBattingScore(battingScore);
            if (battingScore != null) {
                seasonId = battingScore.seasonId;
                blockId = battingScore.blockId;
            }
        }
        SetSeason(seasonId, blockId);

        // ランキング
        SetRankingData(player);
    }

    private void SetSeason(int seasonId, int blockId) {

        // The lookup can give null for an unknown id, such as the default 0, and the check below
        // handles that.
        BlockMinimumData blockData = MasterDataManager.GetBlockData(blockId);

        // ゲーム開始前、シーズン開始ダイアログ表示後は「-」にしておく
        bool isOpen;
        // Both a positive season id and known block data are needed. For example, seasonId 0
        // leaves the label empty and shows the empty league icon instead of the league sprite.
        if (seasonId > 0 && blockData != null) {
            _blockArea.text = string.Format(Localization.instance.Get("profile_season_block_area"), MasterDataManager.GetSeasonNumber(seasonId), blockData.name);
            isOpen = true;
            _leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
            // The sprite is resized to the native size of the newly chosen sprite.
            _leagueIcon.MakePixelPerfect();
        } else {
            isOpen = false;
            _blockArea.text = string.Empty;
        }
        // Exactly one of the two icons is visible after every call.
        _leagueIcon.gameObject.SetActive(isOpen);
        _leagueEmptyIcon.SetActive(!isOpen);
    }

    public void SetRankingData(ProfilePlayerDetailPlayerData playerData) {
        FieldingPositionType fielderType = playerData.fieldingPositionType;
        List<SeasonPlayerRankingWithMaxRankData> playerRankings = playerData.playerRankings;
        // Rows are tappable only when the shown player belongs to the signed-in user.
        bool tapEnable = (playerData.userId == MyUserData.Instance.id);

        // OnTapPlayerRanking uses this stored id, so it must be set before any row can be tapped.
        _playerId = playerData.id;

        _rankingTitle.spriteName = fielderType == FieldingPositionType.Pitcher ? "txt_pitcher_rank" : "txt_batter_rank";
        _rankingTitle.MakePixelPerfect();

        // The ranking types depend on the position, and their order decides which row shows which
        // type.
        PlayerRankingType[] rankingTypeList = fielderType.GetPlayerRankingTypeList();
        // The row pool is sized for the fielder list. A position with fewer ranking types leaves
        // the trailing rows hidden.
        for (int i = 0; i < _rankingItems.Length; i++) {
            PersonalScoreRankingItem item = _rankingItems[i];
            if (i < rankingTypeList.Length) {
                item.gameObject.SetActive(true);

                PlayerRankingType rankingType = rankingTypeList[i];
                // A null rankings list, or one with no entry for this type, gives null here. The
                // row then shows the recording state.
                SeasonPlayerRankingWithMaxRankData rankingData = playerRankings != null ? playerRankings.Find(data => (data.GetPlayerRankingType() == rankingType)) : null;
                // SetupCommon hides all three state objects first, so exactly one of the calls
                // below decides what the row shows.
                item.SetupCommon(rankingType, tapEnable);
                // A playerNum of 0 means no one is ranked yet, so the row shows the recording
                // state rather than a rank.
                if (rankingData != null && rankingData.playerNum > 0) {
                    item.SetupRanking(rankingData.rank, rankingData.playerNum);
                } else {
                    item.SetupInRecording();
                }
            } else {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void OnTapPlayerRanking(PlayerRankingType playerRankingType) {
        // The scene parameter carries the player id stored by SetRankingData and the ranking type
        // of the tapped row.
        var param = new PlayerRankingScene.SceneParam {
            playerId = _playerId,
            playerRankingType = playerRankingType
        };
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<PlayerRankingScene>(param, true);
    }
}

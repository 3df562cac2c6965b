/*
 * Resumable state for a team multi raid minigame. Per run values such as the player, combo ratio
 * and attacked players live in a RaidTeamInitData object saved under "minigameInitial". The
 * state's own serialized members, such as started, raidToken, consumed item ids, the raid info and
 * successCount, are saved under "minigameState". Members marked JsonIgnore are not written
 * themselves. The ticket properties combine the event's raid ticket item with raidTicketData to
 * decide whether a ticket is needed and whether enough are held.
 */
using System;

using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using static Obtero.Const;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;


/// <summary>
/// Team Multi Raid 用Stateクラス
/// </summary>
public class RaidTeamState : Obtero.Models.State.MiniGameState
{
    public RaidTeamState() : base()
    {
        // The initial data and raid info exist from construction, so the properties that read
        // through them work before any restore; a restore replaces the initial data with the
        // loaded one.
        initialData = new RaidTeamInitData();
        teamMultiRaidInfo = new TeamMultiRaidInfo();
        consumeItemIds = new List<int>();
    }

    #region Restore Save
    public void SaveResumeInitialData() { this.SaveResumeInitialData<RaidTeamInitData>(); }

    public override void SaveResumeData() { this.SaveResumeData<RaidTeamState>(); }

    public new static RaidTeamState RestoreFromResumeData()
    {
        // These keys must match initialDataExportKey and stateExportKey below, or save and restore
        // use different files.
        return Obtero.Models.State.ResumableState.RestoreFromResumeData<RaidTeamInitData, RaidTeamState>("minigameInitial", "minigameState");
    }

    public new static void DeleteResumeData()
    {
        Obtero.Models.State.ResumableState.DeleteResumeData("minigameInitial", "minigameState");
    }

    #endregion Restore Save

    #region Properties
    // initialData(保存時)
    private RaidTeamInitData initialData
    {
        // Null when unset; a stored object of another type throws on the cast.
        get { return _initialData != null ? (RaidTeamInitData)_initialData : null; }
        set { _initialData = value; }
    }

    public bool started { get; set; }
    public string raidToken { get; set; }

    public List<int> consumeItemIds { get; set; }
    public TeamMultiRaidInfo teamMultiRaidInfo { get; set; }

    public UserEventDailyPointTeamData userTeamRankingBefore;
    [JsonIgnore]
    public UserEventDailyPointTeamData userTeamRankingAfter;

    // チームマルチレイド本体
    [JsonIgnore]
    public TeamMultiRaidLargeData teamMultiRaid {
        // Ignored by JSON here, but still saved as part of teamMultiRaidInfo.
        get { return teamMultiRaidInfo.teamMultiRaid; }
        set { teamMultiRaidInfo.teamMultiRaid = value; }
    }

    // チームマルチレイド戦闘後
    [JsonIgnore]
    public TeamMultiRaidLargeData teamMultiRaidAfter {
        get { return teamMultiRaidInfo.teamMultiRaidAfter; }
        set { teamMultiRaidInfo.teamMultiRaidAfter = value; }
    }
    /// <summary>
    /// Requires teamMultiRaid and its multiRaid to be set.
    /// </summary>
    [JsonIgnore]
    public MinigameType minigameType { get { return teamMultiRaid.multiRaid.minigameType; } }

    /// <summary>
    /// プレイヤー
    /// </summary>
    [JsonIgnore]
    public PlayerLargeData player {
        get { return initialData.player; }
        set { initialData.player = value; }
    }
    /// <summary> プレイヤーアバターアニメ </summary>
    public override PlayerAvatarAnimationData playerAvatarAnimationData {
        get { return PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal); }
    }
    [JsonIgnore]
    public bool isDestroyUser { get; set; }
    [JsonIgnore]
    public float comboRatio { get { return initialData.comboRatio; } set { initialData.comboRatio = value; } }
    [JsonIgnore]
    public EventUserRankingLargeData userRanking { get { return teamMultiRaidInfo.rankingBefore; } set { teamMultiRaidInfo.rankingBefore = value; } }
    [JsonIgnore]
    public EventUserRankingLargeData userRankingAfter { get { return teamMultiRaidInfo.rankingAfter; } set { teamMultiRaidInfo.rankingAfter = value; } }

    private List<int> _opponentAvatarIds;
    public List<int> opponentAvatarIds { get { return teamMultiRaid.multiRaid.GetAttrsData().opponentIds; } }

    private List<PlayerAvatarAnimationData> _attackedPlayerAnimations;

    [JsonIgnore]
    public List<TeamMultiRaidAttackedPlayerData> attackedPlayers {
        get { return initialData.attackedPlayers; }
        // Setting the list drops the cached animations, so they are rebuilt from the new players.
        set { initialData.attackedPlayers = value; _attackedPlayerAnimations = null; }
    }

    [JsonIgnore]
    public List<PlayerAvatarAnimationData> attackedPlayerAnimations {
        get {
            // Built once from the attacked players on the first read; stays null while there are
            // no attacked players.
            if (_attackedPlayerAnimations == null && attackedPlayers != null) {
                _attackedPlayerAnimations = new List<PlayerAvatarAnimationData>();
                foreach (var attackedPlayer in attackedPlayers) {
                    var animationData = PlayerAvatarAnimationData.Create(attackedPlayer, PlayerAvatarAnimationData.CostumeType.Normal);
                    _attackedPlayerAnimations.Add(animationData);
                }
            }
            return _attackedPlayerAnimations;
        }
    }

    /// <summary>
    /// 選手ギフト
    /// </summary>
    [JsonIgnore]
    public List<UserGiftLargeData> userGifts { get; set; }

    [JsonIgnore]
    public bool isRaidTicketEvent {
        get { return GetEventItem(EventItemLargeData.Type.RaidTicket) != null; }
    }

    [JsonIgnore]
    public bool needRaidTicket {
        // Needs both a raid ticket event item and a required amount above zero; with no
        // raidTicketData the amount is 0, so no ticket is needed.
        get { return isRaidTicketEvent && raidTicketRequireAmount > 0; }
    }

    [JsonIgnore]
    public int raidTicketRequireAmount {
        get { return raidTicketData != null ? raidTicketData.requiredAmount : 0; }
    }
    [JsonIgnore]
    public TeamMultiRaidTicketData raidTicketData;

    [JsonIgnore]
    public bool isEnoughRaidTicket {
        get
        {
            // Returns true when no ticket is needed; otherwise, e.g. 3 required with 2 held gives
            // false.
            if (needRaidTicket) {
                var amount = GetEventItemAmount(EventItemLargeData.Type.RaidTicket);
                return amount >= raidTicketRequireAmount;
            }
            return true;
        }
    }

    [JsonIgnore]
    public StoryData notEnoughRaidTicketStory {
        get { return raidTicketData != null ? raidTicketData.story : null; }
    }

    public int successCount { get; set; }
    #endregion Properties

    #region IExportable
    /// <summary>
    /// The same keys the static restore and delete methods use.
    /// </summary>
    [JsonIgnore]
    public override string initialDataExportKey { get { return "minigameInitial"; } }
    [JsonIgnore]
    public override string stateExportKey { get { return "minigameState"; } }
    /// <summary>
    /// Gives the base class the raid info object as its minigame data.
    /// </summary>
    [JsonIgnore]
    public override MiniGameInfo miniGame { get { return teamMultiRaidInfo; } }
    #endregion IExportable
}

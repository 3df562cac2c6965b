/*
 * Maps one row of the error master from JSON: a numeric id, a name, a message and an ActionType.
 * It also exposes the id again as a typed ErrorId. The id is kept in a private field behind a
 * virtual property, which meets the IdentifiableEntity contract and lets subclasses override it.
 * errorId is worked out from id on every read, so a change to id shows up in errorId at once. Ids
 * that ErrorId does not list collapse to ErrorId.System instead of giving an unnamed enum value.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>エラーマスタ</summary>
    [Serializable]
    public class ErrorData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing store for id. It stays 0 until the JSON id or the setter assigns it.
        /// </summary>
        private int _id;
        /// <summary>　</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>　</summary>
        [JsonProperty("action_type")]
        public ActionType actionType;

        /// <summary>　</summary>
        [JsonProperty("message")]
        public string message;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     　
///     Via ErrorData
/// </summary>
public enum ActionType {
    /// <summary>
    /// These values are read from the integer action_type in JSON. Json.NET casts integers onto an
    /// enum without checking them, so a number outside 1 to 6 can still arrive as an unnamed
    /// ActionType.
    /// </summary>
    ReturnTop              = 1,
    DialogConfirm          = 2,
    DialogAlert            = 3,
    ApplicationDecide      = 4,
    Retry                  = 5,
    Quit                   = 6,

}
/// <summary>
///     　
///     Via ErrorData
/// </summary>
public enum ErrorId {
    /// <summary>
    /// errorId converts by numeric value alone, so a member takes effect only when its number
    /// equals a row's id. Renaming a member leaves matching unchanged, but renumbering it breaks
    /// the match. Adding a member makes that id resolve to the new member instead of System.
    /// </summary>
    System                              = 1001,
    ResultNotFound                      = 1002,
    InvalidData                         = 1003,
    InvalidClientData                   = 1004,
    TokenNotFound                       = 1005,
    WorldNotFound                       = 1006,
    Length                              = 1008,
    WithNgword                          = 1009,
    UnderMaintenance                    = 1012,
    ChallengeResponseOutdated           = 1017,
    ConnectionIDCantGetLock             = 1018,
    TutorialTeamKickout                 = 1019,
    TooOldSignature                     = 1021,
    AppleFailedConnection               = 2001,
    GooglePlayInvalidSignature          = 2002,
    MarketCancelledReceipt              = 2003,
    ShopItemCantPurchase                = 3001,
    ShopItemExpired                     = 3002,
    SeasonOff                           = 4001,
    SeasonNotPreliminaryPhase           = 4002,
    UserFriendRequestToMe               = 5001,
    UserFriendNotFoundTarget            = 5002,
    UserFriendAlreadyFriend             = 5003,
    UserFriendNotFriend                 = 5004,
    UserFriendOverLimit                 = 5005,
    UserFriendTargetOverLimit           = 5006,
    UserFriendNotFoundRequest           = 5007,
    UserFriendRequestOverLimit          = 5008,
    GameAlreadyUsedFullPower            = 6001,
    GameNotFoundOpening                 = 6002,
    GameNotParticipate                  = 6003,
    GameYellRequiredStamina             = 6004,
    GameYellNotTeamMate                 = 6005,
    GameYellTargetNotParticipate        = 6006,
    GameYellTargetStaminaMax            = 6007,
    GameNotFoundSwitchPlayer            = 6010,
    TeamCantJoin                        = 8001,
    TeamNoRanking                       = 8002,
    TeamAlreadyUseInformation           = 8006,
    MemberRequestOutOfDate              = 8008,
    MemberRequestIsCancelled            = 8010,
    MemberNotBelongInTeam               = 8014,
    TeamOnlyLeaderFeature               = 8017,
    TeamKickoutLastLoginIsTooRecent     = 8020,
    TeamKickoutAlreadyAccepted          = 8021,
    TeamKickoutNotYetAccepted           = 8022,
    TeamKickoutNominationNotFound       = 8023,
    TeamCantKickoutInKoshienDate        = 8024,
    TeamCantKickoutInKoshienBeforeDate  = 8025,
    TeamCantKickoutNotCompletedConferAward  = 8026,
    TeamCantKickoutUnderwayGame             = 8027,
    PracticeCantStart                   = 9001,
    PracticeNotStarted                  = 9002,
    PracticeCantContinue                = 9003,
    PracticePairExpired                 = 9005,
    PracticeOutOfDate                   = 9006,
    PracticeAlreadyCompleted            = 9008,
    PracticeResumeClear                 = 9009,
    PracticeCantSyncAmulet              = 9012,
    UserItemMaxStatus                   = 10001,
    PlayerSeasonScoreNoRanking          = 11001,
    TeamSeasonScoreNoRanking            = 12001,
    UserPasswordOutdated                = 13001,
    UserPasswordAlreadyTransfer         = 13002,
    UserPasswordSuspended               = 13003,
    UserPasswordNotFound                = 13004,
    InvitationOverLimit                 = 14001,
    InvitationHasInvited                = 14002,
    InvitationInvalid                   = 14003,
    InvitationYourSelf                  = 14004,
    ClientError                         = 15000,
    ClientCantFindAvatar                = 15001,
    ClientCantFindTeam                  = 15002,
    ClientCantJoinTeam                  = 15003,
    ClientInvalidUserName               = 15004,
    ClientInvalidPlayerName             = 15005,
    ClientCantFindNews                  = 15006,
    ClientInvalidText                   = 15007,
    ClientCantFindShopItem              = 15008,
    ClientCantPurchaseShopItem          = 15009,
    ClientCantReceiveItem               = 15010,
    ClientSignatureIsEmpty              = 15011,
    ClientInvalidSignature              = 15012,
    ClientTimeOut                       = 15013,
    ClientConnectionFailed              = 15014,
    ClientSessionIsEmpty                = 15015,
    ClientInvalidSession                = 15016,
    ClientCantFindUser                  = 15017,
    ClientCantParseResponse             = 15018,
    ClientAppVersionError               = 15019,
    ClientCantStart                     = 15020,
    ClientCantLoadAssetBundle           = 15021,
    ClientCantDecompressData            = 15022,
    ClientParseTimeout                  = 15023,
    ClientDiskFull                      = 15024,
    ClientCantAccessFile                = 15025,
    ShortageGold                        = 16002,
    CollectionHasGranted                = 21003,
    SerialCampaignNotFoundCode          = 22002,
    SerialCampaignOverMaxUsableCount    = 22003,
    SerialCampaignUsedCode              = 22004,
    CommonSerialCampaignOutOfDate           = 22011,
    CommonSerialCampaignNotFoundCode        = 22012,
    CommonSerialCampaignOverMaxUsableCount  = 22013,
    CommonSerialCampaignUsedCode            = 22014,
    CollaboCampaignUsedCode             = 23002,
    IncentiveAlreadyReceived            = 23003,  // the collaboration incentive was already received
    CollaboCampaignInvalidCode          = 23004,
    PositionWishAlreadySelect           = 24001,
    EventOutOfDate                      = 28001,
    EventUnderMaintenance               = 28005,
    TeamBattleNotMatch                  = 35001,
    TeamMultiRaidAlreadyDestroyed       = 36001,
    GachaOutOfDate                      = 37001,
    FishingExpired                      = 38001,
    FishingRaidExpired                  = 39001,
    FishingRaidEventOutOfDate           = 39002,
    CyclingCutieChanged                 = 42004,
    MiniGameExpired                     = 44001,
    /// <summary>
    /// Declaration order has no effect on an enum. CorpsBossExpired (46002) is listed before
    /// CorpsEnemyDestroyed (46001), and both still resolve by value.
    /// </summary>
    CorpsBossExpired                    = 46002,
    CorpsEnemyDestroyed                 = 46001,
    DuelBonusTimeExpired                = 47001,
    MeteorInvalidChanceBallNum          = 48003,
    MeteorInvalidRefillBallNormal       = 48004,
    MeteorInvalidRefillBallCheer        = 48005,
    MeteorInvalidMkClientError          = 48006,
    SnsCantLinkMultiUserToLine          = 70001,
    SnsLinkedUserNotFoundToLine         = 70002,
    SnsCantLinkMultiUserToLobi          = 70003,
    SnsLinkedUserNotFoundToLobi         = 70004,

}
#endregion
#region extend

/// <summary>
/// Recomputed on every read and never cached, so it always reflects the current id.
/// </summary>
public ErrorId errorId {
    // Unknown ids and a real 1001 both end up as System, so errorId cannot tell them apart. Read
    // id directly when the raw number matters.
    get {
        // Enum.IsDefined gets a boxed int, which matches ErrorId's int underlying type. A value of
        // another integral type, such as long, would throw ArgumentException instead of returning
        // false.
        if (Enum.IsDefined(typeof(ErrorId), this.id)) {
            // Example: id 1003 is defined, so the cast gives InvalidData. Id 1007 is not listed,
            // so IsDefined is false and the getter falls through to System.
            return (ErrorId) this.id;
        }
        // 不明なIDを指定された時はSystem
        return ErrorId.System;
    }
}

#endregion
    }
}

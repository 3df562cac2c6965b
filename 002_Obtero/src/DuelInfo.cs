/*
 * Carries a duel's data: the rival identity getters read through userRival and fall back to 0,
 * CharacterType.None or the base rival name when it is null. Newtonsoft.Json handles the token,
 * rival, team point data and count and damage fields, while the overridden getters, before/after
 * rival copies and additional points are marked JsonIgnore.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using Newtonsoft.Json;

public class DuelInfo : MiniGameTeamInfo, MiniGamePitchingInfoEntity
{
    [JsonIgnore]
    public override int characterId
    {
        get { return userRival != null ? userRival.characterId : 0; }
    }

    [JsonIgnore]
    public override CharacterType characterType
    {
        get { return userRival != null ? userRival.characterType : CharacterType.None; }
    }

    [JsonIgnore]
    public override string rivalName
    {
        get { return userRival != null ? userRival.name : base.rivalName; }
    }

    public string duelToken { get; set; }

    public UserRivalData userRival { get; set; }

    /// <summary>
    /// Not serialized, so it is only ever set in memory.
    /// </summary>
    [JsonIgnore]
    public UserRivalData beforeUserRival { get; set; }

    [JsonIgnore]
    public UserRivalData afterUserRival { get; set; }
    public TeamEventDuelPointLargeData teamEventDuelPoint { get; set; }

    [JsonIgnore]
    public long additionalBattingPoint { get; set; }

    [JsonIgnore]
    public long additionalPitchingPoint { get; set; }

    public int ballCount { get; set; }
    public int strikeCount { get; set; }
    public int outCount { get; set; }
    public long bonusDamage { get; set; }
}

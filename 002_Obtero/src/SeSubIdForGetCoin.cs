/// <summary>
/// Sub-ids 1 to 4 for getting-coin effects; the default value 0 matches no member.
/// </summary>
public enum SeSubIdForGetCoin {
    boxFall = 1,
    Roulette = 2,
    PunchBox = 3,
    CoinFlows = 4
}

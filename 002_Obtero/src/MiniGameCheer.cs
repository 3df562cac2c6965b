/// <summary>
/// The team cheer's rate in a mini-game's bonus balloon; it behaves like every other bonus item.
/// </summary>
public class MiniGameCheer : MiniGameBonusItemBase
{
}

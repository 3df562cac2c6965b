/// <summary>
/// The list of the duel tournament's games, which DuelTournamentTimer changes to; its callers ask
/// nothing of it beyond being a scene.
/// </summary>
public class DuelGameListScene : SceneRoot
{
}

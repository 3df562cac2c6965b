using UnityEngine;

/// <summary>
/// チーム複数レイドイベントのUIクラス.
/// </summary>
public class MiniGameTeamMultiRaidUIController : MiniGameRaidUIController
{
}

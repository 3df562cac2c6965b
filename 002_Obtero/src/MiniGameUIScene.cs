/*
 * Holds the serialized references to the mini game's UI parts: the common and talk controllers,
 * one UI controller per event mode, the cut-in and camera controllers, and the raid ticket
 * animation. Each is exposed through a read-only property. MiniGameScene reads common in
 * SetupPrefab, and cutinController and cameraController in PrepareAnimation. Each field stays null
 * unless it is assigned in the scene, so a getter can return null.
 */
using UnityEngine;

/// <summary>
/// MiniGame Scene
/// </summary>
public class MiniGameUIScene : SceneRoot
{

    /// <summary>
    /// SetupPrefab takes the cut-in object from this controller.
    /// </summary>
    [SerializeField]
    private MiniGameCommonUIController _common = null;
    public MiniGameCommonUIController common
    {
        get { return _common; }
    }

    [SerializeField]
    private MiniGameTalkUIController _talk = null;
    public MiniGameTalkUIController talk
    {
        get { return _talk; }
    }

    [SerializeField]
    private MiniGameSingleRaidUIController _raid = null;
    public MiniGameSingleRaidUIController raid
    {
        get { return _raid; }
    }

    [SerializeField]
    private MiniGameTeamMultiRaidUIController _teamRaid = null;
    public MiniGameTeamMultiRaidUIController teamRaid
    {
        get { return _teamRaid; }
    }

    [SerializeField]
    private MiniGameTeamBattleUIController _teamBattle = null;
    public MiniGameTeamBattleUIController teamBattle
    {
        get { return _teamBattle; }
    }

    [SerializeField]
    private MiniGameTeamShowdownUIController _teamShowdown = null;
    public MiniGameTeamShowdownUIController teamShowdown
    {
        get { return _teamShowdown; }
    }

    [SerializeField]
    private MiniGameCorpsUIController _corps = null;
    public MiniGameCorpsUIController corps
    {
        get { return _corps; }
    }

    /// <summary>
    /// PrepareAnimation assigns this to the event controller's cutinController.
    /// </summary>
    [SerializeField]
    private CutinController _cutinController = null;
    public CutinController cutinController
    {
        get { return _cutinController; }
    }

    /// <summary>
    /// カメラコントローラー
    /// </summary>
    [SerializeField]
    private MiniGameCameraController _cameraController = null;
    /// <summary>
    /// PrepareAnimation assigns this to the event controller's cameraController.
    /// </summary>
    public MiniGameCameraController cameraController
    {
        get { return _cameraController; }
    }

    [SerializeField]
    private RaidTicketGetAnimation _raidTicketGotAnimation = null;
    public RaidTicketGetAnimation raidTicketGotAnimation { get { return _raidTicketGotAnimation; } }
}

/*
 * Final league change step. Through the shared parent scene it shows the completion line. It then
 * offers a jump to the team board, and the back button slides right to the league selection step.
 */
using Beltelio;

public class LeagueChangeCompleteScene : LeagueChangeSceneBase
{
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapMyTeam");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_league_change");
    }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
    }

    public override void StartScene()
    {
        base.StartScene();
        // The parent scene sets this static instance in its Init and shows the first line with
        // Appear. Later lines only replace the message.
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_complete_change_serif"));
    }

    public override void Format()
    {
        base.Format();
    }

    private void OnTapMyTeam()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamBoardScene>();
    }

    protected override void OnTapBackButton()
    {
        // Back returns to the league selection step with a rightward slide, not to the confirm
        // step before it.
        this.SlideToScene<LeagueChangeSelectLeagueScene>(SlideObject.SlideDirection.Right, null, false, true);
    }
}

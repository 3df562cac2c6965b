using Beltelio;

public abstract class LeagueChangeSceneBase : SceneRoot
{
    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and the steps' parent scene (with its speech bar) come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "LeagueChangeScene" };
        base.Awake();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void StartScene()
    {
        // Each step hands its own back handling to the parent, so this needs
        // LeagueChangeScene.Init to have run first.
        LeagueChangeScene.instance.onTapBack = this.OnTapBackButton;
        base.StartScene();
    }

    protected abstract void OnTapBackButton();

    public override void OnGlobalNaviBack()
    {
        LeagueChangeScene.instance.OnGlobalBack();
    }
}

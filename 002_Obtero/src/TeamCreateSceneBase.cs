using Beltelio;
using static Obtero.Const;

/// <summary>
/// チーム作成の基底クラスです．
/// </summary>
public abstract class TeamCreateSceneBase : SceneRoot
{
    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        // The header, navigation and the steps' parent scene (with its speech bar) come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "TeamCreateScene" };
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

    /// <summary>
    /// 戻る時
    /// </summary>
    protected abstract void OnTapBackButton();

    /// <summary>
    /// 演出開始
    /// </summary>
    public override void StartScene()
    {
        // Each child scene registers its own back handler on start, so the navigation back button
        // follows the scene currently shown.
        TeamCreateScene.instance.onTapBack = OnTapBackButton;
        base.StartScene();
    }

    /// <summary>
    /// NaviのBackのイベントが差し込まれます
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        if (TeamCreateScene.instance != null)
        {
            TeamCreateScene.instance.OnGlobalBack();
        }
    }
}

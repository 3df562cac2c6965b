/*
 * Hosts the snowball fight mini game. Awake installs a MiniGameSnowBallFightController as the
 * event controller. PlayEventAnimation replays an active scene or adds a new one. StartScene and
 * Complete only defer to the base, so this scene unloads nothing itself when it completes.
 */
using static Obtero.Const;
using Obtero.Models.State;

public class MiniGameSnowBallFightScene : MiniGameScene
{
	public static void PlayEventAnimation(MiniGameScene.SceneParam param)
	{
		MiniGameSnowBallFightScene scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MiniGameSnowBallFightScene>();
		if (scene != null)
		{
			scene.Play(param);
			return;
		}
		Beltelio.Singleton<SceneManager>.Instance.AddScene<MiniGameSnowBallFightScene>(null, param);
	}

    public override void Awake()
    {
        _eventController = MiniGameController.Own<MiniGameSnowBallFightController>(_eventController, transform); // as the scene file pointed it
        base.Awake();
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    protected override void Complete()
    {
        base.Complete();
    }
}

/*
 * Hosts the pitching duel mini game. Awake installs a MiniGamePitchingDuelController as the event
 * controller before the base Awake runs. PlayEventAnimation replays an already active scene, or
 * else adds a new one with the given parameters. Complete first runs the base completion and then
 * unloads both the UI scene and this scene.
 */
using static Obtero.Const;
using Obtero.Models.State;

public class MiniGamePitchingDuelScene : MiniGameScene
{
	public override void Awake()
	{
		_eventController = MiniGameController.Own<MiniGamePitchingDuelController>(_eventController, transform); // as the scene file pointed it
		base.Awake();
	}

	public static void PlayEventAnimation(MiniGameScene.SceneParam param)
	{
		MiniGamePitchingDuelScene scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MiniGamePitchingDuelScene>();
		if (scene != null)
		{
			scene.Play(param);
			return;
		}
		Beltelio.Singleton<SceneManager>.Instance.AddScene<MiniGamePitchingDuelScene>(null, param);
	}

    public override void ShowResult()
    {
        End();
    }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);
    }

    protected override void Complete()
    {
        base.Complete();
        // The base Complete runs first, so the caller's callback and the stage animation restart
        // happen before the scenes are removed.
        Beltelio.Singleton<SceneManager>.Instance.RemoveScene<MiniGameUIScene>();
        Beltelio.Singleton<SceneManager>.Instance.RemoveScene<MiniGamePitchingDuelScene>();
    }
}

using static Obtero.Const;
using Obtero.Models.State;

public class MiniGameBattingScene : MiniGameScene
{
	public override void Awake()
	{
		_eventController = MiniGameController.Own<MiniGameBattingController>(_eventController, transform); // as the scene file pointed it
		base.Awake();
	}

	public static void PlayEventAnimation(MiniGameScene.SceneParam param)
	{
		// An active scene is played again instead of stacking another instance.
		MiniGameBattingScene scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MiniGameBattingScene>();
		if (scene != null)
		{
			scene.Play(param);
			return;
		}
		Beltelio.Singleton<SceneManager>.Instance.AddScene<MiniGameBattingScene>(null, param);
	}

	public override void ShowResult()
	{
		End();
	}

	protected override void Complete()
	{
		base.Complete();
		// The UI scene goes first: this scene's controllers come from it.
		Beltelio.Singleton<SceneManager>.Instance.RemoveScene<MiniGameUIScene>();
		Beltelio.Singleton<SceneManager>.Instance.RemoveScene<MiniGameBattingScene>();
	}
}

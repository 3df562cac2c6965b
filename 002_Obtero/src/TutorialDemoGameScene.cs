/*
 * Passes the Dream tutorial checkpoint before finishing scene initialisation. It then plays the
 * tutorial animation and, once that completes, changes to the top scene flagged as the first
 * tutorial.
 */
using UnityEngine;

public class TutorialDemoGameScene : SceneRoot
{
	[SerializeField]
	TutorialAnimation _tutorialAnimation;

	public override void InitAsync(System.Action onComplete)
	{
		// ここで始めて新しいチェックポイントを通過する
		Obtero.Service.TutorialServiceGenerated.New().PassCheckPoint(
			Obtero.Service.TutorialService.CheckPoint.Dream,
			() =>
			{
				base.InitAsync(onComplete);			
			},
			(metadata) =>
			{
				// On failure, initialisation still completes and the error is shown afterwards.
				base.InitAsync(onComplete);			

				// エラー表示
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			});
	}

	public override void StartScene()
	{
		base.StartScene();

		_tutorialAnimation.Setup();
		_tutorialAnimation.Play(() =>
			{
				// 初回チュートリアルであることを伝えてトップへ
				TopScene.Param param = new TopScene.Param();
				param.isFirstTutorial = true;
				Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TopScene>(param, true);
			});
	} 

	public void SkipTutorialDemo()
	{
		_tutorialAnimation.Skip();
	}

	public override bool triggerGC
	{
		get
		{
			return true;
		}
	}
}

/*
 * Passes the Dream tutorial checkpoint, loads the tutorial movie and only then finishes
 * initialisation. Starting the scene plays the movie and its animation, and when the animation
 * completes the scene changes to the top scene as the first tutorial.
 */
using UnityEngine;

public class TutorialMovieScene : SceneRoot
{
	[SerializeField] TutorialMovieController _tutorialMovieController;
	[SerializeField] TutorialMovieAnimation _tutorialMovieAnimation;

	public override void InitAsync(System.Action onComplete)
	{
		// ここで始めて新しいチェックポイントを通過する
		Obtero.Service.TutorialServiceGenerated.New().PassCheckPoint(
			Obtero.Service.TutorialService.CheckPoint.Dream,
			() =>
			{
				_tutorialMovieController.Load(() =>
					{
						base.InitAsync(onComplete);
					});
			},
			(metadata) =>
			{
				// On checkpoint failure the movie is never loaded, yet initialisation completes
				// and the error is shown.
				base.InitAsync(onComplete);			

				// エラー表示
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			});
	}
	
	public override void StartScene()
	{
		base.StartScene();
		
		_tutorialMovieController.StartMovie();
		_tutorialMovieAnimation.Setup();
		_tutorialMovieAnimation.Play(() =>
			{
				OnTapEndButton();
			});
	}

	/// <summary>
	/// No background music plays in this scene.
	/// </summary>
	public override BgmId bgmId { get { return BgmId.None; } }

	void OnTapEndButton()
	{
		OnEndMovie();
	}

	void OnEndMovie()
	{
		TopScene.Param param = new TopScene.Param();
		param.isFirstTutorial = true;
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TopScene>(param, true);
	}

	public override bool triggerGC
	{
		get
		{
			return true;
		}
	}
}

using UnityEngine;
using Beltelio;
using Models = Obtero.Models.Data;

public class OtherTeamScene : SceneRoot
{
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// The parameter is passed through unchanged, so the caller picks which team is shown.
		SceneManager.Instance.AddScene<TeamTopScene>(null, sceneParam);
	}

	public override void OnGlobalNaviBack()
	{
		var activeScene = SceneManager.Instance.GetActiveScene<TeamTopScene>();
		if (activeScene != null)
		{
			activeScene.OnGlobalNaviBack();
		}
		else
		{
			SceneManager.Instance.BackScene();
		}
	}
}

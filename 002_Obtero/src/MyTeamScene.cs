/*
 * Opens the player's own team page by adding TeamTopScene with the current user's teamId. A
 * TeamTopScene.Param passed in has its teamId overwritten and is passed on; otherwise InitAsync
 * passes the bare id. Back goes to an active TeamTopScene first.
 */
using UnityEngine;
using Beltelio;
using Models = Obtero.Models.Data;

public class MyTeamScene : SceneRoot
{
	/// <summary>
	/// Init clears this flag and InitWithParam sets it after adding TeamTopScene, so InitAsync does
	/// not add the scene a second time.
	/// </summary>
	private bool _addSceneWithParam;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override void Init()
	{
		base.Init();
		_addSceneWithParam = false;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		if (sceneParam is TeamTopScene.Param)
		{
			var param = (TeamTopScene.Param)sceneParam;
			param.teamId = Models.MyUserData.Instance.teamId;

			SceneManager.Instance.AddScene<TeamTopScene>(null, sceneParam);

			_addSceneWithParam = true;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		if (_addSceneWithParam == false)
		{
			SceneManager.Instance.AddScene<TeamTopScene>(null, Models.MyUserData.Instance.teamId);
		}

		base.InitAsync(onComplete);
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

using Beltelio;
using UnityEngine;

public class CyclingMainScene : SceneRoot
{
	[SerializeField]
	private CyclingController _controller;

	[SerializeField]
	private Camera _gameCamera;

	public CyclingController controller => _controller;

	public override BgmId bgmId => BgmId.CyclingWait;

	public override void Awake()
	{
		// The run's UI, with the enter request and the buttons, comes with this scene, as its scene file named it.
		relativeScenes = new string[] { "CyclingUIScene" };
		base.Awake();
	}

	public override void InitAsync(System.Action onComplete)
	{
		// Pooled objects are checked before base init reports completion.
		CheckPoolingObject();
		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();
		_gameCamera.enabled = true;
	}

	private void CheckPoolingObject()
	{
	}

	public override void OnAndroidBackButton()
	{
		// Back presses are forwarded to the UI scene when it is active, otherwise ignored.
		CyclingUIScene activeScene = Singleton<SceneManager>.Instance.GetActiveScene<CyclingUIScene>();
		if (activeScene != null)
		{
			activeScene.OnAndroidBackButton();
		}
	}
}

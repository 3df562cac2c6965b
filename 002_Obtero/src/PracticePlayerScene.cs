using System;
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The practice player choice, which PracticeSelectScene adds over the practice list: the tapped
/// player becomes the practice player, and the list comes back with the avatar changed.
/// </summary>
// The player pager measures drags against the UIRoot the scene file put above it.
[RequireComponent(typeof(UIRoot))]
public class PracticePlayerScene : CanFadeSceneRoot
{
	[SerializeField]
	private PracticePlayerPageManager _pageManager;

	private PracticeSelectScene _practiceSelectScene;

	private bool _isPlayerChanged;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// as the scene file filled: the pager's page prefab
		_pageManager.pagePrefab = Resources.Load<GameObject>("PracticePlayerPageContent");
		base.Awake();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Practice;
	}

	public override void Init()
	{
		_isPlayerChanged = false;
		base.Init();
	}

	public override void InitAsync(Action onComplete)
	{
		_pageManager.SetAllPlayers(MyUserData.Instance.players, OnSelectPlayer, delegate
		{
			_pageManager.SetPlaying(MyUserData.Instance.practicePlayer.id);
			base.InitAsync(onComplete);
		});
	}

	public override void StartScene()
	{
		_practiceSelectScene = Singleton<SceneManager>.Instance.GetScene<PracticeSelectScene>();
		_practiceSelectScene.SetBackButtonEvent(OnBackButtonClick);
		base.StartScene();
	}

	private void OnSelectPlayer(int index)
	{
		PlayerLargeData player = MyUserData.Instance.players[index];
		_pageManager.Select(player.id);
		MyUserData.Instance.practicePlayer = player;
		_isPlayerChanged = true;
		Close();
	}

	public void OnBackButtonClick()
	{
		Close();
	}

	private void Close()
	{
		// The back handler is cleared first, so a second back cannot reach this scene while it fades out.
		_practiceSelectScene.SetBackButtonEvent(null);
		_isUseFadeOut = true;
		Remove(false);
	}

	protected override void OnFadeOutComplete()
	{
		PracticeListScene scene = Singleton<SceneManager>.Instance.GetScene<PracticeListScene>();
		PracticeListScene.SceneParam param = new PracticeListScene.SceneParam();
		param.isResetList = (scene == null);
		Singleton<SceneManager>.Instance.AddScene<PracticeListScene>(null, param, false);
		if (_isPlayerChanged)
		{
			_practiceSelectScene.ChangePlayer();
		}
		base.OnFadeOutComplete();
	}

	public override void Format()
	{
		_practiceSelectScene = null;
		base.Format();
	}
}
